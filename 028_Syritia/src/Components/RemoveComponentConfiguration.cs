namespace Syritia.Components
{
    using System.Xml.Serialization;

    /// <summary>
    /// A configuration entry that removes a component.
    /// </summary>
    [XmlRoot("RemovedComponent")]
    public class RemoveComponentConfiguration : ComponentConfigurationListItem
    {
        /// <summary>
        /// Gets or sets the name of the component.
        /// </summary>
        /// <value>The name of the component.</value>
        [XmlAttribute]
        [ConfigurationKey]
        public string ClassName { get; set; }
    }
}
