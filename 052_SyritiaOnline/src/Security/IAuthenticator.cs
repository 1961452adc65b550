using System.ComponentModel;

namespace Syritia.Security.Authentication
{
    /// <summary>
    /// Stands for the credentials that a peer must offer to be accepted (see ISecurityService).
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IAuthenticator
    {
    }
}
