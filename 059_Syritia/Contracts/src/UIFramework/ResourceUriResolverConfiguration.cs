namespace Syritia.UIFramework
{
    using System.ComponentModel;
    using System.Xml.Serialization;
    using Syritia.Components;

    /// <summary>
    /// Maps an "adepack" resource URI to the URI it stands for (section "Syritia.UIFramework.ResourceUriResolver").
    /// </summary>
    [XmlRoot("ResourceUri")]
    public class ResourceUriResolverConfiguration : SyritiaComponentConfigurationListItem
    {
        [XmlAttribute]
        [SyritiaConfigurationKey]
        public string Key { get; set; } = "";

        [XmlAttribute]
        [DefaultValue("")]
        public string Uri { get; set; } = "";
    }
}
