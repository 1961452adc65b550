/*
 * Describes one toolbar button for XML serialization. The command name is the element's text
 * content rather than an attribute, and MergeOrder is an attribute that is omitted when it is 0.
 */
using System.ComponentModel;
using System.Xml.Serialization;
namespace Syritia.UIFramework.Implementation{
    [XmlRoot("Button")]
    public class ToolbarButtonConfiguration
    {
        public ToolbarButtonConfiguration()
        {
        }

        private int mergeOrder = default(int);
        private string commandName = string.Empty;

        [XmlText()]
        [Description("The system name (locale independent) of the command.")]
        [DefaultValue("")]
        public string CommandName
        {
            get { return commandName; }
            set { commandName = value; }
        }

        [XmlAttribute()]
        [Description("The merge order value for the toolbar button.")]
        [DefaultValue(0)]
        public int MergeOrder
        {
            get { return mergeOrder; }
            set { mergeOrder = value; }
        }
    }
}
