/*
 * Registers itself with MEF as the ICommunicationDesignerFactory for the PCIe network
 * specification. Each call to Create builds a new PCIeDesigner for one equipment area, passing it
 * the shared constructor and notification handler.
 */
using System;
using System.ComponentModel.Composition;
using System.Reflection;
using Syritia.Atom;
using Syritia.Common;

namespace Syritia.Construction
{
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [Export(typeof(ICommunicationDesignerFactory))]
    [CommunicationDesignerAttribute(Specification = NetworkSpecification.PCIe)]
    class PCIeDesignerFactory : ICommunicationDesignerFactory
    {
        readonly Lazy<IConstructor> constructor;
        readonly Lazy<INotificationHandler> notificationHandler;

        [ImportingConstructor]
        public PCIeDesignerFactory(Lazy<IConstructor> constructor, Lazy<INotificationHandler> notificationHandler)
        {
            this.constructor = constructor;
            this.notificationHandler = notificationHandler;
        }

        /// <summary>
        /// Reading the Lazy values here, and not in the constructor, means the two imports are only
        /// created the first time a designer is requested.
        /// </summary>
        public ICommunicationDesigner Create(IEquipmentArea equipmentArea)
        {
            return new PCIeDesigner(constructor.Value, notificationHandler.Value, equipmentArea);
        }


    }
}
