namespace Syritia.Components
{
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Xml;
    using System.Xml.Serialization;

    /// <summary>
    /// Contains information about a common resource file.
    /// </summary>
    [XmlRoot("Resource")]
    public class CommonResourceConfiguration : SyritiaComponentConfigurationListItem
    {
        /// <summary>
        /// All four fields start empty, so attributes missing from the file read as empty strings,
        /// not null.
        /// </summary>
        private string assemblyName = string.Empty;
        private string resourceName = string.Empty;
        private string systemName = string.Empty;
        private string fallbackSystemName = string.Empty;

        /// <summary>
        /// Gets or sets the name of the assembly.
        /// </summary>
        /// <value>The name of the assembly in which the resources are stored.</value>
        [XmlAttribute]
        [Description("The name of the assembly that contains common resources for localization of the XML configuration file.")]
        public string AssemblyName
        {
            get
            {
                return this.assemblyName;
            }

            set
            {
                this.assemblyName = value;
            }
        }

        /// <summary>
        /// Gets or sets the name of the resource.
        /// </summary>
        /// <value>The name of the resource inside the assembly.</value>
        [XmlAttribute]
        [Description("The name of the resource inside the assembly.")]
        public string ResourceName
        {
            get
            {
                return this.resourceName;
            }

            set
            {
                this.resourceName = value;
            }
        }

        /// <summary>
        /// Gets or sets the name of the system.
        /// </summary>
        /// <value>The name of the system in the resource.</value>
        [XmlAttribute]
        [Description("The system name of the resource.")]
        public string SystemName
        {
            get
            {
                return this.systemName;
            }

            set
            {
                this.systemName = value;
            }
        }

        /// <summary>
        /// Gets or sets the name of the fallback system.
        /// </summary>
        /// <value>The name of the fallback system.</value>
        [XmlAttribute]
        [Description("The system name of the fallback resource.")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string FallbackSystemName
        {
            // EditorBrowsable hides this from editors, but it is still read from and written to
            // the FallbackSystemName attribute.
            get
            {
                return this.fallbackSystemName;
            }

            set
            {
                this.fallbackSystemName = value;
            }
        }

        /// <summary>
        /// Gets a string that represents the configuration.
        /// </summary>
        /// <returns>A string representation of the common resource.</returns>
        public override string ToString()
        {
            // Shows the system name when one is set. Otherwise the base class supplies the type
            // name, so an entry without a system name still has a label in a grid.
            if (string.IsNullOrEmpty(this.SystemName))
            {
                return base.ToString();
            }

            return this.SystemName;
        }
    }
}
