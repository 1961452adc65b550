/*
 * Extends ObjectDescriptor to also describe association-role objects. For ordinary domain objects,
 * AssociationRole stays null.
 */
using System;
using Syritia.ObjectStore.Model;

namespace Syritia.ObjectStore.DomainObjects
{
    [Serializable]
    public sealed class DomainObjectDescriptor : ObjectDescriptor
    {
        private AssociationRoleDescriptor associationRole;

        public AssociationRoleDescriptor AssociationRole { get { return associationRole; } }

        public DomainObjectDescriptor(IDomainObject obj, Guid objectStoreId) : base((IObject)obj, objectStoreId) { }

        /// <summary>
        /// The interface type is fixed to IAssociationRoleObject. Id, path and module name are left
        /// at their defaults.
        /// </summary>
        public DomainObjectDescriptor(IAssociationRoleObject obj, Guid objectStoreId)
            : base(typeof(IAssociationRoleObject), obj.GetType(), objectStoreId)
        {
            associationRole = new AssociationRoleDescriptor(obj.Supplier.AbsolutePath(), obj.Consumer.AbsolutePath(), obj.AssociationInfo, obj.Association);
        }
    }
}
