using System;
using System.Windows.Forms;

namespace Syritia.UIFramework {
	//--------------------------------------------------------------------------------
	/// <summary>
	/// Represents a panel in the status bar.
	/// </summary>
	/// <threadsafety>
	/// All members of this type are thread safe.
	/// </threadsafety>
	public interface ISyritiaStatusBarPanel2 {
		//--------------------------------------------------------------------------------
		/// <summary>
		/// The text of the panel.
		/// </summary>
		string Text { get; set; }
		//--------------------------------------------------------------------------------
		/// <summary>
		/// Name of the icon which should be used for this panel
		/// </summary>
		string IconName { get; set; }
		//--------------------------------------------------------------------------------
		/// <summary>
		/// The control of the panel.
		/// </summary>
		object Control { get; set; }
		//--------------------------------------------------------------------------------
		/// <summary>
		/// The name of the background color of the panel.
		/// </summary>
		string BackColorName { get; set; }

		/// <summary>
		/// Raised when the panel is clicked.
		/// </summary>
		event EventHandler<EventArgs> Click;
		//--------------------------------------------------------------------------------
	}
}
