/*
 * XML-serialized configuration entry, rooted at a Provider element, that maps a space-separated
 * list of document types to the component that handles them. Both fields start as empty strings,
 * so a fresh instance can be split and printed.
 */
using Syritia.Components;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Syritia.Documents
{
    [XmlRoot("Provider")]
    public class DocumentProviderConfiguration : SyritiaComponentConfigurationListItem
    {
        private string documentTypes = "";
        private string componentName = "";
        [XmlAttribute]
        [Description("Space separated list of document types that the provider can handle e.g. 'text/html .cs .st'.")]
        [SyritiaConfigurationKey]
        public string DocumentTypes
        {
            get { return documentTypes; }
            set { documentTypes = value; }
        }
        private static readonly char[] spaceDelim = new char[] { ' ' };
        [XmlAttribute]
        [Description("Component that implements the document provider (IDocumentProvider).")]
        [SyritiaConfigurationKey]
        public string ComponentName
        {
            get { return componentName; }
            set { componentName = value; }
        }
        public string[] GetDocumentTypeArray()
        {
            // Splitting on single spaces keeps empty entries, so "text/html  .cs" yields three
            // items with an empty middle one, and an empty string yields one empty item.
            return documentTypes.Split(spaceDelim);
        }
        public override string ToString()
        {
            if (string.IsNullOrEmpty(ComponentName))
                return base.ToString();
            return ComponentName;
        }
    }
}
