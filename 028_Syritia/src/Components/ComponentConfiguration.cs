namespace Syritia.Components
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Xml.Serialization;

    /// <summary>
    /// Instructs the configuration framework to ignore the specified property when comparing configuration objects.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class SyritiaConfigurationKeyAttribute : Attribute
    {
    }

    /// <summary>
    /// Defines which configuration parameters that may be set in the XML config file.
    /// </summary>
    public abstract class SyritiaComponentConfiguration
    {
        /// <summary>
        /// A configuration counts as valid until a derived class clears this through the protected
        /// setter. The base Validate never changes it.
        /// </summary>
        private bool isValid = true;
        /// <summary>
        /// Empty rather than null, so callers can show or compare the message without a null check
        /// while the configuration is valid.
        /// </summary>
        private string errorMessage = string.Empty;
 
        /// <summary>
        /// Initializes a new instance of the <see cref="SyritiaComponentConfiguration"/> class.
        /// </summary>
        protected SyritiaComponentConfiguration()
        {
        }
        
        /// <summary>
        /// Gets a value stating whether the configuration is valid.
        /// </summary>
        /// <value>A value indicating whether the configuration is valid.</value>
        [XmlIgnore]
        [Browsable(false)]
        public bool IsValid
        {
            get
            {
                return this.isValid;
            }

            // Only derived classes can change validity, so each configuration type applies its own
            // rules.
            protected set
            {
                this.isValid = value;
            }
        }

        /// <summary>
        /// Gets the error message for the component.
        /// </summary>
        /// <value>A string that explains the problem if something is wrong with the configuration; otherwise empty.</value>
        [Browsable(false)]
        [XmlIgnore]
        public string ErrorMessage
        {
            get
            {
                return this.errorMessage;
            }

            protected set
            {
                this.errorMessage = value;
            }
        }

        /// <summary>
        /// Gets a string that represents the component.
        /// </summary>
        /// <returns>The string representation of the component.</returns>
        public override string ToString()
        {
            // When *Configuration classes are used as an object in a grid, the ToString method will be used.
            return this.GetType().Name;
        }

        /// <summary>
        /// Validates the component configuration.
        /// </summary>
        public virtual void Validate()
        {
        }
    }
}
