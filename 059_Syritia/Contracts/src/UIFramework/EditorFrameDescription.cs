namespace Syritia.UIFramework
{
    using Syritia.Documents;

    /// <summary>
    /// What an editor frame is made of: the editor's system name, its document, and the factories of its
    /// model and view with their keys. Without factories those of the configured editor of that system
    /// name are used.
    /// </summary>
    public class EditorFrameDescription
    {
        public string EditorSystemName { get; set; }

        public IDocument2 Document { get; set; }

        public string ModelFactory { get; set; }

        public string ModelKey { get; set; }

        public string ViewFactory { get; set; }

        public string ViewKey { get; set; }

        public string EditorFactory { get; set; }
    }
}
