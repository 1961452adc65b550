namespace Syritia.Components
{
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Xml.Serialization;

    /// <summary>
    /// A value indicating whether a part should be included or excluded.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [XmlRoot("MefPart")]
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Mef")]
    public class MefPartConfiguration : SyritiaComponentConfiguration
    {
        /// <summary>
        /// This field has no initializer, so Name is null when the MefPart element has no Name
        /// attribute. It is read from the attribute, not from a child element.
        /// </summary>
        private string name;

        /// <summary>
        /// Gets or sets the name of the part to load or to exclude.
        /// </summary>
        /// <value>The name of the part.</value>
        [Description("The name of the part to load or to exclude")]
        [XmlAttribute]
        public string Name
        {
            get
            {
                return this.name;
            }

            set
            {
                this.name = value;
            }
        }
    }
}
