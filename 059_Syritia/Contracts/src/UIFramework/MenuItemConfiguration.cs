namespace Syritia.UIFramework
{
    using System.ComponentModel;
    using System.Xml.Serialization;

    /// <summary>
    /// An item of a menu definition: a command, a sub menu ("DisplayName" without a command) or a separator
    /// ("-"). A merge order of 0 means none.
    /// </summary>
    [XmlRoot("MenuItem")]
    public class MenuItemConfiguration
    {
        private readonly MenuItemConfigurationCollection menuItems = new MenuItemConfigurationCollection();

        [XmlAttribute]
        [DefaultValue("")]
        public string SystemName { get; set; } = "";

        [XmlAttribute]
        [DefaultValue("")]
        public string DisplayName { get; set; } = "";

        [XmlAttribute]
        [DefaultValue("")]
        public string CommandName { get; set; } = "";

        [XmlAttribute]
        [DefaultValue(0)]
        public int MergeOrder { get; set; }

        [XmlElement("MenuItem")]
        public MenuItemConfigurationCollection MenuItems
        {
            get { return this.menuItems; }
        }
    }
}
