namespace Syritia.Documents
{
    using System.ComponentModel;
    using System.Xml.Serialization;
    using Syritia.Components;

    /// <summary>
    /// How documents are saved (section "Syritia.Documents.DocumentSaveSettings"): "DocumentCentered" asks
    /// about every changed editor when it closes; another mode saves them without asking.
    /// </summary>
    [XmlRoot("DocumentSaveSettings")]
    public class DocumentSaveConfiguration : SyritiaComponentConfiguration
    {
        [XmlAttribute]
        [DefaultValue("DocumentCentered")]
        public string Mode { get; set; } = "DocumentCentered";
    }
}
