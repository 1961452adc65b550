/*
 * Declares a set of security sessions keyed by name: it creates one from a credentials service and
 * provider, looks sessions up, tests whether one exists, and destroys one or all.
 */
using System.ComponentModel;
using System.ComponentModel.Composition;

namespace Syritia.Security.Session
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface ISecuritySessionService
    {
        ISecuritySession CreateSession(string sessionName, ISecuritySessionCredentialsService credentialsService, ISecuritySessionCredentialsProvider credentialsProvider);
        ISecuritySession GetSession(string sessionName);
        bool ExistsSession(string sessionName);
        bool DestroySession(string sessionName);
        void DestroyAllSessions();
    }
}
