namespace Syritia.UIFramework
{
    /// <summary>
    /// Initializes the editors of a document type when they are created.
    /// </summary>
    public interface IEditorInitializer
    {
        /// <summary>Initializes the editor.</summary>
        void Initialize(IEditorFrame editorFrame);
    }
}
