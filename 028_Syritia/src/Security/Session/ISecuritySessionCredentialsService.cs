/*
 * Declares the service that decides on credentials picked by type and name: whether a check is
 * needed, whether given or default credentials pass, and how they are updated, plus user change
 * and restore flags and a delay.
 */
using System.ComponentModel;
using System.ComponentModel.Composition;

namespace Syritia.Security.Session
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface ISecuritySessionCredentialsService
    {
        bool CheckNeeded(SecuritySessionCredentialsType credentialsType, string credentialsName);
        bool Check(SecuritySessionCredentialsType credentialsType, string credentialsName, object credentials);
        bool CheckDefault(SecuritySessionCredentialsType credentialsType, string credentialsName);
        void Update(SecuritySessionCredentialsType credentialsType, string credentialsName, object credentials);
        bool CanUserChangeCredentials { get; }
        bool CanUserRestoreCredentials { get; }
        int Delay { get; }
    }
}
