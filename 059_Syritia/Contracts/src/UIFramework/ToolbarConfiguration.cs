namespace Syritia.UIFramework
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Xml.Serialization;
    using Syritia.Components;

    /// <summary>
    /// A toolbar (section "Syritia.UIFramework.Toolbar"); toolbars of the same system name are merged.
    /// </summary>
    [XmlRoot("Toolbar")]
    public class ToolbarConfiguration : SyritiaComponentConfigurationListItem
    {
        [XmlAttribute]
        [DefaultValue("")]
        public string SystemName { get; set; } = "";

        [XmlAttribute]
        [DefaultValue("")]
        public string DisplayName { get; set; } = "";

        /// <summary>Gets or sets the edge length of the button images in pixels.</summary>
        [XmlAttribute]
        [DefaultValue(16)]
        public int ImageSize { get; set; } = 16;

        [XmlElement("Button")]
        public List<ToolbarButtonConfiguration> Buttons { get; set; } = new List<ToolbarButtonConfiguration>();

        public override string ToString()
        {
            return string.IsNullOrEmpty(this.SystemName) ? base.ToString() : this.SystemName;
        }
    }
}
