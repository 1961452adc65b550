namespace Syritia.Components
{
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Xml.Serialization;

    /// <summary>
    /// Describes a directory to load parts from and which parts to include or exclude.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Mef")]
    [XmlRoot("MefPartSource")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class MefPartSourceConfiguration : SyritiaComponentConfigurationListItem
    {
        /// <summary>
        /// The configured parts.
        /// </summary>
        private MefPartConfiguration[] parts;

        /// <summary>
        /// The configured source type. Allowed types are BlackList and WhiteList.
        /// </summary>
        private string sourceType = "BlackList";

        /// <summary>
        /// The configured directory path to load the parts from.
        /// </summary>
        private string directoryPath = ".";

        /// <summary>
        /// Gets or sets the type of the source configuration. Allowed values are BlackList and WhiteList.
        /// </summary>
        /// <value>The type of the source configuration.</value>
        [XmlAttribute]
        [Description("The type of the source configuration. Allowed values are BlackList and WhiteList.")]
        public string SourceType
        {
            get
            {
                return this.sourceType;
            }

            set
            {
                // Any string is stored unchanged. BlackList is only the value kept when the
                // attribute is missing from the file.
                this.sourceType = value;
            }
        }

        /// <summary>
        /// Gets or sets the directory path to load the parts from.
        /// </summary>
        /// <value>The directory path to load the parts from.</value>
        [XmlAttribute]
        [Description("The directory path to load the parts from")]
        public string DirectoryPath
        {
            get
            {
                return this.directoryPath;
            }

            set
            {
                // Keeps the relative path "." when the attribute is missing from the file.
                this.directoryPath = value;
            }
        }

        /// <summary>
        /// Gets or sets the parts.
        /// </summary>
        /// <value>The parts to include or to exclude.</value>
        [Description("The parts to include or to exclude.")]
        [XmlElement("MefPart")]
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays")]
        public MefPartConfiguration[] Parts
        {
            get
            {
                // Each MefPart child element, written without a wrapper element, is one entry. The
                // field has no initializer, so this is null until it is assigned.
                return this.parts;
            }

            set
            {
                this.parts = value;
            }
        }
    }
}
