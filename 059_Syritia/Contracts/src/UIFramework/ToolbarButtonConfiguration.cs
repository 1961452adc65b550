namespace Syritia.UIFramework
{
    using System.ComponentModel;
    using System.Xml.Serialization;

    /// <summary>
    /// A button of a toolbar: the command ("-" for a separator) and the kind of button ("ToggleButton",
    /// "SplitButton", "MenuButton" or none for a plain one). A merge order of 0 means none.
    /// </summary>
    [XmlRoot("Button")]
    public class ToolbarButtonConfiguration
    {
        [XmlText]
        public string CommandName { get; set; } = "";

        [XmlAttribute]
        [DefaultValue("")]
        public string SystemName { get; set; } = "";

        [XmlAttribute]
        [DefaultValue("")]
        public string ButtonType { get; set; } = "";

        [XmlAttribute]
        [DefaultValue(0)]
        public int MergeOrder { get; set; }
    }
}
