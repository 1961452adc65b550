namespace Syritia.Components
{
    /// <summary>
    /// Reads and writes the configuration sections of the program and of its user.
    /// </summary>
    public interface ISyritiaConfigurationService
    {
        /// <summary>Gets the change notifications of the sections.</summary>
        ISyritiaConfigSectionList Sections { get; }

        /// <summary>
        /// Reads a section: the user's if there is one, else the program's. A single-instance section
        /// gives its <see cref="SyritiaComponentConfiguration"/>, a list section an array of its items;
        /// a missing section gives null.
        /// </summary>
        object ReadConfiguration(string sectionName);

        /// <summary>Writes a single-instance section into the user configuration.</summary>
        void WriteConfiguration(string sectionName, SyritiaComponentConfiguration configurationData);

        /// <summary>Writes a list section into the user configuration.</summary>
        void WriteConfiguration(string sectionName, SyritiaComponentConfigurationListItem[] configurationData);

        /// <summary>Drops the user's version of a section, so the program's applies again.</summary>
        void ResetUserSection(string sectionName);
    }

    /// <summary>
    /// Saves and reloads the user configuration.
    /// </summary>
    public interface ISyritiaConfigurationManagementService
    {
        /// <summary>Saves the user configuration.</summary>
        void SaveUserConfiguration();

        /// <summary>Reads the user configuration again.</summary>
        void ReloadUserConfiguration();

        /// <summary>Drops the user's versions of all sections.</summary>
        void ResetAllUserSections();
    }

    /// <summary>
    /// The configuration sections by name, for change notifications.
    /// </summary>
    public interface ISyritiaConfigSectionList
    {
        /// <summary>Gets the section of that name.</summary>
        ISyritiaConfigSection this[string sectionName] { get; }
    }

    /// <summary>
    /// A configuration section that tells when it was written.
    /// </summary>
    public interface ISyritiaConfigSection
    {
        /// <summary>Raised when the section was written or reset.</summary>
        event SectionChangedEventHandler ConfigurationChanged;
    }

    /// <summary>
    /// Handles a change of a configuration section.
    /// </summary>
    public delegate void SectionChangedEventHandler(object sender, SectionChangedEventArgs e);
}
