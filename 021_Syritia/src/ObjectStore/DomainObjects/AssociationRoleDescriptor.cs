/*
 * Holds one association role: the absolute paths of its supplier and consumer, the reflected
 * property that defines the association, and its AssociationAttribute. Values are set only through
 * the constructor. The class is marked serializable because the serializable
 * DomainObjectDescriptor stores one.
 */
using System.Reflection;

namespace Syritia.ObjectStore.DomainObjects
{
    /// <summary>
    /// Describes an association role.
    /// </summary>
    
    [System.Serializable]
    public class AssociationRoleDescriptor
    {
        string supplierPath;
        string consumerPath;
        PropertyInfo associationInfo;
        AssociationAttribute association;

        public string SupplierPath
        {
            get { return supplierPath; }
        }

        public string ConsumerPath
        {
            get { return consumerPath; }
        }

        public PropertyInfo AssociationInfo
        {
            get { return associationInfo; }
        }

        public AssociationAttribute Association
        {
            get { return association; }
        }

        /// <summary>
        /// No argument is checked, so any of the four may be null.
        /// </summary>
        public AssociationRoleDescriptor(string supplierPath, string consumerPath, PropertyInfo associationInfo, AssociationAttribute association)
        {
            this.supplierPath = supplierPath;
            this.consumerPath = consumerPath;
            this.associationInfo = associationInfo;
            this.association = association;
        }
    }
}
