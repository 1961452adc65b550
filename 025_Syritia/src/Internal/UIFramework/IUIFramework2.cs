using System;
using System.ComponentModel;
using Syritia.UIFramework;

namespace Syritia.Internal.UIFramework
{
	/// <remarks>
	/// No official interface for the editoring framework. High support
	/// for generic windowing framework purposes. So if you are really
	/// design for ui, feel free to use this as basic tool
	/// </remarks>
	public interface IUIFramework2
	{
		/// <summary>
		/// returns a collection of all open editors
        /// 
        /// дает на програмеру възможност за преглед за всички отворени editor-и
		/// </summary>
        IEditorFrameCollection2 Editors { get; }

        /// <summary>
        /// returns all documents that are loaded
        /// 
        /// дава възможност за преглед на всички заредени дискументи
        /// </summary>
        IDocumentCollection Documents { get; }

        /// <summary>
        /// returns a collection of all the available control bars
        /// дава възможност за преглед на всичките controlbar-и
        /// </summary>
        IControlBarFrameDictionary2 ControlBarFrames { get; }

        /// <summary>
        /// returns a collection of statusbar panels; depends on a controlbar
        /// being active / the current Window
        /// </summary>
        ISyritiaStatusBarPanelCollection2 StatusBarPanels { get; }

        /// <summary>
        /// loads an arbitrary control into an editorctl without any document etc. Might be
        /// useful for plugin views.
        /// unlike OpenEditor(string) this method does not test if an editor for the
        /// given documenttype is already open
        /// <br/>
        /// 
        /// зарежда произволен компонент в editorframe без да предава документ,
        /// полезно за зареждане изгледи от плъгини
        /// </summary>
        /// <param name="documentType"></param>
        /// <param name="editorControl"></param>
        /// <returns></returns>
        IEditorFrame2 OpenEditorWindow(string documentType, object editorControl);

        /// <summary>
        /// opens a editorwindow without loading a document.
        /// if document!= null, then it binds the document to the editor
        /// </summary>
        /// <param name="documentType"></param>
        /// <param name="document"></param>
        /// <returns></returns>
        IEditorFrame2 OpenEditor(string documentType, IDocument document);

        /// <summary>
        /// opens a an editorwindow without any document assigned
        /// зарежда editorframe без документ
        /// </summary>
        /// <param name="documentType"></param>
        /// <returns></returns>
        IEditorFrame2 OpenEditor(string documentType);

        /// <summary>
        /// Opens an editor for a physical document (uri.IsFile). This kind of operation is supported for file, http, ftp, gopher, mailto, and nntp.
        /// зарежда editorframe a fizicheski document
        /// <br/>
        /// for uri.IsFile a view for the specified filename is loaded:
        /// documentType and document are created. If a file with the given filename is already
        /// exists it will be returned instead. This is for for multi document support.
        /// </summary>
        /// <param name="documentType"></param>
        /// <param name="uri">Identifies the resource to view or a link to view.</param>
        /// <returns></returns>
        IEditorFrame2 OpenEditor(string documentType, Uri uri);

        /// <summary>
        /// Small convenience method to call OpenEditor(uri.Scheme, uri);
        /// </summary>
        /// <param name="uri"></param>
        /// <returns></returns>
        IEditorFrame2 OpenEditor(Uri uri);

        /// <summary>
        /// The CurrentEditorChanged event occurs when the Editor changes.
        /// event за превключване между editorwindows
        /// </summary>
        event EventHandler CurrentEditorChanged;

        /// <summary>
        /// The SelectedObjectChanged event occurs when the CurrentEditor or
        /// its FrameworkWindow changed. Participate in this event in order to know what
        /// controls to enable and so on.
        /// </summary>
        event EventHandler SelectedObjectChanged;

        /// <summary>
        /// Changes to a new IFrameworkWindow
        /// </summary>
        /// <remarks>
        /// This could be a IEditorFrame or a IControlBarFrame
        /// </remarks>
        event EventHandler FocusedFrameworkWindowChanged;

        /// <summary>
        /// Changes to new ControlBarFrame
        /// </summary>
        event EventHandler CurrentControlBarChanged;

        /// <summary>
        /// returns a reference to the current context object, e.g.
        /// IEditorFrame.
        /// <br />
        /// Example:
        /// <code>
        /// /// inside a control within the our optional bottomright statusbar window
        /// IEditorFrame frame = fw.CurrentEditor;
        /// if(frame != null)
        /// {
        ///    MessageBox.Show(frame.EditorControl);
        /// }
        /// </code>
        /// </summary>
        /// <value>returns null if no editor is open</value>
        IEditorFrame2 CurrentEditor { get; }

        /// <summary>
        /// Gets a reference to the active ControlBarFrame.
        /// </summary>
        IControlBarFrame2 CurrentControlBar { get; }

        /// <summary>
        /// Gets a reference to the actual framework window instance within focus.
        /// </summary>
        IFrameworkWindow2 FocusedFrameworkWindow { get; }

        /// <summary>
        /// casts to the context object, currently you need to cast it to IEditorFrame
        /// </summary>
        object SelectedObject { get; set; }

        /// <summary>
        /// The text to show in the statusbar
        /// </summary>
        string StatusText { get; set; }

        /// <summary>
        /// Examples:
        /// <br />
        /// Jump(new Uri("LocalEditor://DocumentType/MyDocument.ext#Tag")), opens ".ext" with the specified text/code bookmark.
        /// <br />
        /// Jump(new Uri("http://host/download/file.ext#Anchor")), opens browser to show jump to specified location within a webpage.
        /// The implementer decides what implementation is used for the display of the jump to target.
        /// </summary>
        /// <param name="destinationUri"></param>
        /// <param name="tag"></param>
        void Jump(Uri destinationUri, object tag);

        /// <summary>
        /// Gets or sets the changed state of the currently active document.
        /// </summary>
        bool DocumentChangedState { get; set; }

        /// <summary>
        /// Gets or sets the current document name.
        /// </summary>
        string DocumentName { get; set; }

        /// <summary>
        /// Occurs when the main window of the framework finished loading the view.
        /// Control and plugin-intializations are now possible.
        /// </summary>
        event EventHandler Loaded;

        /// <summary>
        /// The framework provides a convenient way of accessing local, global, domain and controlbar context.
        /// </summary>
        /// <param name="contextName">The context name is an identifier type that defines the range of a context.
        /// Internally defined identifier are GlobalContext, DomainContext and LocalContext. Within a LocalContext
        /// framework windows (ControlBarFrame and EditorFrame) lets you add various context instances that will behave
        /// in the way they have implemented the IContext interface. For information about this category contact the
        /// developers of this view.</param>
        /// <returns>Returns the specified context. If no context is found with the contextName parameter null is returned.</returns>
        IContext GetContext(string contextName);

        /// <summary>
        /// Gets the ui parent of the framework window.
        /// </summary>
        /// <remarks>
        /// Has a higher value for XtraForm, used as parent for dialog windows,
        /// but has a lower value for winforms to ensure its compatibility with older views.
        /// </remarks>
        object UIParent { get; }
	}
}
