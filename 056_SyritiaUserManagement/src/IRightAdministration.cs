/*
 * Lists all roles and rights, sets a right's expression by the right's name, and checks one role
 * against a right.
 */
using System.Collections.Generic;

namespace Syritia.UserManagement
{
    public interface IRightAdministration
    {
        ICollection<IRole> AllRoles { get; }

        ICollection<IRight> AllRights { get; }

        void SetRightExpression(string right, string expression);

        bool HasRight(IRole role, string right);
    }
}
