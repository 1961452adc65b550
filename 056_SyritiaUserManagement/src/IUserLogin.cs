/*
 * Authenticates by user name and password, changes and checks a password, tests whether a user
 * exists, and links a user to a Windows account.
 */
using System;

namespace Syritia.UserManagement {
    public interface IUserLogin {

        bool Authenticate(string userName, string password);
        bool ChangeUserPassword(string newPassword, string oldPassword);
        bool CheckUserPassword(string password);
        bool ExistsUser(string userName);

        /// <summary>
        /// Any caller compiles with a warning that points to IWindowsUserLinkAdministration.
        /// </summary>
        [Obsolete("Use IWindowsUserLinkAdministration.EstablishLinkFromUserToWindowsUser(userName)")]
        bool LinkUserToWindowsUser(string userName);
    }
}
