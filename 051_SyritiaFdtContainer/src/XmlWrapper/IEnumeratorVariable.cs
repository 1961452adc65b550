namespace Syritia.Fdt.Container.XmlWrapper
{
    /// Interface IEnumeratorVariable
    /// description: Provides necessary IEnumeratorVariable Element.
    public interface IEnumeratorVariable : IAbstractBaseElement, System.ICloneable
    {
        /// <summary>
        /// Pairs one variable with its enumeration entries.
        /// </summary>
        IVariable Variable { get; set;}

        IEnumeratorEntries EnumeratorEntries { get; set;}
    }
}
