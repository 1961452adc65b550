namespace Syritia.Components
{
    using System;
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// Attribute indicating where the component should be injected in the Syritia.config file.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    [SuppressMessage("Microsoft.Design", "CA1019:DefineAccessorsForAttributeArguments")]
    public sealed class SyritiaComponentConfigurationAttribute : Attribute
    {
        /// <summary>
        /// Both constructors leave a type name string here, so readers get the same kind of value
        /// from either overload.
        /// </summary>
        private string settingsClass;
        private string sectionName;

        /// <summary>
        /// Gets the settings class.
        /// </summary>
        public string SettingsClass
        {
            get
            {
                return this.settingsClass;
            }
        }

        /// <summary>
        /// Gets the section name.
        /// </summary>
        public string SectionName
        {
            get
            {
                return this.sectionName;
            }
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="SyritiaComponentConfigurationAttribute"/> class.
        /// </summary>
        /// <param name="sectionName">Name of the configuration section.</param>
        /// <param name="settingsClass">The Type of the settings class.</param>
        public SyritiaComponentConfigurationAttribute(string sectionName, Type settingsClass)
        {
            // A null Type leaves SettingsClass null instead of throwing.
            if (settingsClass != null)
            {
                // The assembly-qualified name includes the assembly, so the class can be found
                // again from the string alone.
                this.settingsClass = settingsClass.AssemblyQualifiedName;
            }

            this.sectionName = sectionName;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SyritiaComponentConfigurationAttribute"/> class.
        /// </summary>
        /// <param name="sectionName">Name of the configuration section.</param>
        /// <param name="settingsClass">The settings class.</param>
        public SyritiaComponentConfigurationAttribute(string sectionName, string settingsClass)
        {
            // Stored as given, with no check that it names a loadable type.
            this.settingsClass = settingsClass;
            this.sectionName = sectionName;
        }
    }
}
