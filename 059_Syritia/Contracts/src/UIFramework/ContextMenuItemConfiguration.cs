namespace Syritia.UIFramework
{
    using System.ComponentModel;
    using System.Xml.Serialization;

    /// <summary>
    /// An item of a context menu definition: a command ("-" for a separator), a sub menu, or the items of
    /// another context menu definition (<see cref="IncludeContextMenu"/>). A merge order of 0 means none.
    /// </summary>
    [XmlRoot("ContextMenuItem")]
    public class ContextMenuItemConfiguration
    {
        private readonly ContextMenuItemCollectionConfiguration menuItems = new ContextMenuItemCollectionConfiguration();

        [XmlAttribute]
        [DefaultValue("")]
        public string CommandName { get; set; } = "";

        [XmlAttribute]
        [DefaultValue("")]
        public string DisplayName { get; set; } = "";

        [XmlAttribute]
        [DefaultValue("")]
        public string IncludeContextMenu { get; set; } = "";

        [XmlAttribute]
        [DefaultValue(0)]
        public int MergeOrder { get; set; }

        [XmlElement("ContextMenuItem")]
        public ContextMenuItemCollectionConfiguration MenuItems
        {
            get { return this.menuItems; }
        }
    }
}
