namespace Syritia.Components
{
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Xml;
    using System.Xml.Serialization;

    /// <summary>
    /// A limit belonging to a configuration.
    /// </summary>
    public class Limit
    {
        /// <summary>
        /// Storage for the name parameter.
        /// </summary>
        private string limitName = string.Empty;

        /// <summary>
        /// Storage for the limit value.
        /// </summary>
        private string limitValue = string.Empty;

        /// <summary>
        /// Storage for the comment.
        /// </summary>
        private string comment = string.Empty;

        /// <summary>
        /// Gets or sets the name of the limit.
        /// </summary>
        /// <value>The name of the limit.</value>
        [XmlAttribute("Name")]
        public string LimitName
        {
            get
            {
                // Read from and written to the XML attribute Name, not LimitName.
                return this.limitName;
            }

            set
            {
                this.limitName = value;
            }
        }

        /// <summary>
        /// Gets or sets the limit.
        /// </summary>
        /// <value>The value stated for this limit in the configuration.</value>
        [XmlAttribute("Value")]
        [DefaultValue("")]
        public string LimitValue
        {
            get
            {
                // Mapped to the Value attribute. With DefaultValue("") XmlSerializer omits the
                // attribute when the value is an empty string.
                return this.limitValue;
            }

            set
            {
                this.limitValue = value;
            }
        }

        /// <summary>
        /// Gets or sets the comment belonging to this limit.
        /// </summary>
        /// <value>The comment.</value>
        [DefaultValue("")]
        public string Comment
        {
            get
            {
                // This has no XmlAttribute, so it is a Comment child element, which is left out on
                // write when empty.
                return this.comment;
            }

            set
            {
                this.comment = value;
            }
        }
    }
}
