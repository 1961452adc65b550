using System;
using System.Windows.Forms;

namespace Syritia.UIFramework {
	/// <summary>
	/// Lets a control report unsaved changes to the frame that hosts it.
	/// </summary>
	public interface IEditorControl {

		/// <summary>
		/// Gets a value indicating whether the content of the editor control has been modified.
		/// </summary>
		bool IsModified { get; }

		/// <summary>
		/// Occurs when the value of the <see cref="Syritia.UIFramework.IEditorControl.IsModified"/> property changes.
		/// </summary>
		event EventHandler IsModifiedChanged;

		/// <summary>
		/// Called from the editor frame to notfiy the editor control that the
		/// content has been persistented.
		/// </summary>
		void NotifyContentPersistent();
	}
}
