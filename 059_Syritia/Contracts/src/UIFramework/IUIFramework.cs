namespace Syritia.UIFramework
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using Syritia.Documents;

    /// <summary>
    /// The UI framework: its editors, control bars and status bar panels, the contexts of the UI and the
    /// application's main window.
    /// </summary>
    public interface IUIFramework
    {
        /// <summary>Gets the editor frames.</summary>
        IEnumerable<IEditorFrame> EditorFrames { get; }

        /// <summary>Gets the control bar frames by system name.</summary>
        IDictionary<string, IControlBarFrame> ControlBarFrames { get; }

        /// <summary>Gets the status bar panels of the application.</summary>
        ICollection<StatusBarPanelDescription> StatusBarPanels { get; }

        /// <summary>Gets the editor that was active last.</summary>
        IEditorFrame CurrentEditorFrame { get; }

        /// <summary>Gets the control bar that was active last.</summary>
        IControlBarFrame CurrentControlBarFrame { get; }

        /// <summary>Gets the window that has the focus.</summary>
        IFrameworkWindow FocusedFrameworkWindow { get; }

        /// <summary>Gets or sets the text of the status bar.</summary>
        string StatusText { get; set; }

        /// <summary>Gets the main window.</summary>
        object UIParent { get; }

        /// <summary>Gets the name of the application.</summary>
        string ApplicationName { get; }

        /// <summary>Gets or sets the name of the open solution.</summary>
        string SolutionName { get; set; }

        /// <summary>Gets or sets whether the open solution has changes.</summary>
        bool SolutionModified { get; set; }

        /// <summary>Raised when the current editor changed.</summary>
        event EventHandler CurrentEditorFrameChanged;

        /// <summary>Raised when the focused window changed.</summary>
        event EventHandler FocusedFrameworkWindowChanged;

        /// <summary>Raised when the current control bar changed.</summary>
        event EventHandler CurrentControlBarFrameChanged;

        /// <summary>Raised before the application closes; a handler may cancel.</summary>
        event CancelEventHandler ApplicationClosing;

        /// <summary>Raised when the main window was loaded.</summary>
        event EventHandler Loaded;

        /// <summary>Creates an editor frame as the description says; it is shown by <see cref="AttachEditorFrame"/>.</summary>
        IEditorFrame CreateEditorFrame(EditorFrameDescription editorFrameDescription);

        /// <summary>Shows an editor frame in the editor area and activates it.</summary>
        void AttachEditorFrame(IEditorFrame editorFrame);

        /// <summary>Closes the editor frames after asking to save their changes; false when one stays open.</summary>
        bool CloseEditorFrames(IEnumerable<IEditorFrame> editorFrames);

        /// <summary>Gets the system names of the editors that the configuration names for a document type.</summary>
        string[] GetConfiguredDocumentEditorSystemNames(string documentType);

        /// <summary>Opens a document from data.</summary>
        IDocument2 OpenDocument(string documentType, object data, bool writeAccess);

        /// <summary>Opens a document from a URI.</summary>
        IDocument2 OpenDocument(string documentType, Uri uri, bool writeAccess);

        /// <summary>Gets the context of that name, creating it on first use.</summary>
        IContext GetContext(string contextName);

        /// <summary>Creates an empty context menu.</summary>
        IContextMenu CreateContextMenu();

        /// <summary>Jumps to a destination through the configured jump resolvers.</summary>
        void Jump(Uri destinationUri, object tag);

        /// <summary>Shows the wait cursor until the result is disposed.</summary>
        IDisposable DisplayWaitCursor();

        /// <summary>Closes the application.</summary>
        void CloseApplication();
    }
}
