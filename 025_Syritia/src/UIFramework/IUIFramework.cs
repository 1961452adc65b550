/*
 * Defines the obsolete top-level framework API built on Windows Forms types, covering the main
 * form, open editors and documents, control bars, selection, the status bar and jumps to a Uri.
 * The Obsolete error flag makes any use a compile error, and the EditorBrowsable attribute hides
 * it from IntelliSense.
 */
using System;
using System.ComponentModel;
using Syritia.Documents;
using System.Windows.Forms;

namespace Syritia.UIFramework
{
	[Obsolete("Use IUIFramework2 instead", true)]
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface IUIFramework
	{
		Form MainForm { get;}

		IEditorFrameCollection Editors { get; }

        /// <summary>
        /// Wraps an existing control in an editor frame, whereas the OpenEditor overloads start
        /// from a document, a document type or a Uri.
        /// </summary>
        IEditorFrame OpenEditorWindow(string documentType, Control editorControl);
		IEditorFrame OpenEditor(string documentType, IDocument document);
		IEditorFrame OpenEditor(string documentType);
		IEditorFrame OpenEditor(string documentType, Uri uri);
		IEditorFrame OpenEditor(Uri uri);

		event EventHandler CurrentEditorChanged;

		IEditorFrame CurrentEditor { get; }

		IDocumentCollection Documents { get; }

		IControlBarFrameDictionary ControlBarFrames { get; }

		IControlBarFrame CurrentControlBar { get; }

		IFrameworkWindow FocusedFrameworkWindow { get; }
		event EventHandler SelectedObjectChanged;
		event EventHandler FocusedFrameworkWindowChanged;
		event EventHandler CurrentControlBarChanged;

		IContext GetContext(string contextName);
	
		object SelectedObject { get; set; }

		ISyritiaStatusBarPanelCollection StatusBarPanels { get; }

		string StatusText { get; set; }

		/// <summary>
		/// Takes a Uri and a tag, the same pair that IJumpResolver.JumpTo accepts.
		/// </summary>
		void Jump(Uri destinationUri, object tag);
	}
}
