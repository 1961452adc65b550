using System;

namespace Syritia.UIFramework {
	//--------------------------------------------------------------------------------
	/// <summary>
	/// Manages context menus of the Macro Developer environment.
	/// </summary>
	/// <threadsafety>
	/// All members of this type are thread safe.
	/// </threadsafety>
	[Obsolete("Use ISyritiaContextMenuManager2 instead",true)]
	[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
	public interface ISyritiaContextMenuManager {
		//--------------------------------------------------------------------------------
		/// <summary>
		/// Creates a new menu which is not representsed in the context menu configuration.
		/// If the menu is empty (no ISyritiaContextMenuItem were added), Show does nothing.
		/// </summary>
		/// <returns>
		/// Menu.
		/// </returns>
		ISyritiaContextMenu GetContextMenu();
		//--------------------------------------------------------------------------------
		/// <summary>
		/// Gets a menu which is represented by systemName in the context menu configuration.
		/// If systemName can't be found in the configuration, an new empty menu is created.
		/// If the menu is empty(no ISyritiaContextMenuItem were added), Show does nothing.
		/// </summary>
		/// <returns>
		/// Menu.
		/// </returns>
		ISyritiaContextMenu GetContextMenu( string systemName );

		/// <summary>
		/// Like GetContextMenu(string) but passes caller data along with the request.
		/// </summary>
		ISyritiaContextMenu GetContextMenu(string systemName, object tag);
		//--------------------------------------------------------------------------------
	}
}
