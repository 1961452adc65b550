/*
 * XML-serialized configuration entry, rooted at a UriProtocolResolver element, that maps a URI
 * scheme to the component resolving it; only Protocol is the configuration key.
 */
using Syritia.Components;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Syritia.Documents
{
    [XmlRoot("UriProtocolResolver")]
    public class UriProtocolResolverConfiguration : SyritiaComponentConfigurationListItem
    {
        public UriProtocolResolverConfiguration()
        {
            // Empty defaults mean an attribute absent from the XML stays empty instead of null.
            Protocol = string.Empty;
            ComponentName = string.Empty;
        }

        [XmlAttribute]
        [Description("The protocol (scheme) that can be resolved by the component.")]
        [SyritiaConfigurationKey]
        public string Protocol
        {
            get;
            set;
        }

        [XmlAttribute]
        [Description("Name of the component that implements the URI resolver.")]
        public string ComponentName
        {
            get;
            set;
        }
    }
}
