/*
 * Read-only PROFINET module with a 16-bit slot number, an ident number, properties, a name, a
 * descriptor and a list of submodules.
 */
namespace Syritia.Fdt.Container.XmlWrapper
{
    /// Interface IProfinetModule
    /// description: Provides necessary IProfinetModule Element.
    public interface IProfinetModule : IAbstractBaseElement, System.ICloneable
    {
        ushort SlotNumber { get; }

        uint ModuleIdentNumber { get; }

        ushort ModuleProperties { get; }

        string Name { get; }

        string Descriptor { get; }

        IProfinetSubModuleList SubModuleList { get; }
    }
}
