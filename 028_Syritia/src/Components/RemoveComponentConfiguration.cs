namespace Syritia.Components
{
    using System.Xml.Serialization;

    /// <summary>
    /// A configuration entry that removes a component.
    /// </summary>
    [XmlRoot("RemovedComponent")]
    public class RemoveComponentConfiguration : SyritiaComponentConfigurationListItem
    {
        /// <summary>
        /// Gets or sets the name of the component.
        /// </summary>
        /// <value>The name of the component.</value>
        [XmlAttribute]
        [SyritiaConfigurationKey]
        public string ClassName { get; set; }
    }
}
