/*
 * XML-serialized configuration entry, rooted at a Searcher element, that maps a space-separated
 * list of document types to a searcher component. Unlike the URI resolver entry, both fields are
 * configuration keys, and both start as empty strings.
 */
using Syritia.Components;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Syritia.Search
{
    [XmlRoot("Searcher")]
    public class SearchFactoryConfiguration : SyritiaComponentConfigurationListItem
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
        [Description("Component that implements the search handler (ISearchFactory).")]
        [SyritiaConfigurationKey]
        public string ComponentName
        {
            get { return componentName; }
            set { componentName = value; }
        }
        public string[] GetDocumentTypeArray()
        {
            // Splitting on single spaces keeps empty entries, so a double space or a trailing
            // space yields an empty type in the array, and an empty string yields one empty item.
            return documentTypes.Split(spaceDelim);
        }
        public override string ToString()
        {
            // A null or empty ComponentName falls back to the base text, so a list display never
            // shows a blank entry.
            if (string.IsNullOrEmpty(ComponentName))
                return base.ToString();
            return ComponentName;
        }
    }
}
