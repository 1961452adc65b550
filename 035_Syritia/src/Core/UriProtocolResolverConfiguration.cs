using System;
using System.Xml.Serialization;
using System.ComponentModel;

using Syritia.Components;

namespace Syritia.Core
{
    /// <summary>
    /// Serializable class that has specific attributes that tell the Syritia Configuration Service how to serialize
    /// the object into valid XML and how to create the user-interface at Design Time.
    /// </summary>
    [XmlRoot("UriProtocolResolver")]
    public class UriProtocolResolverConfiguration : SyritiaComponentConfigurationListItem
    {
        /// <summary>
        /// Constructor sets blank default values for each xml element.
        /// </summary>
        public UriProtocolResolverConfiguration()
        {
            // Empty rather than null so both XmlAttribute properties have a non-null value even
            // when a freshly built item has not been filled in; an XML attribute that is absent on
            // load leaves the value empty instead of null.
            this.Protocol = string.Empty;
            this.ComponentName = string.Empty;
        }

        /// <summary>
        /// XmlAttribute that stores the Protocol of the Attribute element in the Syritia XML file.  The 
        /// SyritiaConfigurationKeyAttribute attribute marks the property as the identifier for this Configuration object.
        /// </summary>
        [XmlAttribute]
        [Description("The protocol (scheme) that can be resolved by the component.")]
        [SyritiaConfigurationKey]
        public string Protocol
        {
            // Protocol is the configuration key, so each scheme should name one handler; an empty
            // value is still a key.
            get;
            set;
        }

        /// <summary>
        /// XmlAttribute that stores the ComponentName of the Attribute element in the Syritia XML file.
        /// </summary>
        [XmlAttribute]
        [Description("Name of the component that implements the URI resolver.")]
        [TypeConverter("Syritia.Components.Design.SyritiaComponentNameConverter, Syritia.Components.Design")]
        public string ComponentName
        {
            // Holds a component name, not a type name; the design-time converter offers the
            // choices.
            get;
            set;
        }
    }
}
