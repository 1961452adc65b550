/*
 * Reads configuration sections from an application file and its sibling config files, and from a
 * per-user file or isolated storage, with the user copy taking precedence on lookup. Each source
 * is parsed on first use and cached in a field, so later changes on disk are not seen by this
 * instance. Writes only replace sections in the cached user ConfigFile and then raise a change
 * event through the section list. Nothing reaches storage until SaveUserConfiguration serializes
 * the whole user ConfigFile.
 */
using Syritia.Components;

namespace Syritia.Internal.Components
{
    using System;
    using System.IO;
    using System.IO.IsolatedStorage;
    using System.Text;
    using System.Xml;

    using static Syritia.Components.Tracing;

    using Application = System.Windows.Forms.Application;

    internal class ConfigurationService : ISyritiaConfigurationService, ISyritiaConfigurationManagementService
    {
        /// <summary>
        /// Cached user configuration; null until GetUserConfigFile has read it successfully.
        /// </summary>
        private ConfigFile userConfigFile;

        /// <summary>
        /// Cached merged application configuration; null until GetAppConfig has read every file
        /// successfully.
        /// </summary>
        private ConfigFile appConfigFile;

        /// <summary>
        /// Null selects the isolated-storage file "UserSettings.config" instead of a plain file,
        /// both when reading and when saving.
        /// </summary>
        private readonly string userSettingsFileName;

        private readonly string appSettingsFileName;

        /// <summary>
        /// Entries are looked up by section name in RaiseSectionChanged to fire change events, so a
        /// section must be listed here before it can be written.
        /// </summary>
        private ISyritiaConfigSectionList sections = new SyritiaConfigSectionList();

        public ConfigurationService(string appFileName, string userFileName)
        {
            this.userSettingsFileName = userFileName;
            this.appSettingsFileName = appFileName;
        }

        public ConfigurationService()
        {
            this.userSettingsFileName = null; // Use IsolatedStorage-FileSystem
            // Example: an executable at "C:\App\Tool.exe" gives "C:\App\Tool.exe.config".
            this.appSettingsFileName = Application.ExecutablePath + ".config";
        }

        /// <summary>
        /// Reads the main file and then every file in the same folder named
        /// "&lt;name&gt;.*.config", except "&lt;name&gt;.MDA.config", all into one ConfigFile.
        /// Example: for "Tool.exe.config" the name is "Tool.exe", so "Tool.exe.Extra.config" is
        /// read and "Tool.exe.MDA.config" is not.
        /// </summary>
        private ConfigFile GetAppConfig()
        {
            XmlReader reader = null;
            try
            {
                if (this.appConfigFile == null)
                {
                    SyritiaComponentFramework.TraceInformation(
                        "Reading configuration file '{0}'.", this.appSettingsFileName);
                    ConfigFile file = new ConfigFile(this.appSettingsFileName);

                    // Try and read the main settingsfile first
                    string aPath = Path.GetDirectoryName(this.appSettingsFileName);
                    string aAppFileName = Path.GetFileNameWithoutExtension(this.appSettingsFileName);
                    string aFileMDAConfigPath = Path.GetDirectoryName(this.appSettingsFileName) + "\\"
                                                + aAppFileName + ".MDA.config";
                    reader = new XmlTextReader(this.appSettingsFileName) { XmlResolver = null };
                    file.Read(reader);

                    // then walk over other files in the directory
                    string[] configFiles = Directory.GetFiles(aPath, aAppFileName + ".*.config");
                    foreach (string configFile in configFiles)
                    {
                        if (string.Compare(configFile, aFileMDAConfigPath, StringComparison.OrdinalIgnoreCase) != 0)
                        {
                            // Closes the previous reader before replacing it, because the finally
                            // block only closes whichever reader is assigned last.
                            reader.Close();
                            SyritiaComponentFramework.TraceInformation(
                                "Reading configuration file '{0}'.", configFile);
                            reader = new XmlTextReader(configFile) { XmlResolver = null };
                            file.Read(reader);
                        }
                    }

                    // Cached only after all files have been read, so if one read throws, the field
                    // stays null and the next call starts over.
                    this.appConfigFile = file;
                }
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                }
            }

            return this.appConfigFile;
        }

