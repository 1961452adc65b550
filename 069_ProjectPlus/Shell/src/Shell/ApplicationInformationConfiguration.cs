namespace Syritia.Shell
{
    using System.Xml.Serialization;
    using Syritia.Components;

    /// <summary>
    /// The information about the product and its maker that the splash screen shows (section
    /// "Syritia.Shell.ApplicationInformation").
    /// </summary>
    [XmlRoot("ApplicationInformation")]
    public class ApplicationInformationConfiguration : SyritiaComponentConfiguration
    {
        [XmlElement("Product")]
        public ProductInformation ProductInformation { get; set; }

        [XmlElement("Company")]
        public CompanyInformation CompanyInformation { get; set; }

        [XmlAttribute]
        public string Copyright { get; set; }
    }

    /// <summary>
    /// The product: its name, category, release status and version as the user sees them.
    /// </summary>
    public class ProductInformation
    {
        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public string Category { get; set; }

        [XmlAttribute]
        public string Status { get; set; }

        [XmlAttribute]
        public string Version { get; set; }
    }

    /// <summary>
    /// The maker of the product and its address.
    /// </summary>
    public class CompanyInformation
    {
        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public string ZIPCode2 { get; set; }

        [XmlAttribute]
        public string City { get; set; }
    }
}
