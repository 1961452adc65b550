namespace Syritia.Components
{
    using System.Diagnostics.CodeAnalysis;
    using System.Xml.Serialization;

    /// <summary>
    /// A configuration section containing limits.
    /// </summary>
    [XmlRoot("Limits")]
    public class LimitsConfiguration : SyritiaComponentConfigurationListItem
    {
        /// <summary>
        /// Storage for the `Limits` property.
        /// </summary>
        private Limit[] limits = new Limit[0];

        /// <summary>
        /// Storage for the `Signature` property.
        /// </summary>
        private string signature = string.Empty;

        /// <summary>
        /// Gets or sets the limits belonging to this configuration.
        /// </summary>
        /// <value>An array of `Limit` objects.</value>
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays")]
        [XmlElement("Limit")]
        public Limit[] Limits
        {
            get
            {
                // Starts as an empty array, so enumerating works without a null check unless a
                // caller assigns null.
                return this.limits;
            }

            set
            {
                this.limits = value;
            }
        }

        /// <summary>
        /// Gets or sets the signature for the limit section.
        /// </summary>
        /// <value>The signature stored in the limit section.</value>
        [XmlAttribute]
        public string Signature
        {
            get
            {
                // Empty, not null, when the Signature attribute is absent.
                return this.signature;
            }

            set
            {
                this.signature = value;
            }
        }
    }
}
