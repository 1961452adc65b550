namespace Syritia.UIFramework
{
    using System.ComponentModel;
    using System.Xml.Serialization;
    using Syritia.Components;

    /// <summary>
    /// A toolbar that a workspace shows, in merge order (section "Syritia.UIFramework.ToolbarAvailability").
    /// </summary>
    [XmlRoot("ToolbarAvailability")]
    public class ToolbarAvailabilityConfiguration : SyritiaComponentConfigurationListItem
    {
        [XmlAttribute]
        [SyritiaConfigurationKey]
        public string WorkspaceSystemName { get; set; } = "";

        [XmlAttribute]
        [SyritiaConfigurationKey]
        public string SystemName { get; set; } = "";

        [XmlAttribute]
        public int MergeOrder { get; set; }
    }
}
