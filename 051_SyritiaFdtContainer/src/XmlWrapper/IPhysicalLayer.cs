using System;

namespace Syritia.Fdt.Container.XmlWrapper
{
    /// Interface IPhysicalLayer
    /// description: Provides necessary IPhysicalLayer Element.
    public interface IPhysicalLayer : IAbstractBaseElement, System.ICloneable
    {
        /// <summary>
        /// A Guid identifies the layer; the name is kept separately as text.
        /// </summary>
        Guid PhysicalLayerValue { get; set;}

        string PhysicalLayerName { get; set;}
    }
}
