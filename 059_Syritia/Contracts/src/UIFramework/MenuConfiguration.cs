namespace Syritia.UIFramework
{
    using System.Xml.Serialization;
    using Syritia.Components;

    /// <summary>
    /// A menu definition (section "Syritia.UIFramework.Menu"); the definitions of all components are merged
    /// into the main menu.
    /// </summary>
    [XmlRoot("MenuDefinition")]
    public class MenuConfiguration : SyritiaComponentConfigurationListItem
    {
        private readonly MenuItemConfigurationCollection menuItems = new MenuItemConfigurationCollection();

        [XmlElement("MenuItem")]
        public MenuItemConfigurationCollection MenuItems
        {
            get { return this.menuItems; }
        }
    }
}
