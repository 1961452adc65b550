/*
 * Read-only contract for a DTM function entry. It has a label, a numeric id, GUI, printable and
 * resizable flags, a status, help, a name and the application ids the entry lists.
 */
namespace Syritia.Fdt.Container.XmlWrapper
{
    /// Interface IDtmFunction
    /// description: Provides necessary IDtmFunction Element.
    public interface IDtmFunction : IAbstractBaseElement, System.ICloneable
    {
        string Label { get; }
        int FunctionId { get; }
        bool HasGui { get; }
        bool Printable { get; }
        bool Resizable { get; }
        IDtmFunctionStatus DtmFunctionStatus { get; }
        string Help { get; }
        string Name { get; }
        IFdtApplicationIds FdtApplicationIds { get; }
    }
}
