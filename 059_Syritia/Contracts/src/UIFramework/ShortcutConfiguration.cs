namespace Syritia.UIFramework
{
    using System.ComponentModel;
    using System.Xml.Serialization;
    using Syritia.Components;

    /// <summary>
    /// A shortcut that replaces the default one of a command (section "Syritia.UIFramework.Shortcuts").
    /// </summary>
    [XmlRoot("Shortcut")]
    public class ShortcutConfiguration : SyritiaComponentConfigurationListItem
    {
        [XmlAttribute]
        [SyritiaConfigurationKey]
        public string CommandName { get; set; } = "";

        [XmlAttribute]
        [DefaultValue("")]
        public string Shortcut { get; set; } = "";
    }
}
