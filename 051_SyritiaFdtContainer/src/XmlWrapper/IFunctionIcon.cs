namespace Syritia.Fdt.Container.XmlWrapper
{
    /// Interface IFunctionIcon
    /// description: Provides necessary IFunctionIcon Element.
    public interface IFunctionIcon : IAbstractBaseElement, System.ICloneable
    {
        /// <summary>
        /// The icon is referred to by a path string.
        /// </summary>
        string Path { get; }
    }
}
