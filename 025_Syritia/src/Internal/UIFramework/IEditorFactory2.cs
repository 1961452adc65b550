using Syritia.UIFramework;

namespace Syritia.Internal.UIFramework
{
    /// <summary>
    /// e.g. for .vbproj, .pdb, ... everything that you would want to
    /// show with a different usercontrol. this is a factory class. automatically parents
    /// the editorframe.EditorControl with a panel, so that you get a different "window" for
    /// each panel
    /// </summary>
    public interface IEditorFactory2
    {
        /// <summary>
        /// created a new editor
        /// </summary>
        /// <param name="documentType"></param>
        /// <param name="document"></param>
        /// <returns></returns>
        IEditorFrame2 CreateEditor(string documentType, IDocument document);

        /// <summary>
        /// returns an editorframe based on the documentType
        /// </summary>
        /// <param name="documentType">Specifies the document type, for example ".cs".</param>
        /// <returns></returns>
        IEditorFrame2 CreateEditor(string documentType);
    }
}
