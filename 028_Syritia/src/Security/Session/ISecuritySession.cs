/*
 * Declares a named security session that pairs a credentials provider with a credentials service,
 * and checks, sets, updates and changes credentials picked by a type and a name.
 */
using System.ComponentModel;
using System.ComponentModel.Composition;

namespace Syritia.Security.Session
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface ISecuritySession
    {
        string Name { get; }
        ISecuritySessionCredentialsProvider CredentialsProvider { get; }
        ISecuritySessionCredentialsService CredentialsService { get; }

        bool CheckCredentials(SecuritySessionCredentialsType credentialsType, string credentialsName);
        /// <summary>
        /// Same check as the overload above, with an extra requestCredentials flag.
        /// </summary>
        bool CheckCredentials(SecuritySessionCredentialsType credentialsType, string credentialsName, bool requestCredentials);
        bool CheckDefaultCredentials(SecuritySessionCredentialsType credentialsType, string credentialsName);
        void SetCredentials(SecuritySessionCredentialsType credentialsType, string credentialsName, object credentials);
        void UpdateCredentials(SecuritySessionCredentialsType credentialsType, string credentialsName, object credentials);
        /// <summary>
        /// Unlike SetCredentials and UpdateCredentials, this takes no credentials object.
        /// </summary>
        void ChangeCredentials(SecuritySessionCredentialsType credentialsType, string credentialsName);
    }
}
