/*
 * Supplies the PCIe variant of the communication designer: when asked, the override creates a
 * document object named "PCIe", tags it with the PCIe specification and the default speed, and
 * adds it to the equipment area's aspects before returning it.
 */
using Syritia.Atom;

namespace Syritia.Construction
{
    internal class PCIeDesigner : IP20CommunicationDesigner
    {
        private const double DefaultTransmissionSpeed = 100;

        public PCIeDesigner(
            IConstructor constructor,
            Syritia.Common.INotificationHandler notificationHandler,
            Syritia.Atom.IEquipmentArea station)
            : base(constructor, notificationHandler, station)
        {
        }

        public override NetworkSpecification Specification { get { return NetworkSpecification.PCIe; } }

        protected override ICommunicationNetwork CreateNetwork()
        {
            ICommunicationNetwork communicationNetwork = Document.CreateObject<ICommunicationNetwork>("PCIe");
            // Set explicitly so the network matches the Specification property.
            communicationNetwork.Specification = NetworkSpecification.PCIe;
            communicationNetwork.TransmissionSpeed = DefaultTransmissionSpeed;
            EquipmentArea.Aspects.Add(communicationNetwork);
            return communicationNetwork;
        }
    }
}
