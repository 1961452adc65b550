namespace Syritia.UIFramework
{
    using System.ComponentModel;
    using System.Xml.Serialization;
    using Syritia.Components;

    /// <summary>
    /// A status bar panel (section "Syritia.UIFramework.StatusBarPanels"): the model factory component and key that make it, and its place.
    /// </summary>
    [XmlRoot("StatusBarPanel")]
    public class StatusBarPanelConfiguration : SyritiaComponentConfigurationListItem
    {
        [XmlAttribute]
        [SyritiaConfigurationKey]
        public string SystemName { get; set; } = "";

        [XmlAttribute]
        [DefaultValue("")]
        public string ModelFactory { get; set; } = "";

        [XmlAttribute]
        [DefaultValue("")]
        public string ModelKey { get; set; } = "";

        [XmlAttribute]
        public int MergeOrder { get; set; }

        [XmlAttribute]
        [DefaultValue("Left")]
        public string Dock { get; set; } = "";

        [XmlAttribute]
        public bool InsertSeparator { get; set; }
    }
}
