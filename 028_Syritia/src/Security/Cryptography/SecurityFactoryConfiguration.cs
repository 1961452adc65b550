namespace Syritia.Security.Cryptography
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using Syritia.Components;
    using System.Xml;
    using System.Xml.Serialization;

    /// <summary>
    /// The configuration class for security.
    /// </summary>
    [XmlRoot("Factory")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class SecurityFactoryConfiguration : SyritiaComponentConfigurationListItem
    {
        /// <summary>
        /// Delimiter
        /// </summary>
        private static readonly char[] spaceDelimiter = new char[] { ' ' };

        /// <summary>
        /// Storage for the `FactoryName` property.
        /// </summary>
        private string factoryName;

        /// <summary>
        /// Storage for the `Algorithms` property.
        /// </summary>
        private string algorithms;

        /// <summary>
        /// Gets or sets the name of the component
        /// </summary>
        /// <value>A name like "Syritia.Security.Cryptography.HMACSha1Factory"</value>
        [Description("Component which implements the algorithm factory (ISecurityAlgorithmFactory).")]
        [XmlAttribute]
        [SyritiaConfigurationKey]
        public string FactoryName
        {
            get
            {
                // ToString also uses this, so an entry shows its factory name in lists when one is
                // set.
                return factoryName;
            }
            set
            {
                this.factoryName = value;
            }
        }
    
        /// <summary>
        /// Gets or sets the supported algorithms.
        /// </summary>
        /// <value>A space separated string with algorithm names</value>
        [Description("Space separated list of algorithm names that the factory can provide implementations for for example 'hmac-sha1-96'.")]
        [SyritiaConfigurationKey]
        [XmlAttribute]
        public string Algorithms
        {
            get
            {
                return this.algorithms;
            }
            set
            {
                this.algorithms = value;
            }
        }

        /// <summary>
        /// Gets the algorithms as an array.
        /// </summary>
        /// <returns>The algorithm names as an array instead of a space delimited string.</returns>
        public string[] GetAlgorithmsArray()
        {
            // Null or empty input yields null, not an empty array, so callers must check for null.
            if (String.IsNullOrEmpty(this.algorithms))
            {
                return null;
            }

            // Splits on single spaces and keeps empty entries. "a  b" with two spaces gives three
            // items: "a", "" and "b". A leading or trailing space adds an empty item as well.
            return this.algorithms.Split(SecurityFactoryConfiguration.spaceDelimiter);
        }

        /// <summary>
        /// Returns the formatted string representation of this configuration.
        /// </summary>
        /// <returns>A string representation of the object's values.</returns>
        public override string ToString()
        {
            if (string.IsNullOrEmpty(this.factoryName))
            {
                // Without a factory name, the base class supplies the type name.
                return base.ToString();
            }

            return this.factoryName;
        }
    }
}
