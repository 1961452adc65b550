/*
 * XML-serialized configuration entry, rooted at a DeviceProfileValueProvider element, that pairs a
 * list of attribute names, marked as the configuration key, with the name of the component that
 * supplies them; both are written as XML attributes.
 */
using Syritia.Components;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Syritia.Devices
{
    [XmlRoot("DeviceProfileValueProvider")]
    public class DeviceProfileValueProviderConfiguration : SyritiaComponentConfigurationListItem
    {
        [XmlAttribute]
        [Description("Attributes that are provided by the component.")]
        [SyritiaConfigurationKey]
        public string AttributeNames
        {
            get;
            set;
        }

        [XmlAttribute]
        [Description("Name of the component that implements the device profile value provider.")]
        public string ComponentName
        {
            get;
            set;
        }
    }
}
