/*
 * Read-only contract for a standard function. It has an icon, a numeric id, printable and
 * resizable flags, a status, an application id, help and a name.
 */
namespace Syritia.Fdt.Container.XmlWrapper
{
    /// Interface IDtmStandardFunction
    /// description: Provides necessary IDtmStandardFunction Element.
    public interface IDtmStandardFunction : IAbstractBaseElement, System.ICloneable
    {
        IFunctionIcon Icon { get; }

        int FunctionId { get; }

        bool PrintableStandardFunction { get; }

        bool ResizableStandardFunction { get; }

        IDtmFunctionStatus DtmFunctionStatus { get; }

        IApplicationId ApplicationId { get; }

        string Help { get; }

        string Name { get; }
   }
}
