using System;
using System.ComponentModel.Design;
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
    public interface IEditorFrame2 : IFrameworkWindow2, IServiceContainer
    {
        /**
         * STAP 4
         */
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
        bool Close();
        //--------------------------------------------------------------------------------
        bool CloseWithoutCheck();
        //--------------------------------------------------------------------------------
        /// <summary>
        /// Collection of status bar panels.
        /// </summary>
        ISyritiaStatusBarPanelCollection2 StatusBarPanels { get; }
        //--------------------------------------------------------------------------------
        /// <summary>
        /// Document which is edited by the editor.
        /// </summary>
        IDocument2 Document { get; set; }
        //--------------------------------------------------------------------------------
        /// <summary>
        /// Caption of the window.
        /// </summary>
        string Caption { get; set; }
        //--------------------------------------------------------------------------------
        /// <summary>
        /// Icon associated with the window.
        /// </summary>
        string IconName { get; set; }
        //--------------------------------------------------------------------------------
        /// <summary>
        /// Gets or sets whether this <see cref="Syritia.UIFramework.IEditorFrame" /> is visible.
        /// </summary>
        bool Visible { get; set; }

        /// <summary>
        /// Sets another frame as the container hosting this one.
        /// </summary>
        void SetEditorContainer(IEditorFrame2 container);
        //--------------------------------------------------------------------------------
        event System.ComponentModel.CancelEventHandler Closing;
        //--------------------------------------------------------------------------------
        event EventHandler Closed;
        //--------------------------------------------------------------------------------
    }
}
