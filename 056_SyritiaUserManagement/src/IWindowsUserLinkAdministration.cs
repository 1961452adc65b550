/*
 * Creates, removes and queries the link between a named user and a Windows account.
 */
namespace Syritia.UserManagement {
    public interface IWindowsUserLinkAdministration {
        void EstablishLinkFromUserToWindowsUser(string userName);
        void RemoveLinkFromUserToWindowsUser(string userName);
        bool IsUserLinkedToWindowsUser(string userName);
    }
}
