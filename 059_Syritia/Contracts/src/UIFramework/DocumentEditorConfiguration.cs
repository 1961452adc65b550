namespace Syritia.UIFramework
{
    using System;
    using System.ComponentModel;
    using System.Xml.Serialization;
    using Syritia.Components;

    /// <summary>
    /// The editor of document types (section "Syritia.UIFramework.DocumentEditors").
    /// </summary>
    [XmlRoot("DocumentEditor")]
    public class DocumentEditorConfiguration : SyritiaComponentConfigurationListItem
    {
        [XmlAttribute]
        [SyritiaConfigurationKey]
        public string EditorSystemName { get; set; } = "";

        [XmlAttribute]
        [DefaultValue("")]
        public string DocumentTypes { get; set; } = "";

        /// <summary>Gets the document types (separated by ',' or ';' or blanks) in upper case.</summary>
        public string[] GetDocumentTypeArray()
        {
            return (this.DocumentTypes ?? "").ToUpperInvariant().Split(new[] { ',', ';', ' ' }, StringSplitOptions.RemoveEmptyEntries);
        }
    }
}
