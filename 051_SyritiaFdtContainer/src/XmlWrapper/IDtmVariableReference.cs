namespace Syritia.Fdt.Container.XmlWrapper
{
    /// Interface of IDtmVariableReference
    /// description: Provides necessary IDtmVariableReference Element.
    public interface IDtmVariableReference : IAbstractBaseElement, System.ICloneable
    {
        /// <summary>
        /// Settable reference text pointing at another variable.
        /// </summary>
        string Reference { get; set;}
    }
}
