namespace Syritia.UIFramework
{
    using System.ComponentModel;
    using System.Xml.Serialization;
    using Syritia.Components;

    /// <summary>
    /// A context menu definition (section "Syritia.UIFramework.ContextMenus"); definitions of the same system
    /// name are merged.
    /// </summary>
    [XmlRoot("ContextMenuDefinition")]
    public class ContextMenuConfiguration : SyritiaComponentConfigurationListItem
    {
        private readonly ContextMenuItemCollectionConfiguration menuItems = new ContextMenuItemCollectionConfiguration();

        [XmlAttribute]
        [DefaultValue("")]
        public string SystemName { get; set; } = "";

        [XmlElement("ContextMenuItem")]
        public ContextMenuItemCollectionConfiguration MenuItems
        {
            get { return this.menuItems; }
        }
    }
}
