namespace Syritia.Fdt.Container.XmlWrapper
{
    /// Interface IExportedVariables
    /// description: Provides necessary IExportedVariables Element.
    public interface IExportedVariables : IAbstractBaseElement, System.ICloneable
    {
        /// <summary>
        /// Wraps the variable tree that a device or module exports.
        /// </summary>
        IDtmVariables DtmVariables { get; set;}
    }
}
