using System;
using Syritia.Components;

namespace Syritia.UIFramework {
	//--------------------------------------------------------------------------------
	/// <summary>
	/// Represents a menu item of a context menu in the Macro Developer
	/// environment.
	/// </summary>
	/// <threadsafety>
	/// All members of this type are thread safe.
	/// </threadsafety>
	public interface ISyritiaContextMenuItem {
		//--------------------------------------------------------------------------------
		/// <summary>
		/// Command system name (locale independent) which is executed when the menu
		/// item is clicked.
		/// </summary>
		/// <remarks>
		/// If the value is an empty string, the menu item has no associated command.
		/// </remarks>
		string CommandName { get; }
		//--------------------------------------------------------------------------------
		/// <summary>
		/// Display name of the menu item.
		/// </summary>
		string DisplayName { get; set; }
		//--------------------------------------------------------------------------------
		/// <summary>
		/// Icon name of the menu item. The icon file name without extension. The icon is
		/// located in application resource "Icon"
		/// </summary>
		string IconName { get; set; }
		//--------------------------------------------------------------------------------
		/// <summary>
		/// Status of the menu item.
		/// </summary>
		CommandStates Status { get; set; }

		/// <summary>
		/// Nested items that form a submenu.
		/// </summary>
		ISyritiaContextMenuItemCollection SubItems { get; }

		/// <summary>
		/// Free caller data; it is not interpreted by this interface.
		/// </summary>
		object Tag { get; set; }
		//--------------------------------------------------------------------------------
		/// <summary>
		/// Occurs when the menu item is clicked.
		/// </summary>
		event EventHandler Click;
	}
}
