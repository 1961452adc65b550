namespace Syritia.Fdt.Store
{
    using System.Xml.Serialization;
    using System.ComponentModel;

    using Syritia.Components;

    /// <summary>
    /// Configuration component, which configures the stream extensions for the FdtStore.
    /// The primary use is for configuration over config/ACF file
    /// </summary>
    [XmlRoot("StreamConf")]
    public class FdtStoreStreamConfiguration : SyritiaComponentConfiguration
    {
        /// <summary>Default constructor.</summary>
        public FdtStoreStreamConfiguration()
        {
        }

        /// <summary>Gets or sets whether saving the file format version to the beginning of the stream shall be enabled.</summary>
        [XmlAttribute("WriteVersionToStream")]
        [DefaultValue(false)]
        [Description("Write version info to stream.")]
        [Category("General")]
        public bool WriteVersionToStream
        {
            // Always returns false whatever the configuration says, and with no setter
            // XmlSerializer does not fill this property.
            get { return false; }
        }
    }
}
