namespace Syritia.UIFramework
{
    using System.ComponentModel;
    using System.Xml.Serialization;
    using Syritia.Components;

    /// <summary>
    /// An editor (section "Syritia.UIFramework.Editors"): the factories of its view and model.
    /// </summary>
    [XmlRoot("Editor")]
    public class EditorConfiguration : SyritiaComponentConfigurationListItem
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
        [DefaultValue("")]
        public string ViewFactory { get; set; } = "";

        [XmlAttribute]
        [DefaultValue("")]
        public string ViewKey { get; set; } = "";

        [XmlAttribute]
        [DefaultValue("")]
        public string EditorFactory { get; set; } = "";

        /// <summary>Gets or sets whether the user may close the editor.</summary>
        [XmlAttribute]
        [DefaultValue(true)]
        public bool CanBeClosedManually { get; set; } = true;
    }
}
