using System;
using Syritia.Documents;

namespace Syritia.UIFramework
{
    //--------------------------------------------------------------------------------
    /// <summary>
    /// STAP 1 Creates an editor for a document in the Macro Developer
    /// environment.
    /// </summary>
    /// <threadsafety>
    /// All members of this type are thread safe.
    /// </threadsafety>
    [Obsolete("Use IEditorFactory2 instead", true)]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public interface IEditorFactory
    {
        //--------------------------------------------------------------------------------
        /// <summary>
        /// Creates an editor for the specified document type and assigns the specified
        /// document.
        /// </summary>
        /// <param name="documentType">Document type.</param>
        /// <param name="document">Document to assign.</param>
        /// <returns>
        /// The <see cref="Syritia.UIFramework.IEditorFrame"/> instance representing the
        /// editor which was created or <c>null</c> if the editor could not be created
        /// for the specified document type.
        /// </returns>
        IEditorFrame CreateEditor( string documentType, IDocument document );
        //--------------------------------------------------------------------------------
        /// <summary>
        /// Creates an editor for the specified document type.
        /// </summary>
        /// <param name="documentType">Document type.</param>
        /// <returns>
        /// The <see cref="Syritia.UIFramework.IEditorFrame"/> instance representing the
        /// editor which was created or <c>null</c> if the editor could not be created
        /// for the specified document type.
        /// </returns>
        IEditorFrame CreateEditor( string documentType );
        //--------------------------------------------------------------------------------
    }
}
