using System;
using System.Drawing;
using System.Windows.Forms;

namespace Syritia.UIFramework {
	//--------------------------------------------------------------------------------
	/// <summary>
	/// Represents a panel in the status bar.
	/// </summary>
	/// <threadsafety>
	/// All members of this type are thread safe.
	/// </threadsafety>
	[Obsolete("Use ISyritiaStatusBarPanel2 instead", true)]
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public interface ISyritiaStatusBarPanel {
		//--------------------------------------------------------------------------------
		/// <summary>
		/// The text of the panel.
		/// </summary>
		string Text { get; set; }
		//--------------------------------------------------------------------------------
		/// <summary>
		/// The icon of the panel.
		/// </summary>
		Icon Icon { get; set; }
		//--------------------------------------------------------------------------------
		/// <summary>
		/// The control of the panel.
		/// </summary>
		Control Control { get; set; }
		//--------------------------------------------------------------------------------
		/// <summary>
		/// The background color of the panel.
		/// </summary>
		Color BackColor { get; set; }
		//--------------------------------------------------------------------------------
	}
}
