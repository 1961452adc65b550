using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using Syritia.Components;

namespace Syritia.UIFramework {
	//--------------------------------------------------------------------------------
	/// <summary>
	/// Represents a context menu in the Macro Developer environment.
	/// </summary>
	/// <threadsafety>
	/// All members of this type are thread safe.
	/// </threadsafety>
	[Obsolete("Use ISyritiaContextMenu2 instead", true)]
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public interface ISyritiaContextMenu {
		//--------------------------------------------------------------------------------
		/// <summary>
		/// Created a new menu item with empty name and identifier.
		/// </summary>
		/// <returns>
		/// An <see cref="Syritia.UIFramework.ISyritiaContextMenuItem" /> instance representing the
		/// created menu item.
		/// </returns>
		ISyritiaContextMenuItem CreateMenuItem();
		/// <summary>
		/// Same as the untagged overload but attaches caller data to the item.
		/// </summary>
		ISyritiaContextMenuItem CreateMenuItem(object tag);
		//--------------------------------------------------------------------------------
		/// <summary>
		/// Creates a new menu item for the specified command.
		/// </summary>
		/// <param name="commandName">Command system name (locale independent).</param>
		/// <returns>
		/// An <see cref="Syritia.UIFramework.ISyritiaContextMenuItem" /> instance representing the
		/// created menu item.
		/// </returns>
		ISyritiaContextMenuItem CreateMenuItem(string commandName);
		/// <summary>
		/// Command-bound item with caller data attached.
		/// </summary>
		ISyritiaContextMenuItem CreateMenuItem(string commandName, object tag);
		//--------------------------------------------------------------------------------
		void Show( Control control, Point position );
		//--------------------------------------------------------------------------------
		string SystemName { get; }

		/// <summary>
		/// Display condition of the menu, as in the menu item settings.
		/// </summary>
		string Condition { get; }
		//--------------------------------------------------------------------------------
		ISyritiaContextMenuItemCollection Items { get; }
	}
}
