using System;
using System.ComponentModel.Design;
using System.Drawing;
using Syritia.Documents;

namespace Syritia.UIFramework
{
    //--------------------------------------------------------------------------------
    /// <summary>
    /// Represents an editor frame in the Macro Developer environment.
    /// </summary>
    /// <remarks>
    /// See <see cref="Syritia.UIFramework.IFrameworkWindow"/> for additional details.
    /// </remarks>
    /// <threadsafety>
    /// All members of this type are thread safe.
    /// </threadsafety>
    [Obsolete("Use IEditorFrame2 instead", true)]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public interface IEditorFrame : IFrameworkWindow, IServiceContainer
    {
        /// <summary>
        /// STAP 4
        /// Describes when editor is inited
        /// </summary>
        void EndInit();
        //--------------------------------------------------------------------------------
        /// <summary>
        /// Document type for which the editor was created.
        /// </summary>
        string DocumentType { get; }
        //--------------------------------------------------------------------------------
        /// <summary>
        /// Restores an editor window if it was minimized and activates it.
        /// </summary>
        void Activate();
        //--------------------------------------------------------------------------------
        /// <summary>
        /// Closes the editor frame.
        /// </summary>
        void Close();
        //--------------------------------------------------------------------------------
        /// <summary>
        /// Collection of status bar panels.
        /// </summary>
        ISyritiaStatusBarPanelCollection StatusBarPanels { get; }
        //--------------------------------------------------------------------------------
        /// <summary>
        /// Document which is edited by the editor.
        /// </summary>
        IDocument Document { get; set; }
        //--------------------------------------------------------------------------------
        /// <summary>
        /// Caption of the window.
        /// </summary>
        string Caption { get; set; }
        //--------------------------------------------------------------------------------
        /// <summary>
        /// Icon associated with the window.
        /// </summary>
        Icon Icon { get; set; }
        //--------------------------------------------------------------------------------
        /// <summary>
        /// Gets or sets whether this <see cref="Syritia.UIFramework.IEditorFrame" /> is visible.
        /// </summary>
        bool Visible { get; set; }
        //--------------------------------------------------------------------------------
        event System.ComponentModel.CancelEventHandler Closing;
        //--------------------------------------------------------------------------------
        event EventHandler Closed;
        //--------------------------------------------------------------------------------
    }
}
