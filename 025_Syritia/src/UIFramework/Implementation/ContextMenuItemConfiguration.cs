/*
 * Describes one context menu item for XML serialization. Command, display name, included menu and
 * condition are string attributes that default to empty, and MergeOrder is an attribute that
 * defaults to 0. Child items nest as repeated ContextMenuItem elements, which builds a tree of
 * menu entries.
 */
using System.ComponentModel;
using System.Xml.Serialization;
namespace Syritia.UIFramework.Implementation
{
    [System.Serializable]
    [XmlRoot("ContextMenuItem")]
    public class ContextMenuItemConfiguration
    {
        public ContextMenuItemConfiguration()
        {
        }

        private int mergeOrder = default(int);
        private string commandName = "";
        private string displayName = "";
        private string includeContextMenu = "";
        private string condition = "";

        /// <summary>
        /// Created with each instance and exposed without a setter, so nested items are added to
        /// this list rather than replacing it.
        /// </summary>
        private ContextMenuItemCollectionConfiguration menuItems = new ContextMenuItemCollectionConfiguration();

        /// <summary>
        /// XmlSerializer omits attributes whose value equals their DefaultValue, so empty strings
        /// are not written.
        /// </summary>
        [XmlAttribute()]
        [Description("The system name (locale independent) of the command.")]
        [DefaultValue("")]
        public string CommandName
        {
            get { return commandName; }
            set { commandName = value; }
        }

        [XmlAttribute()]
        [Description("The display name for menu items where no command is associated.")]
        [DefaultValue("")]
        public string DisplayName
        {
            get { return displayName; }
            set { displayName = value; }
        }

        [XmlAttribute()]
        [Description("The system name of the context menu which will be included instead of this menu item.")]
        [DefaultValue("")]
        public string IncludeContextMenu
        {
            get { return includeContextMenu; }
            set { includeContextMenu = value; }
        }

        [XmlAttribute()]
        [Description("The condition which specifies the context the menu item is displayed in.")]
        [DefaultValue("")]
        public string Condition
        {
            get { return condition; }
            set { condition = value; }
        }

        /// <summary>
        /// Applying XmlElement to the collection writes each child directly inside this element,
        /// without a wrapping collection element.
        /// </summary>
        [XmlElement("ContextMenuItem"),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ContextMenuItemCollectionConfiguration MenuItems
        {
            get { return menuItems; }
        }

        [XmlAttribute()]
        [Description("The merge order value for the context menu item.")]
        [DefaultValue(0)]
        public int MergeOrder
        {
            get { return mergeOrder; }
            set { mergeOrder = value; }
        }
    }
}
