namespace Syritia.Fdt.Container
{
    /// <summary>
    /// This class is only for documentation purpose and contains NO CODE. 
    /// </summary>
    /// <remarks>
    /// Namespace: Syritia.Fdt.Container 
    /// <para></para>
    /// AssemblyName: Syritia.Fdt.ContainerImpl.dll
    /// <para></para>
    /// Inherited from: <see cref="System.Object"/> 
    /// <para></para>
    /// Summary description for NamespaceDoc.
    /// </remarks>
    internal class NamespaceDoc
    {
        /// <summary>
        /// Private so that this documentation holder is never instantiated.
        /// </summary>
        private NamespaceDoc()
        {
        }
    }
}
