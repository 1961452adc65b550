namespace Syritia.UIFramework
{
    using System.ComponentModel;
    using System.Xml.Serialization;
    using Syritia.Components;

    /// <summary>
    /// A control bar (section "Syritia.UIFramework.ControlBars"): its names, images and the factories of its view and model.
    /// </summary>
    [XmlRoot("ControlBar")]
    public class ControlBarConfiguration : SyritiaComponentConfigurationListItem
    {
        [XmlAttribute]
        [SyritiaConfigurationKey]
        public string SystemName { get; set; } = "";

        /// <summary>Gets or sets the caption, a key of the common resources; empty for the system name.</summary>
        [XmlAttribute]
        [DefaultValue("")]
        public string Caption { get; set; } = "";

        [XmlAttribute]
        [DefaultValue(true)]
        public bool IsHeaderVisible { get; set; } = true;

        [XmlAttribute]
        [DefaultValue("")]
        public string SmallImageUri { get; set; } = "";

        [XmlAttribute]
        [DefaultValue("")]
        public string LargeImageUri { get; set; } = "";

        [XmlAttribute]
        [DefaultValue("")]
        public string ModelFactory { get; set; } = "";

        [XmlAttribute]
        [DefaultValue("")]
        public string ModelKey { get; set; } = "";

        [XmlAttribute]
        [DefaultValue("")]
        public string ViewFactory { get; set; } = "";

        [XmlAttribute]
        [DefaultValue("")]
        public string ViewKey { get; set; } = "";

        [XmlAttribute]
        [DefaultValue("")]
        public string ControlBarFactory { get; set; } = "";
    }
}
