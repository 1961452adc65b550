namespace Syritia.Components
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Xml.Serialization;

    /// <summary>
    /// Describes the content and lifetime of the component as well as its dependencies.
    /// </summary>
    [XmlRoot("Component")]
    public class ComponentReferenceConfiguration : SyritiaComponentConfigurationListItem
    {
        private string type;
        /// <summary>
        /// Defaults to false, so a component without the LoadOnDemand attribute loads at startup.
        /// </summary>
        private bool loadOnDemand;
        private string[] services;

        /// <summary>
        /// Gets or sets the type of the component that includes the component name, version info and public token.
        /// </summary>
        /// <value>A string containing information about the component type.</value>
        [XmlAttribute]
        [SuppressMessage("Microsoft.Naming", "CA1721:PropertyNamesShouldNotMatchGetMethods")]
        [SyritiaConfigurationKey]
        public string Type
        {
            get
            {
                return this.type;
            }

            set
            {
                this.type = value;
            }
        }

        /// <summary>
        /// Gets the name of the component without the strong naming info..
        /// </summary>
        /// <value>A string containing the component name only.</value>
        [XmlIgnore]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "SimpleUI")]
        [SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "SimpleFramework")]
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public string Name
        {
            get
            {
                // Type must be set before this is read. The name is everything before the first
                // comma: "Syritia.SimpleUI.SimpleFramework, Syritia.SimpleUI" gives
                // "Syritia.SimpleUI.SimpleFramework".
                int pos = type.IndexOf(",", StringComparison.Ordinal);
                if (pos == -1)
                {
                    // A bare type name with no assembly part makes this getter throw an invalid
                    // config file exception.
                    throw new SyritiaInvalidConfigFileException(string.Format(CultureInfo.InvariantCulture, "The component type '{0}' must be a fully qualified like this: 'Syritia.SimpleUI.SimpleFramework, Syritia.SimpleUI'", this.type));
                }

                return this.type.Substring(0, pos);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the component should be loaded on demand or on startup. The default is at system startup.
        /// </summary>
        /// <value><c>true</c> if the component should be loaded on demand;; otherwise, <c>false</c>.</value>
        [XmlAttribute]
        public bool LoadOnDemand
        {
            get
            {
                return this.loadOnDemand;
            }

            set
            {
                this.loadOnDemand = value;
            }
        }

        /// <summary>
        /// Gets or sets the services provided by the component.
        /// </summary>
        /// <value>An array containing the full type string of the services provided by the component.</value>
        [XmlElement("Service")]
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays")]
        public string[] Services
        {
            get
            {
                // Each Service child element is one entry. The value is null until it is assigned.
                return this.services;
            }

            set
            {
                this.services = value;
            }
        }
    }
}