        /// <summary>
        /// A missing user file or an empty store file leaves the ConfigFile empty rather than
        /// failing, so every later lookup falls through to the application configuration.
        /// </summary>
        private ConfigFile GetUserConfigFile()
        {
            IsolatedStorageFile userStore = null;
            IsolatedStorageFileStream fstream = null;
            try
            {
                if (this.userConfigFile == null)
                {
                    ConfigFile file = new ConfigFile(this.userSettingsFileName);
                    if (this.userSettingsFileName != null)
                    {
                        // File User
                        if (File.Exists(this.userSettingsFileName))
                        {
                            using (XmlTextReader reader = new XmlTextReader(this.userSettingsFileName) { XmlResolver = null })
                            {
                                file.Read(reader);
                            }
                        }
                    }
                    else
                    {
                        // Isolated User
                        userStore = IsolatedStorageFile.GetUserStoreForDomain();
                        fstream = new IsolatedStorageFileStream(
                            "UserSettings.config", FileMode.OpenOrCreate, FileAccess.Read, userStore);
                        // A zero length covers a new or empty store file; parsing is skipped so
                        // that no XML reader is run over a stream with no root element.
                        if (fstream.Length != 0)
                        {
                            using (XmlTextReader reader = new XmlTextReader(fstream) { XmlResolver = null })
                            {
                                file.Read(reader);
                            }
                        }
                    }

                    this.userConfigFile = file;
                }
            }
            finally
            {
                // The finally block releases the store and the stream even when parsing throws,
                // and in that case the cache field is left null.
                if (userStore != null)
                {
                    userStore.Close();
                }

                if (fstream != null)
                {
                    fstream.Close();
                }
            }

            return this.userConfigFile;
        }

        /// <summary>
        /// The user section replaces the application section as a whole, and there is no merging of
        /// fields. Null comes back when neither source has the section.
        /// </summary>
        public object ReadConfiguration(string sectionName)
        {
            // first try and read configuration from user settings, if not exists read from application settings 
            object result = this.GetUserConfigFile().GetConfig(sectionName);
            if (result == null)
            {
                result = this.GetAppConfig().GetConfig(sectionName);
            }

            return result;
        }

        /// <summary>
        /// Changes only the cached user configuration; SaveUserConfiguration must be called
        /// afterwards to persist them. The change event fires after the section is replaced.
        /// </summary>
        public void WriteConfiguration(string sectionName, SyritiaComponentConfiguration configurationData)
        {
            if (configurationData == null)
            {
                throw new ArgumentNullException("configurationData");
            }

            this.GetUserConfigFile().SetSection(sectionName, configurationData);
            this.RaiseSectionChanged(sectionName, configurationData);
        }

        public void WriteConfiguration(string sectionName, SyritiaComponentConfigurationListItem[] configurationData)
        {
            if (configurationData == null)
            {
                throw new ArgumentNullException("configurationData");
            }

            this.GetUserConfigFile().SetSection(sectionName, configurationData);
            this.RaiseSectionChanged(sectionName, configurationData);
        }

        /// <summary>
        /// With no application default, the section is removed from the user file. Otherwise the
        /// default is copied into the user file through WriteConfiguration, which also raises the
        /// change event.
        /// </summary>
        public void ResetUserSection(string sectionName)
        {
            object appConfigValue = this.GetAppConfig().GetConfig(sectionName);

            // if this is an extension section
            if (appConfigValue == null)
            {
                // clear complete section in the user configuration
                this.GetUserConfigFile().ClearSection(sectionName);
            }

            if (appConfigValue is SyritiaComponentConfiguration)
            {
                this.WriteConfiguration(sectionName, appConfigValue as SyritiaComponentConfiguration);
                return;
            }

            if (appConfigValue is SyritiaComponentConfigurationListItem[])
            {
                this.WriteConfiguration(sectionName, appConfigValue as SyritiaComponentConfigurationListItem[]);
            }
        }

        public void ResetAllUserSections()
        {
            throw new NotImplementedException("not implemented yet");
        }

        /// <summary>
        /// Requires the entry for the section name to be a SyritiaConfigSection, because the cast
        /// throws for any other type.
        /// </summary>
        private void RaiseSectionChanged(string sectionName, object configurationSection)
        {
            ((SyritiaConfigSection)this.sections[sectionName]).RaiseSectionChangedEvent(sectionName, configurationSection);
        }

        #region ISyritiaConfigurationService

        public ISyritiaConfigSectionList Sections
        {
            get
            {
                return this.sections;
            }
        }

        /// <summary>
        /// Overwrites the whole user file, or recreates the store file with FileMode.Create, and
        /// writes indented XML in Encoding.Default.
        /// </summary>
        public void SaveUserConfiguration()
        {
            XmlTextWriter writer = null;
            IsolatedStorageFile userStore = null;
            try
            {
                if (this.userSettingsFileName != null)
                {
                    // File User
                    writer = new XmlTextWriter(this.userSettingsFileName, Encoding.Default);
                    writer.Formatting = Formatting.Indented;
                }
                else
                {
                    // Isolated User
                    userStore = IsolatedStorageFile.GetUserStoreForDomain();
                    writer = new XmlTextWriter(
                        new IsolatedStorageFileStream(
                            "UserSettings.config", FileMode.Create, FileAccess.Write, userStore),
                        Encoding.Default);
                    writer.Formatting = Formatting.Indented;
                }

                this.GetUserConfigFile().Write(writer);
            }
            finally
            {
                // Closing the writer also closes the isolated-storage stream it wraps, and this
                // happens before the store itself is closed.
                if (writer != null)
                {
                    writer.Close();
                }

                if (userStore != null)
                {
                    userStore.Close();
                }
            }
        }

        public void ReloadUserConfiguration()
        {
            throw new NotSupportedException("The method or operation is not supported in this implementation.");
        }
        #endregion ISyritiaConfigurationService
    }
}
