using System.Security.Principal;

namespace Syritia.UserManagement {
    /// <summary>
    /// The identity of a user that the user management knows.
    /// </summary>
    public interface IUserIdentity : IIdentity {
    }
}
