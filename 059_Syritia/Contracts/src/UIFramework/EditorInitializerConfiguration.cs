namespace Syritia.UIFramework
{
    using System.ComponentModel;
    using System.Xml.Serialization;
    using Syritia.Components;

    /// <summary>
    /// A component that initializes the editors of a document type (section "Syritia.UIFramework.EditorInitializers"); lower priorities run first.
    /// </summary>
    [XmlRoot("EditorInitializer")]
    public class EditorInitializerConfiguration : SyritiaComponentConfigurationListItem
    {
        [XmlAttribute]
        [SyritiaConfigurationKey]
        public string DocumentType { get; set; } = "";

        [XmlAttribute]
        [SyritiaConfigurationKey]
        public string ComponentName { get; set; } = "";

        [XmlAttribute]
        public int Priority { get; set; }
    }
}
