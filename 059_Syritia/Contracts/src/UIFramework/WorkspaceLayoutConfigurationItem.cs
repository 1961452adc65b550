namespace Syritia.UIFramework
{
    using System.ComponentModel;
    using System.Xml.Serialization;

    /// <summary>
    /// The place of a control bar in a workspace: the side it docks to ("Left", "Top", "Right", "Bottom"),
    /// its level (bars of one side and level share a group) and merge order, and its width and height in
    /// pixels or as a share ("2*").
    /// </summary>
    [XmlRoot("LayoutItem")]
    public class WorkspaceLayoutConfigurationItem
    {
        [XmlAttribute]
        [DefaultValue("")]
        public string ControlBarSystemName { get; set; } = "";

        [XmlAttribute]
        [DefaultValue("Left")]
        public string Orientation { get; set; } = "Left";

        [XmlAttribute]
        [DefaultValue(0)]
        public int Level { get; set; }

        [XmlAttribute]
        [DefaultValue(0)]
        public int MergeOrder { get; set; }

        [XmlAttribute]
        public string Width { get; set; }

        [XmlAttribute]
        public string Height { get; set; }

        [XmlAttribute]
        [DefaultValue(true)]
        public bool IsVisible { get; set; } = true;

        [XmlAttribute]
        [DefaultValue(true)]
        public bool IsResizable { get; set; } = true;
    }
}
