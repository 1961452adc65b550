/*
 * Read-only submodule properties, each a nullable enum so null can mean not set. They cover IO
 * type, shared input, the two reduce-data-length values and DiscardIOXS.
 */
namespace Syritia.Fdt.Container.XmlWrapper
{
    /// Interface IProfinetSubModuleProperties
    /// description: Provides necessary IProfinetSubModuleProperties Element.
    public interface IProfinetSubModuleProperties : IAbstractBaseElement, System.ICloneable
    {
        IoType? IoType { get; }
        SharedInput? SharedInput { get; }
        ReduceInputSubmoduleDataLength? ReduceInputSubmoduleDataLength { get; }
        ReduceOutputSubmoduleDataLength? ReduceOutputSubmoduleDataLength { get; }
        DiscardIOXS? DiscardIOXS { get; }
    }
}
