using System;
using System.Collections.Generic;
using System.Security.Principal;

namespace Syritia.UserManagement {
    /// <summary>
    /// Users and Roles describe every registered user and role, not only the current one; Roles
    /// matches IRoleAccess.AllRoles.
    /// </summary>
    public interface IUserAdministration {
        /// <summary>
        /// will be triggered if a new user is created
        /// </summary>
        event EventHandler<IdentityEventArgs> UserCreated;

        /// <summary>
        /// will be triggered if a user is removed
        /// </summary>
        event EventHandler<IdentityEventArgs> UserRemoved;

        /// <summary>
        /// all registered user
        /// </summary>
        ICollection<IIdentity> Users { get; }

        /// <summary>
        /// all available roles. See also IRoleAccess.AllRoles
        /// </summary>
        ICollection<IRole> Roles { get; }

        /// <summary>
        /// creates a new user
        /// </summary>
        /// <param name="name">the user's name</param>
        /// <returns>the new user</returns>
        IIdentity CreateUser(string name);

        /// <summary>
        /// removes a user
        /// </summary>
        /// <param name="user">user to be removed</param>
        void RemoveUser(IIdentity user);

        /// <summary>
        /// searches a user by its name
        /// </summary>
        /// <param name="name">user name</param>
        /// <returns>the user with the specific name or null if no such user exists</returns>
        IIdentity GetUser(string name);
        
        /// <summary>
        /// assigns roles to a specific user. Existing roles will be removed
        /// </summary>
        /// <param name="identity">user to assign roles to</param>
        /// <param name="roles">roles to be assigned</param>
        void SetUserRoles(IIdentity identity, ICollection<IRole> roles);

        /// <summary>
        /// retrieves all roles a user has assigned
        /// </summary>
        /// <param name="identity">user</param>
        /// <returns>all the user's roles</returns>
        ICollection<IRole> GetUserRoles(IIdentity identity);
    }
}
