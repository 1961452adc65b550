namespace Syritia.UIFramework
{
    using Syritia.Documents;

    /// <summary>
    /// Completes an editor after its view factory created its view.
    /// </summary>
    public interface IEditorFactory
    {
        /// <summary>Completes the editor frame with its view, model and document.</summary>
        void FinalizeEditorCreation(IEditorFrame editorFrame, object view, object model, IDocument2 document);
    }
}
