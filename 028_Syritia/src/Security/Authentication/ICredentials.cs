/*
 * Declares credentials as an identity, a kind drawn from CredentialsTypes, and a secret held as
 * SensitiveData.
 */
using System.ComponentModel;
using System.ComponentModel.Composition;
using Syritia.Security.Cryptography;

namespace Syritia.Security.Authentication
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface ICredentials
    {
        IIdentity Identity { get; }
        CredentialsTypes CredentialsType { get; }
        SensitiveData Secret { get; }
    }
}
