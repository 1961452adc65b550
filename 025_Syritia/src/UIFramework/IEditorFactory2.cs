using Syritia.Documents;

namespace Syritia.UIFramework {
	/// <summary>
	/// Editor creation runs in steps: CreateEditor, then UpdateDocument before the frame's EndInit,
	/// then this factory's EndInit afterwards.
	/// </summary>
	public interface IEditorFactory2 {
		//--------------------------------------------------------------------------------
		/// <summary>
		/// STAP 2 Creates an editor for the specified document type and assigns the specified
		/// document.
		/// </summary>
		/// <param name="documentType">Document type.</param>
		/// <param name="document">Document to assign.</param>
		/// <returns>
		/// The <see cref="Syritia.UIFramework.IEditorFrame"/> instance representing the
		/// editor which was created or <c>null</c> if the editor could not be created
		/// for the specified document type.
		/// </returns>
		IEditorFrame2 CreateEditor(string documentType, IDocument2 document);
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
		IEditorFrame2 CreateEditor(string documentType);
		//--------------------------------------------------------------------------------

		//--------------------------------------------------------------------------------
		/// <summary>
		/// STAP 3
		/// </summary>
		/// <param name="editorFrame">
		/// The <see cref="Syritia.UIFramework.IEditorFrame"/> which was created with CreateEditor.
		/// </param>
		/// <remarks>
		/// Called before editorFrame.EndInit
		/// </remarks>
		void UpdateDocument( IEditorFrame2 editorFrame );
		//--------------------------------------------------------------------------------

		//--------------------------------------------------------------------------------
		/// <summary>
		/// STAP 4
		/// </summary>
		/// <param name="editorFrame">
		/// The <see cref="Syritia.UIFramework.IEditorFrame"/> which was created with CreateEditor.
		/// </param>
		/// <remarks>
		/// Called after editorFrame.EndInit
		/// </remarks>
		void EndInit( IEditorFrame2 editorFrame );
		//--------------------------------------------------------------------------------
	}
}
