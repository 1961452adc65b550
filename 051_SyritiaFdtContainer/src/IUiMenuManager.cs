/*
 * Menu items form a tree of IUIMenuItem keyed by UIMenuItemID. The manager builds a node's
 * standard function menu and is told about selection and online-state changes.
 */
using System.Collections.Generic;

namespace Syritia.Fdt.Container
{	
	public interface IUIMenuItem
	{
		ApplicationID AppId { get; set; }
		bool Enabled { get; set; }
		UIMenuItemID ID { get; set; }
		IList<IUIMenuItem> Children { get; set; }

		void Add(IUIMenuItem child);
	}

	public interface IUiMenuManager
	{		
		IDictionary<UIMenuItemID, IUIMenuItem> GetFdtStdFunctionMenu(IProjectNode currentProxy, bool chached);
		void OnSelectionChanged(IProjectNode currentProxy);
		void OnOnlineStateChanged(IDtmProxy dtmProxy, bool onlineState);
	}	
}
