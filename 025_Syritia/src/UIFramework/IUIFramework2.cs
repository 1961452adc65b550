/*
 * Defines the current top-level framework API. It replaces Windows Forms types with object and
 * uses the IDocument2 and IEditorFrame2 variants. Documents can be opened alone, from data or from
 * a Uri, with a write-access flag, or opened straight into an editor. The interface also covers
 * closing the application or a set of editors, solution name and modified state, and a wait
 * cursor. It raises events for changes to the editor, selection, focus and control bar, and for
 * loading.
 */
using System;
using System.Collections.Generic;
using Syritia.Documents;

namespace Syritia.UIFramework {
    public interface IUIFramework2 {
        IEnumerable<IEditorFrame2> Editors { get; }

        /// <summary>
        /// Opens a document without an editor frame; writeAccess is passed through for the caller
        /// to request edit rights.
        /// </summary>
        IDocument2 OpenDocument(string documentType, object data, bool writeAccess);
		IDocument2 OpenDocument(string documentType, Uri uri, bool writeAccess);
		IDictionary<string, IControlBarFrame2> ControlBarFrameDictionary { get; }

        ISyritiaStatusBarPanelCollection2 StatusBarPanels { get; }

        IEditorFrame2 OpenEditorWindow(string documentType, object editorControl);
        IEditorFrame2 OpenEditor(string documentType, IDocument2 document);
        IEditorFrame2 OpenEditor(string documentType);
        IEditorFrame2 OpenEditor(string documentType, Uri uri, bool writeAccess);
        IEditorFrame2 OpenEditor(Uri uri, bool writeAccess);

        void Close();
        bool CloseEditors(IEnumerable<IEditorFrame2> editors);

        event EventHandler CurrentEditorChanged;
        event EventHandler SelectedObjectChanged;
        event EventHandler FocusedFrameworkWindowChanged;
        event EventHandler CurrentControlBarChanged;
        /// <summary>
        /// A CancelEventHandler lets a handler set Cancel to true when the application closes.
        /// </summary>
        event System.ComponentModel.CancelEventHandler ApplicationClosing;

        IContext GetContext(string contextName);

        IEditorFrame2 CurrentEditor { get; }

        IControlBarFrame2 CurrentControlBar { get; }

        IFrameworkWindow2 FocusedFrameworkWindow { get; }
        object SelectedObject { get; set; }
        string StatusText { get; set; }
        void Jump(Uri destinationUri, object tag);

        event EventHandler Loaded;

        object UIParent { get; }

        string ApplicationName { get; }
        string SolutionName { get; set; }

        bool SolutionModified {get; set;}

		   /// <summary>
		   /// Returns an IDisposable, which fits a using block wrapped around the waiting work.
		   /// </summary>
		   IDisposable DisplayWaitCursor();
	}
}
