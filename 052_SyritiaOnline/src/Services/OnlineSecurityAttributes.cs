using System;
using System.Collections.Generic;
using System.ComponentModel;

using Syritia.Security.Cryptography;
using Syritia.Security.Authentication;

namespace Syritia.Online.Services
{
    /// <summary>
    /// Defines a set of security attributes required for possible
    /// communication with a service.
    /// </summary>
    /// <remarks>
    /// <para>
    /// Each attribute set defines a set of security attributes required
    /// for communication with a remote endpoint. The peer must be instructed to
    /// use the exact set of credentials. Remote end points may be clients (when
    /// defining access permissions) or servers (when validating server
    /// credentials).
    /// </para>
    /// <para>
    /// The protection target must be a conjunction of
    /// <see cref="DataProtectionTargets" />, not a single bit.
    /// </para>
    /// </remarks>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class OnlineSecurityAttributes
    {
        private CredentialsTypes localCredentialsType;
        private CredentialsTypes peerCredentialsType;
        private DataProtectionTargets protectionTarget;

        /// <summary>
        /// Initializes a new instance of the <see cref="OnlineSecurityAttributes"/>
        /// class with the specified local credentials.
        /// </summary>
        /// <param name="localCredentialsType">A
        /// <see cref="CredentialsTypes"/> value that specifies the
        /// type of credentials the caller has to provide.</param>
        /// <param name="peerCredentialsType">A
        /// <see cref="CredentialsTypes"/> value that specifies the
        /// credentials the service must have provided.</param>
        /// <param name="protectionTarget">A <see cref="DataProtectionTargets"/>
        /// representing a conjunction of requirements.</param>
        public OnlineSecurityAttributes(
            CredentialsTypes localCredentialsType,
            CredentialsTypes peerCredentialsType,
            DataProtectionTargets protectionTarget)
        {
            this.localCredentialsType = localCredentialsType;
            this.peerCredentialsType = peerCredentialsType;
            this.protectionTarget = protectionTarget;
        }

        /// <summary>
        /// Gets the required local authentication type.
        /// </summary>
        /// <value>
        ///  A <see cref="CredentialsTypes"/> value that specifies the credentials
        ///  being required of the caller.
        /// </value>
        public CredentialsTypes LocalAuthenticationType
        {
            get { return localCredentialsType; }
        }

        /// <summary>
        /// Gets the required peer authentication type.
        /// </summary>
        /// <value>
        /// A <see cref="CredentialsTypes"/> value that specifies the credentials
        /// that are to be accepted for the caller.
        /// </value>
        public CredentialsTypes PeerAuthenticationType
        {
            get { return peerCredentialsType; }
        }

        /// <summary>
        /// Gets the required data protection target.
        /// </summary>
        /// <value>
        /// A <see cref="DataProtectionTargets"/> value that specifies
        /// what data is to be protected.
        /// </value>
        public DataProtectionTargets ProtectionTarget
        {
            get { return protectionTarget; }
        }

        /// <summary>
        /// Determines equality.
        /// </summary>
        /// <param name="obj">The object to compare against.</param>
        /// <returns><see langword="true"/> if the specified
        /// object equals the current object; <see langword="false"/> otherwise.</returns>
        public override bool Equals(object obj)
        {
            // The reference check comes first so that comparing an instance with itself skips the
            // field comparisons.
            if (obj == this)
            {
                return true;
            }

            if (obj == null)
            {
                return false;
            }

            // The "as" cast yields null for any other type, so a different class never compares
            // equal, even with matching values.
            OnlineSecurityAttributes that = obj as OnlineSecurityAttributes;

            // Equality covers all three fields, and GetHashCode mixes the same three, so equal
            // instances always hash alike.
            return that != null &&
                localCredentialsType == that.localCredentialsType &&
                peerCredentialsType == that.peerCredentialsType &&
                protectionTarget == that.protectionTarget;
        }

        /// <summary>
        /// Gets the hash code of the object.
        /// </summary>
        /// <returns>The hash code as a signed 32 bit integer.</returns>
        public override int GetHashCode()
        {
            // It doesn't make much sense to use a cryptographic hash function here;
            // at least not in this version
            return
                localCredentialsType.GetHashCode() << 16 ^
                peerCredentialsType.GetHashCode() << 8 ^
                protectionTarget.GetHashCode();
        }

        /// <summary>
        /// Determines whether the current object matches the specified
        /// requirements.
        /// </summary>
        /// <param name="requiredAttributes">Represents security requirements.</param>
        /// <returns><see langword="true"/> if the current attributes satisfy
        /// the specified requirements; <see langword="false"/> otherwise.</returns>
        public bool Satisfies(OnlineSecurityAttributes requiredAttributes)
        {
            // A null requirement means nothing is demanded, so any attributes satisfy it.
            if (requiredAttributes == null)
            {
                return true;
            }

            // A required type of None accepts any local credentials. Any other required type must
            // match exactly, so a stronger type does not stand in for a weaker one.
            if (requiredAttributes.localCredentialsType == CredentialsTypes.None ||
                localCredentialsType == requiredAttributes.localCredentialsType)
            {
                if (requiredAttributes.peerCredentialsType == CredentialsTypes.None ||
                    peerCredentialsType == requiredAttributes.peerCredentialsType)
                {
                    // Every required protection bit must be present. For example, if the current
                    // target holds two flags and the requirement asks for one of them, the check
                    // passes; asking for a flag the current target lacks fails. A requirement of
                    // None always passes this step.
                    return (protectionTarget & requiredAttributes.protectionTarget) == requiredAttributes.protectionTarget;
                }
            }

            // Reached when either the local or the peer credential check fails; protection is then
            // never examined.
            return false;
        }

        /// <summary>
        /// Determines whether the current object is stricter than
        /// the specified attributes.
        /// </summary>
        /// <param name="that">The object to compare against.</param>
        /// <remarks>
        /// <para>If the object is stricter then it is generally
        /// preferred or required.</para>
        /// </remarks>
        /// <returns><see langword="true"/> if the current attributes
        /// are stricter; <see langword="false"/> otherwise.</returns>
        public bool StricterThan(OnlineSecurityAttributes that)
        {
            if (that == null)
            {
                throw new ArgumentNullException("that");
            }

            // The checks run in a fixed order and the first one that fires decides. Demanding any
            // credentials beats demanding none, on the local side before the peer side.
            if (that.localCredentialsType == CredentialsTypes.None &&
                localCredentialsType != CredentialsTypes.None)
            {
                return true;
            }

            if (that.peerCredentialsType == CredentialsTypes.None &&
                peerCredentialsType != CredentialsTypes.None)
            {
                return true;
            }

            // Identity counts as stricter than Unknown. No other pair of credential types is
            // ranked here.
            if (that.localCredentialsType == CredentialsTypes.Unknown &&
                localCredentialsType == CredentialsTypes.Identity)
            {
                return true;
            }

            if (that.peerCredentialsType == CredentialsTypes.Unknown &&
                peerCredentialsType == CredentialsTypes.Identity)
            {
                return true;
            }

            // When no credential rule fires, the protection targets are compared as plain numbers,
            // not as flag subsets. A higher numeric value therefore counts as stricter even if it
            // lacks some of the other target's flags.
            return (short) that.protectionTarget < (short) protectionTarget;
        }

        /// <summary>
        /// Determines the strictest match from the
        /// specified set.
        /// </summary>
        /// <param name="requirements">The collection of attributes to match.</param>
        /// <returns>The strictest match or <see langword="null"/>.</returns>
        public OnlineSecurityAttributes FindStrictestMatch(IList<OnlineSecurityAttributes> requirements)
        {
            if (requirements == null)
            {
                throw new ArgumentNullException("requirements");
            }

            // Stays null when the list is empty or when no alternative is satisfied.
            OnlineSecurityAttributes strictestMatch = null;

            foreach (OnlineSecurityAttributes alternative in requirements)
            {
                // Null entries in the list are satisfied by definition, but if one becomes the
                // current match, the next StricterThan call throws ArgumentNullException.
                if (Satisfies(alternative))
                {
                    // The first satisfied alternative is taken, and later ones replace it only if
                    // they are strictly stricter, so on ties the earliest entry wins.
                    if (strictestMatch == null || alternative.StricterThan(strictestMatch))
                    {
                        strictestMatch = alternative;
                    }
                }
            }

            return strictestMatch;
        }
    }
}
