namespace Syritia.UIFramework {
	//--------------------------------------------------------------------------------
	/// <summary>
	/// Represents a context menu in the Macro Developer environment.
	/// </summary>
	/// <threadsafety>
	/// All members of this type are thread safe.
	/// </threadsafety>
	public interface ISyritiaContextMenu2 {
		////--------------------------------------------------------------------------------
		///// <summary>
		///// Created a new menu item with empty name and identifier.
		///// </summary>
		///// <returns>
		///// An <see cref="Syritia.UIFramework.ISyritiaContextMenuItem" /> instance representing the
		///// created menu item.
		///// </returns>
		ISyritiaContextMenuItem CreateMenuItem();
		/// <summary>
		/// The tag is caller data, presumably stored on the created item's Tag.
		/// </summary>
		ISyritiaContextMenuItem CreateMenuItem(object tag);

		////--------------------------------------------------------------------------------
		///// <summary>
		///// Creates a new menu item for the specified command.
		///// </summary>
		///// <param name="commandName">Command system name (locale independent).</param>
		///// <returns>
		///// An <see cref="Syritia.UIFramework.ISyritiaContextMenuItem" /> instance representing the
		///// created menu item.
		///// </returns>
		ISyritiaContextMenuItem CreateMenuItem(string commandName);
		/// <summary>
		/// Combines a command item with caller data.
		/// </summary>
		ISyritiaContextMenuItem CreateMenuItem(string commandName, object tag);
		////--------------------------------------------------------------------------------
		void Show(object parent, double positionX, double positionY);
		////--------------------------------------------------------------------------------
		string SystemName { get; }

		/// <summary>
		/// The condition string chooses the context in which the menu is shown, matching the
		/// Condition setting of menu items.
		/// </summary>
		string Condition { get; }
		////--------------------------------------------------------------------------------
		ISyritiaContextMenuItemCollection Items { get; }
	}
}
