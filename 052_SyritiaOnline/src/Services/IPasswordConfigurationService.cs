using System.ComponentModel;

using Syritia.Security.Cryptography;
using Syritia.Security.Authentication;

namespace Syritia.Online.Services
{
    /// <summary>
    /// Represents the access point for a server password configuration
    /// service.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IPasswordConfigurationService
    {
        /// <summary>
        /// Changes the password for a specific account.
        /// </summary>
        /// <param name="secret">The sensitive data to be protected.
        /// After the call returns the specified <see cref="SensitiveData"/>
        /// instance has been disposed.</param>
        void ChangePassword(SensitiveData secret);

        /// <summary>
        /// Sets the password for the default account.
        /// </summary>
        /// <param name="credentials">A password to be used by the server
        /// as a keying element for secure communication.</param>
        void SetPassword(
            SharedSecretCredentials credentials);
    }
}
