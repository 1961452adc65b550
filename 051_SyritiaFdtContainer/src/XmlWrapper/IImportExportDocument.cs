namespace Syritia.Fdt.Container.XmlWrapper
{
    /// Interface IImportExportDocument 
    /// description: Provides necessary IImportExportDocument Element.
    public interface IImportExportDocument : IAbstractBaseElement, System.ICloneable
    {
        IDescription Description { get; }

        /// <summary>
        /// A description and one root structuring node.
        /// </summary>
        IStructuringNode StructuringNode { get; }
    }
}
