using System;
using System.Collections.Generic;
using System.ComponentModel;

using Syritia.Security.Authentication;
using Syritia.Security.Cryptography;

namespace Syritia.Online.Services
{
    /// <summary>
    /// Represents the effective security settings between two
    /// endpoints.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class OnlineSecurityContext
    {
        private OnlineSecurityAttributes effectiveAttributes;

        private IIdentity localIdentity;
        private string localAuthenticationAlgorithm;

        private IIdentity peerIdentity;
        private string peerAuthenticationAlgorithm;

        private string protectionAlgorithm;

        /// <summary>
        /// Initializes a new instance of the <see cref="OnlineSecurityContext"/>
        /// class without any specific settings. That is, no security.
        /// </summary>
        public OnlineSecurityContext()
        {
            // The default context demands no credentials and no protection, so it satisfies only
            // requirements that ask for nothing or are null.
            effectiveAttributes = new OnlineSecurityAttributes(
                CredentialsTypes.None, CredentialsTypes.None,
                DataProtectionTargets.None);
            localIdentity = null;
            localAuthenticationAlgorithm = null;
            peerIdentity = null;
            peerAuthenticationAlgorithm = null;
            protectionAlgorithm = null;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OnlineSecurityContext"/> class.
        /// </summary>
        /// <param name="effectiveAttributes">A specification of
        /// the effective restrictions on the connection.</param>
        /// <param name="localIdentity">The <see cref="IIdentity"/>
        /// of the machine on this side of the connection.</param>
        /// <param name="localAuthenticationAlgorithm">The name
        /// of the algorithm when calculating the authentication
        /// value on this side of the connection.</param>
        /// <param name="peerIdentity">The <see cref="IIdentity"/>
        /// of the machine on the other side of the connection.</param>
        /// <param name="peerAuthenticationAlgorithm">The name
        /// of the algorithm when calculating the authentication
        /// value on the other side of the connection.</param>
        /// <param name="protectionAlgorithm">The name of the
        /// algorithm used in securing non-confidential information
        /// as well as encrypting confidential information.</param>
        public OnlineSecurityContext(
            OnlineSecurityAttributes effectiveAttributes,
            IIdentity localIdentity,
            string localAuthenticationAlgorithm,
            IIdentity peerIdentity,
            string peerAuthenticationAlgorithm,
            string protectionAlgorithm)
        {
            // The effective attributes are required because every algorithm check below reads from
            // them.
            if (effectiveAttributes == null)
            {
                throw new ArgumentNullException("effectiveAttributes");
            }

            this.effectiveAttributes = effectiveAttributes;

            // Identities are stored without checks and may be null whatever the credential types
            // are.
            this.localIdentity = localIdentity;

            // Invariant: an authentication algorithm is present exactly when a credential type
            // other than None is in force. Passing one with None throws
            // ArgumentOutOfRangeException, and leaving it out otherwise throws
            // ArgumentNullException.
            if (effectiveAttributes.LocalAuthenticationType == CredentialsTypes.None)
            {
                if (localAuthenticationAlgorithm != null)
                {
                    throw new ArgumentOutOfRangeException("localAuthenticationAlgorithm",
                        localAuthenticationAlgorithm,
                        "argument must be null if no authentication type is defined");
                }

                this.localAuthenticationAlgorithm = null;
            }
            else
            {
                if (localAuthenticationAlgorithm == null)
                {
                    throw new ArgumentNullException("localAuthenticationAlgorithm");
                }

                this.localAuthenticationAlgorithm = localAuthenticationAlgorithm;
            }

            this.peerIdentity = peerIdentity;

            // The peer side keeps the same rule as the local side: a non-None type needs an
            // algorithm name, and None forbids one.
            if (effectiveAttributes.PeerAuthenticationType == CredentialsTypes.None)
            {
                if (peerAuthenticationAlgorithm != null)
                {
                    throw new ArgumentOutOfRangeException("peerAuthenticationAlgorithm",
                        peerAuthenticationAlgorithm,
                        "argument must be null if no authentication type is defined");
                }

                this.peerAuthenticationAlgorithm = null;
            }
            else
            {
                if (peerAuthenticationAlgorithm == null)
                {
                    throw new ArgumentNullException("peerAuthenticationAlgorithm");
                }

                this.peerAuthenticationAlgorithm = peerAuthenticationAlgorithm;
            }

            // The protection algorithm follows the same rule, based on whether any data protection
            // target is set.
            if (effectiveAttributes.ProtectionTarget == DataProtectionTargets.None)
            {
                if (protectionAlgorithm != null)
                {
                    throw new ArgumentOutOfRangeException("protectionAlgorithm",
                        protectionAlgorithm,
                        "argument must be null if no data protection is to be applied");
                }

                this.protectionAlgorithm = null;
            }
            else
            {
                if (protectionAlgorithm == null)
                {
                    throw new ArgumentNullException("protectionAlgorithm");
                }

                this.protectionAlgorithm = protectionAlgorithm;
            }
        }

        /// <summary>
        /// Determines whether the current context satisfies
        /// the specified requirements.
        /// </summary>
        /// <param name="requiredAttributes">Security
        /// requirements.</param>
        /// <returns><see langword="true"/> if the current
        /// security context complies with the requirements;
        /// <see langword="false"/> otherwise.</returns>
        public bool Satisfies(OnlineSecurityAttributes requiredAttributes)
        {
            // Duplicates the null handling in OnlineSecurityAttributes.Satisfies, so a null
            // requirement passes without delegating.
            if (requiredAttributes == null)
            {
                return true;
            }

            return effectiveAttributes.Satisfies(requiredAttributes);
        }

        /// <summary>
        /// Determines whether the current context satisfies
        /// one of the specified requirements.
        /// </summary>
        /// <param name="alternativeRequirements">Security
        /// requirements.</param>
        /// <returns><see langword="true"/> if one of the
        /// security requirements are matched by the security
        /// context; <see langword="false"/> otherwise.</returns>
        public bool Satisfies(IList<OnlineSecurityAttributes> alternativeRequirements)
        {
            // A null list imposes no requirement. An empty list has no alternative to match and
            // therefore returns false.
            if (alternativeRequirements == null)
            {
                return true;
            }

            foreach (OnlineSecurityAttributes requirement in alternativeRequirements)
            {
                // A null entry in the list counts as satisfied, so one null entry makes the whole
                // list pass.
                if (Satisfies(requirement))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Gets the effective restrictions on the connection.
        /// </summary>
        /// <value>A <see cref="OnlineSecurityAttributes"/> value
        /// representing the effective restrictions.</value>
        public OnlineSecurityAttributes EffectiveAttributes
        {
            get { return effectiveAttributes; }
        }

        /// <summary>
        /// Gets the <see cref="IIdentity"/> of the
        /// machine on this side of the connection.
        /// </summary>
        /// <value>The <see cref="IIdentity"/> of this side
        /// of the connection.</value>
        public IIdentity LocalIdentity
        {
            get { return localIdentity; }
        }

        /// <summary>
        /// Gets the name of the algorithm when calculating the
        /// authentication value on this side.
        /// </summary>
        /// <value>The N-ary-tuple algorithm identifier used for the
        /// authentication algorithms.</value>
        public string LocalAuthenticationAlgorithm
        {
            get { return localAuthenticationAlgorithm; }
        }

        /// <summary>
        /// Gets the <see cref="IIdentity"/> of the
        /// machine on the other side of the connection.
        /// </summary>
        /// <value>The <see cref="IIdentity"/> of the other side
        /// of the connection.</value>
        public IIdentity PeerIdentity
        {
            get { return peerIdentity; }
        }

        /// <summary>
        /// Gets the name of the algorithm used when calculating the
        /// authentication value on the other side.
        /// </summary>
        /// <value>The N-ary-tuple authentication algorithm identifier
        /// used.</value>
        public string PeerAuthenticationAlgorithm
        {
            get { return peerAuthenticationAlgorithm; }
        }

        /// <summary>
        /// Gets the name of the algorithm to be used in securing non-
        /// confidential as well as in encrypting confidential information.
        /// </summary>
        /// <value>An N-ary-tuple representing the protection algorithm
        /// in use.</value>
        public string ProtectionAlgorithm
        {
            get { return protectionAlgorithm; }
        }
    }
}
