using System.ComponentModel;
using Syritia.Security.Cryptography;

namespace Syritia.Security.Authentication
{
    /// <summary>
    /// A user name and a secret (the password) that both sides know; the secret keys the secured
    /// communication and is never sent itself.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class SharedSecretCredentials : ICredentials
    {
        private readonly IIdentity identity;
        private readonly SensitiveData secret;

        public SharedSecretCredentials(string name, SensitiveData secret)
        {
            this.identity = new NamedIdentity(name);
            this.secret = secret;
        }

        public IIdentity Identity
        {
            get { return identity; }
        }

        public CredentialsTypes CredentialsType
        {
            get { return CredentialsTypes.NameAndPassword; }
        }

        public SensitiveData Secret
        {
            get { return secret; }
        }

        private class NamedIdentity : IIdentity
        {
            private readonly string name;

            public NamedIdentity(string name)
            {
                this.name = name;
            }

            public string Name
            {
                get { return name; }
            }
        }
    }
}
