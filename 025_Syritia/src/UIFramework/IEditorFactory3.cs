using System;
using Syritia.Documents;

namespace Syritia.UIFramework {
	/// <summary>
	/// Obsolete; the UpdateDocument step now lives in IEditorFactory2.
	/// </summary>
	[Obsolete("Use IEditorFactory2 instead", true)]
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public interface IEditorFactory3 {
		//--------------------------------------------------------------------------------
		/// <summary>
		/// Creates an editor for the specified document type and assigns the specified
		/// document.
		/// </summary>
		/// <param name="editorFrame">
		/// The <see cref="Syritia.UIFramework.IEditorFrame"/> which was created with CreateEditor.
		/// </param>
		/// <remarks>
		/// Called before editorFrame.EndInit
		/// </remarks>
		void UpdateDocument( IEditorFrame editorFrame );
		//--------------------------------------------------------------------------------
	}
}
