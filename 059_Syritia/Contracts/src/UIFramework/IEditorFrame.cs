namespace Syritia.UIFramework
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using Syritia.Documents;

    /// <summary>
    /// The frame of an editor in the editor area: its document, caption and image, and its own status bar panels.
    /// </summary>
    public interface IEditorFrame : IFrameworkWindow, IServiceContainer
    {
        /// <summary>Gets the document type that the editor edits.</summary>
        string DocumentType { get; }

        /// <summary>Gets the document of the editor.</summary>
        IDocument2 Document { get; }

        /// <summary>Gets or sets the caption.</summary>
        string Caption { get; set; }

        /// <summary>Gets or sets the URI of the image of the editor.</summary>
        string ImageUri { get; set; }

        /// <summary>Gets the status bar panels that are shown while the editor is current.</summary>
        ICollection<StatusBarPanelDescription> StatusBarPanels { get; }

        /// <summary>Closes the editor after asking to save its changes; false when it stays open.</summary>
        bool Close();

        /// <summary>Closes the editor without asking.</summary>
        bool CloseWithoutCheck();

        /// <summary>Raised before the editor closes; a handler may cancel.</summary>
        event CancelEventHandler Closing;

        /// <summary>Raised when the editor was closed.</summary>
        event EventHandler Closed;
    }
}
