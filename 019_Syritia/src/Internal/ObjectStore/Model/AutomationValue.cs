/*
 * Defines the abstract base for store objects that carry a single value, exposed untyped through
 * Value together with the Type it holds through ValueType. Each constructor only forwards to
 * AutomationObject, one for each way an object comes to exist: created empty, initialized with
 * root, name and arguments, rebuilt with stored ids and switches, cloned, copied under a new
 * parent, or deserialized.
 */
namespace Syritia.Internal.ObjectStore.Model
{
    using System;
    using System.Runtime.Serialization;
    using System.Security.Permissions;

    using Syritia.Internal.ObjectStore.Common;
    using Syritia.Internal.ObjectStore.Data;

    [Serializable]
    public abstract class AutomationValue : AutomationObject
    {
        protected AutomationValue()
        {
        }

        protected AutomationValue(
            AutomationRoot root, string name, InitializeArgs args)
            : base(root, name, args)
        {
        }

        protected AutomationValue(
            AutomationRoot root,
            AutomationComposite container,
            int instanceId,
            string name,
            int index,
            short switches,
            AutomationComposite parent)
            : base(
                root, container, instanceId, name, index, switches, parent)
        {
        }

        protected AutomationValue(AutomationValue original)
            : base(original)
        {
        }

        protected AutomationValue(
            AutomationValue original,
            AutomationComposite parent,
            CopyArguments args)
            : base(original, parent, args)
        {
        }

        protected AutomationValue(
            SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// This type adds no fields of its own, so the base writes all state. The override keeps
        /// the serialization-formatter link demand at this level.
        /// </summary>
        [SecurityPermission(
            SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
        public override void GetObjectData(
            SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }

        public abstract object Value { get; set; }

        public abstract Type ValueType { get; set; }
    }
}
