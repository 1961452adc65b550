/*
 * Declares a source of credentials: both methods receive the credentials service, the credentials
 * type and name, and a delay, and return the credentials as a plain object.
 */
using System.ComponentModel;
using System.ComponentModel.Composition;

namespace Syritia.Security.Session
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface ISecuritySessionCredentialsProvider
    {
        object GetCredentials(ISecuritySessionCredentialsService credentialsService, SecuritySessionCredentialsType credentialsType, string credentialsName, int delay);
        object ChangeCredentials(ISecuritySessionCredentialsService credentialsService, SecuritySessionCredentialsType credentialsType, string credentialsName, int delay);
    }
}
