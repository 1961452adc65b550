using Syritia.UIFramework;

namespace Syritia.Internal.UIFramework
{
	/// <summary>
	/// you dont need this interface, simply use GetContextMenu("yoursystemname"), read commenst below
	/// </summary>
	public interface ISyritiaContextMenuManager2
	{
		/// <summary>
		/// returns the context menu directly below the mouse cursor; primarly for internal use
		/// </summary>
		/// <returns></returns>
		ISyritiaContextMenu2 GetContextMenu(); 

		/// <summary>
		/// returns a contextmenu based on its system name. get the contextmenu aswell over "commands.xml"
		/// and there the values of "system". 
		/// </summary>
		/// <param name="systemName"></param>
		/// <returns></returns>
		ISyritiaContextMenu2 GetContextMenu(string systemName);

		/// <summary>
		/// returns a contextmenu based on its system name, and selects a specific one 
		/// from the collection based on the condition; read ISyritiaContextMenu.Condition
		/// for more information
		/// </summary>
		/// <param name="systemName"></param>
		/// <param name="tag"></param>
		/// <returns></returns>
		ISyritiaContextMenu2 GetContextMenu(string systemName, object tag); 
	}
}
