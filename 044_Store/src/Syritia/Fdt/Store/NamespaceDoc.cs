namespace Syritia.Fdt.Store
{
    /// <summary>Namespace documentation class</summary>
    class NamespaceDoc
    {
        /// <summary>Prevents a default instance of the <see cref="NamespaceDoc"/> class from being created.</summary>
        private NamespaceDoc()
        {
        }
    }
}
