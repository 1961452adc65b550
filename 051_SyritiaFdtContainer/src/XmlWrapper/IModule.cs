/*
 * Read/write-access module contract. It has version information, channel references, exported
 * variables, a module id, an optional type id and slot, configuration bytes and an optional
 * redundancy flag.
 */
namespace Syritia.Fdt.Container.XmlWrapper
{
    /// Interface IModule
    /// description: Provides IModuleInterface
    public interface IModule : IAbstractBaseReadWriteAccessElement, IAbstractBaseElement, System.ICloneable
    {
        IVersionInformation VersionInformation { get; set;}

        IChannelReferences ChannelReferences { get; set;}

        IExportedVariables ExportedVariables { get; set;}

        /// <summary>
        /// ModuleId is non-nullable, while type id, slot and redundancy may be null.
        /// </summary>
        uint ModuleId { get; set;}
        uint? ModuleTypeId { get; set;}
        uint? Slot { get; set;}
        byte[] ConfigurationData { get; set;}
        bool? Redundant { get; set;}
    }
}
