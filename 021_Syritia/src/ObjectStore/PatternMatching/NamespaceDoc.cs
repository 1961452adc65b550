namespace Syritia.ObjectStore.PatternMatching
{
    /// <summary>
    /// This class only exists to carry the documentation
    /// of the namespace.
    ///
    /// It should not be instantiated.
    /// </summary>
    class NamespaceDoc
    {
        // This should not be instantiated.
        private NamespaceDoc() { }
    }
}
