namespace Syritia.Fdt.Container.XmlWrapper
{
    /// Interface IOperationPhase
    /// description: Provides necessary IOperationPhase Element.
    public interface IOperationPhase : IAbstractBaseElement, System.ICloneable
    {
        OperationState OperationState { get; set;}

        /// <summary>
        /// Returns this element as XML text.
        /// </summary>
        string ReturnInstanceAsXml();
    }
}
