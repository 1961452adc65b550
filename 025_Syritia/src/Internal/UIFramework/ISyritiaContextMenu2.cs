using Syritia.UIFramework;

namespace Syritia.Internal.UIFramework
{
	/// <summary>
	/// contextmenu interface
	/// </summary>
	public interface ISyritiaContextMenu2
	{
		/// <summary>
		/// creates a new contextmenu item using "new"
		/// </summary>
		/// <returns></returns>
		ISyritiaContextMenuItem CreateMenuItem();

		/// <summary>
		/// creates a new context menu item with specified tag, using "new"
		/// </summary>
		/// <param name="tag"></param>
		/// <returns></returns>
		ISyritiaContextMenuItem CreateMenuItem(object tag);

		/// <summary>
		/// created a new contextmenu with tag=null, and no command. commands are
		/// not inherited from the template
		/// </summary>
		/// <param name="commandName"></param>
		/// <returns></returns>
		ISyritiaContextMenuItem CreateMenuItem(string commandName);

		/// <summary>
		/// creates a new contextmenu with command. commands are not
		/// inherited from the template though
		/// </summary>
		/// <param name="commandName"></param>
		/// <param name="tag"></param>
		/// <returns></returns>
		ISyritiaContextMenuItem CreateMenuItem(string commandName, object tag); 

		/// <summary>
		/// shows the contextmenu at x and y mouse position
		/// </summary>
		/// <param name="parent"></param>
		/// <param name="xPosition"></param>
		/// <param name="yPostion"></param>
		void Show(object parent, double xPosition, double yPostion);

		/// <summary>
		/// the identifier of the active contextmenu
		/// </summary>
		string SystemName { get; }

		/// <summary>
		/// custom string. uses: if a contextmenu is generated for more than 1 object, the condition can
		/// be e.g. the type of the object. only contextmenus that match the specified condition
		/// are shown then. as this is a custom string, you have to make your own icm.GetContextMenu)
		/// call then with the condition. in most cases comparation type/condition will be perfect
		/// </summary>
		string Condition { get; } 

		/// <summary>
		/// contextmenuitems
		/// </summary>
		ISyritiaContextMenuItemCollection Items { get; }
}
}
