namespace Syritia.Fdt.Container.XmlWrapper
{
    /// Interface IDtmNode
    /// description: Provides necessary IDtmNode Element.
    public interface IDtmNode : IAbstractBaseElement, System.ICloneable
    {
        /// <summary>
        /// The identifier and label are both strings read from the node.
        /// </summary>
        string Identifier { get; }

        string Label { get; }

        IDtm Dtm { get; }

        /// <summary>
        /// A node may carry a DTM, a dataset and sub-nodes together.
        /// </summary>
        IDataset Dataset { get; }

        /// <summary>
        /// Sub-nodes hold channel nodes.
        /// </summary>
        IDtmSubNodes DtmSubNodes {get; }
    }
}
