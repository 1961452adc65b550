namespace Syritia.UIFramework {
	/// <summary>
	/// Replacement for the obsolete manager; it returns ISyritiaContextMenu2, whose Show takes plain
	/// coordinates rather than a Control.
	/// </summary>
	public interface ISyritiaContextMenuManager2 {
		//--------------------------------------------------------------------------------
		/// <summary>
		/// Creates a new menu which is not representsed in the context menu configuration.
		/// If the menu is empty (no ISyritiaContextMenuItem were added), Show does nothing.
		/// </summary>
		/// <returns>
		/// Menu.
		/// </returns>
		ISyritiaContextMenu2 GetContextMenu();
		//--------------------------------------------------------------------------------
		/// <summary>
		/// Gets a menu which is represented by systemName in the context menu configuration.
		/// If systemName can't be found in the configuration, an new empty menu is created.
		/// If the menu is empty(no ISyritiaContextMenuItem were added), Show does nothing.
		/// </summary>
		/// <returns>
		/// Menu.
		/// </returns>
		ISyritiaContextMenu2 GetContextMenu(string systemName);

		/// <summary>
		/// Like GetContextMenu(string) but passes caller data along with the request.
		/// </summary>
		ISyritiaContextMenu2 GetContextMenu(string systemName, object tag);
		//--------------------------------------------------------------------------------
	}
}
