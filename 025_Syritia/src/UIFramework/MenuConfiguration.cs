/*
 * Describes one menu as a list entry whose items are XML MenuItem elements. The collection is
 * created with the object and has no setter, so callers fill it in place.
 */
using System.ComponentModel;
using System.Xml.Serialization;
using Syritia.UIFramework.Implementation;
using Syritia.Components;

namespace Syritia.UIFramework
{
	/// <summary>
	/// Configuration for a complete menu.
	/// </summary>
    [XmlRoot("MenuDefinition")]
	public class MenuConfiguration : SyritiaComponentConfigurationListItem
	{
		///<summary>Returns the menu items.</summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[XmlElement("MenuItem")]
		public SyritiaMenuItemCollection MenuItems
		{
			get{return menuItems;}
		}

        private SyritiaMenuItemCollection menuItems = new SyritiaMenuItemCollection();
	}
}
