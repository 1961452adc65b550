namespace Syritia.Components
{
    using System.Xml.Serialization;

    /// <summary>
    /// The language of the user interface that the program starts with.
    /// </summary>
    [XmlRoot("StartupUILanguage")]
    public class StartupUILanguageConfiguration : SyritiaComponentConfiguration
    {
        /// <summary>Gets or sets the culture name, for example "en-US".</summary>
        [XmlAttribute]
        public string LanguageName { get; set; }
    }
}
