using System.ComponentModel;
using System.Xml.Serialization;
using Syritia.Components;
using Syritia.Components.Design;
using Syritia.UIFramework.Implementation;


namespace Syritia.UIFramework
{
    /// <summary>
    /// Configuration class for context menus
    /// </summary>
    [XmlRoot("ContextMenuDefinition")]
    public class ContextMenuConfiguration : SyritiaComponentConfigurationListItem
    {
        #region Private fields

        private string                                systemName    = "";
        private ContextMenuItemCollectionConfiguration menuItems    = new ContextMenuItemCollectionConfiguration();

        #endregion Private fields

        #region Constructors

        /// <summary>
        /// Ctor
        /// </summary>
        public ContextMenuConfiguration()
        {
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// The system name of the command.
        /// </summary>
        [XmlAttribute()]
        [Description("The system name of the command.")]
        [DefaultValue("")]
        public string SystemName
        {
            get { return systemName; }
            set { systemName = value; }
        }

        /// <summary>
        /// A collection of menu items for the context menu.
        /// </summary>
        [XmlElement("ContextMenuItem")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public ContextMenuItemCollectionConfiguration MenuItems
        {
            // This property has no setter. The XmlElement attribute makes each ContextMenuItem
            // element fill this existing collection instead of replacing it.
            get { return menuItems; }
        }
        #endregion Properties

        #region Public Methods

        /// <summary>
        /// Gets the string representation of the menu
        /// </summary>
        /// <returns>sring representation</returns>
        public override string ToString()
        {
            // Falls back to the type name when no system name is set, so lists in the designer
            // still show something.
            if (string.IsNullOrEmpty(SystemName))
            {
                return base.ToString();
            }
            return (SystemName);
        }

        #endregion Public Methods
    }
}
