using System.ComponentModel;

using Syritia.Security.Authentication;
using Syritia.Security.Cryptography;

namespace Syritia.Online.Services
{
    /// <summary>
    /// Defines the basic security interface of a service with minimal
    /// security requirements.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IBasicSecurityService
    {
        /// <summary>
        /// Specifies a possible password configuration.
        /// </summary>
        /// <param name="credentials">A <see cref="SharedSecretCredentials"/>
        /// value that contains a name and a secret that can be used for
        /// securing communication.</param>
        /// <param name="communicationProtectionTarget">Specifies
        /// what parts of the communication should be signed and/or encrypted.</param>
        /// <returns>An integer value that specifies an ID that can be used
        /// to revoke the configuration.</returns>
        int StartSecurity(
            SharedSecretCredentials credentials,
            DataProtectionTargets communicationProtectionTarget);

        /// <summary>
        /// Revokes a temporarily applied password configuration.
        /// </summary>
        void StopSecurity();

        /// <summary>
        /// Determines whether a password with the specified name is
        /// active and identical to a predefined one.
        /// </summary>
        /// <param name="name">The name of the password to verify.</param>
        /// <returns><see langword="true"/> if the specified password
        /// is active; <see langword="false"/> otherwise.</returns>
        bool IsDefaultSecretActive(string name);

        /// <summary>
        /// Gets the current security context.
        /// </summary>
        /// <value>A reference to the active <see cref="OnlineSecurityContext"/>
        /// or <see langword="null"/> if security is currently inactive.</value>
        OnlineSecurityContext CurrentSecurityContext
        { get; }
    }
}
