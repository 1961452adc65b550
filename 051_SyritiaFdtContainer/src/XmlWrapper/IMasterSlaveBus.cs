namespace Syritia.Fdt.Container.XmlWrapper
{
    /// Interface IMasterSlaveBus
    /// description: Provides necessary IMasterSlaveBus Element.
    public interface IMasterSlaveBus : IAbstractBaseReadWriteAccessElement, IAbstractBaseElement, System.ICloneable
    {
        uint BusAddress { get; set; }

        /// <summary>
        /// Raw bytes; this interface copies nothing, so callers share the array.
        /// </summary>
        byte[] BusMasterConfigurationPart { get; set; }
    }
}
