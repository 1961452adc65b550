using System;
using System.ComponentModel.Design;
using System.ComponentModel;
using Syritia.UIFramework;

namespace Syritia.Internal.UIFramework
{
	/// <summary>
	/// represents an editor frame allowing you to open associated views for
	/// defferent context objects
	/// </summary>
	/// <remarks>
	/// Implementes IServiceProvider, languages like C# do not allow: "new IEditorFrame()" because
	/// the framework window lets you add various services. Use AddService and RemoveService to
	/// work with aditional services
	/// </remarks>
	public interface IEditorFrame2 : IFrameworkWindow2, IServiceContainer
	{
		/// <summary>
		/// call this method after you have initalized all the editor. Loads and applied
		/// a state either from a state.conf file or stored in the autoLoadState 
		/// </summary>
		/// <remarks>
		/// Even though you call this method you have to set the WindowState and FormBorderStyle to Sizable. To
		/// avoid overwriting it with other properties, store them manually in the state.conf.
		/// </remarks>
		void EndInit();

		/// <summary>
		/// specifies the document typ of the editor
		/// </summary>
		string DocumentType { get; }
		/// <summary>
		/// activates this editorframe
		/// </summary>
		void Activate();
		/// <summary>
		/// closes the editor view and invokes the closing methods
		/// </summary>
		void Close();
		/// <summary>
		/// allows getting the statusbarpanels of the editorframe,
        /// for example in an investigator to make the necessary changes
		/// </summary>
		ISyritiaStatusBarPanelCollection2 StatusBarPanels { get; }
		/// <summary>
		/// Gets or sets the IDocument associated with this IEditorFrame. For best
        /// convenience use PropDocument in your IDocumentControl
		/// </summary>
		IDocument Document { get; set; }
		/// <summary>
		/// sets or returns the caption of the editorframe
		/// </summary>
		string Caption { get; set; }
		/// <summary>
		/// specifies the icon to be used for the title of the editorframe.
		/// If a relative path is specified for your icon file, a path based on the current
		/// root directory will be used. This can be accessed at
		/// Config.GetDataDirectory(&quot;Icons&quot;) + iconFilename;
		/// </summary>
		string Icon { get; set; }
		/// <summary>
		/// shows or hides the editorframe
		/// </summary>
		bool Visible { get; set; }
		/// <summary>
		/// event before the editorframe gets closed
		/// </summary>
		event CancelEventHandler Closing;
		/// <summary>
		/// event after a editorframe is closed. you are responsible
		/// for decoupling
		/// </summary>
		event EventHandler Closed;
	}
}
