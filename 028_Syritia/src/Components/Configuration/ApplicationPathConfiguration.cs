namespace Syritia.Components.Configuration
{
    using System.Xml.Serialization;

    /// <summary>
    /// A path of the program: its identifier and its value, which may hold aliases such as %Temp%.
    /// </summary>
    [XmlRoot("Path")]
    public class ApplicationPathConfiguration : SyritiaComponentConfigurationListItem
    {
        /// <summary>Gets or sets the identifier of the path.</summary>
        [XmlAttribute]
        [SyritiaConfigurationKey]
        public string Identifier { get; set; }

        /// <summary>Gets or sets the path.</summary>
        [XmlAttribute]
        public string Value { get; set; }

        /// <summary>Gets the identifier.</summary>
        public override string ToString()
        {
            return this.Identifier;
        }
    }
}
