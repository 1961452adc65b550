namespace Syritia.UIFramework
{
    using System.ComponentModel;
    using System.Xml.Serialization;
    using Syritia.Components;

    /// <summary>
    /// A value that the user chose in a toolbar control, such as the selected sub command of a split button (section "Syritia.ToolbarControlUserConfiguration").
    /// </summary>
    [XmlRoot("ToolbarControlUserValue")]
    public class ToolbarControlUserConfiguration : SyritiaComponentConfigurationListItem
    {
        [XmlAttribute]
        [SyritiaConfigurationKey]
        public string SystemName { get; set; } = "";

        [XmlAttribute]
        [SyritiaConfigurationKey]
        public string ValueName { get; set; } = "";

        [XmlAttribute]
        [DefaultValue("")]
        public string Value { get; set; } = "";
    }
}
