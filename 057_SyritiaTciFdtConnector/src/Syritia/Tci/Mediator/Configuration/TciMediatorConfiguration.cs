/*
 * Holds the mediator's settings as an XML-serializable object whose public properties map to
 * attributes of a TciMediatorConfiguration root element. The path setters turn their input into
 * absolute form through GetValidatedPath before storing it. The cache directory falls back to a
 * folder beside the entry assembly when it has never been set. PidFile and ToolGuid have no
 * fallback, and their getters throw until a value is assigned.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Xml.Serialization;
using Syritia.Components;


namespace Syritia.Tci.Mediator.Configuration
{
    [XmlRoot("TciMediatorConfiguration")]
    public class TciMediatorConfiguration : SyritiaComponentConfiguration
    {

        #region private constants

        /// <summary>
        /// Folder name appended to the entry assembly's directory when no cache directory has been
        /// assigned.
        /// </summary>
        private const string DefaultDirectoryName = "TPF Cache";
        /// <summary>
        /// The field initializer and the DefaultValue attribute both use this constant, so the
        /// in-memory default matches what XmlSerializer treats as default; when the two match, the
        /// attribute is left out on write.
        /// </summary>
        private const bool DefaultUseTciCommDtmByDefaultValue = true;

        #endregion

        #region private fields

        private string temporyParameterFileCacheDirectory;

        private string pidFile;

        private string toolGuid;

        private bool useTciCommDtmByDefault = DefaultUseTciCommDtmByDefaultValue;

        /// <summary>
        /// Show errors as dialog
        /// </summary>
        private bool showErrorAsDialog = true;

        #endregion

        #region public properties

        /// <summary>
        /// Directory where Tpf files are saved.
        /// </summary>
        [XmlAttribute("TemporyParameterFileCacheDirectory")]
        [RefreshProperties(RefreshProperties.All)]
        [Description("Path of the directory used as Tempory Parameter File (TPF) cache.")]
        public string TemporyParameterFileCacheDirectory
        {
            get
            {
                if (temporyParameterFileCacheDirectory == null)
                {
                    // Computed on each read and never stored, so serializing an unset
                    // configuration writes this derived path. Example: an entry assembly in
                    // directory D gives D\TPF Cache.
                    return Path.Combine(Path.GetDirectoryName(System.Reflection.Assembly.GetEntryAssembly().Location), TciMediatorConfiguration.DefaultDirectoryName);
                }
                else
                { 
                    return this.temporyParameterFileCacheDirectory;
                }
               
            }
            set
            {
                this.temporyParameterFileCacheDirectory = GetValidatedPath(value);
            }
        }


        /// <summary>
        /// Filename of the PID file.
        /// </summary>
        [XmlAttribute("PidFile")]
        [RefreshProperties(RefreshProperties.All)]
        [Description("Path of to the Program Interface Description (PID) file.")]
        public string PidFile
        {
            get
            {
                // Null and empty both count as unset and raise ArgumentNullException, so PidFile
                // must be assigned before it is read, including when an instance is serialized.
                if (this.pidFile == null || this.pidFile.Length < 1)
                { throw new ArgumentNullException("pidFile"); }

                return this.pidFile;
            }
            set
            {
                this.pidFile = GetValidatedPath(value);
            }
        }

        /// <summary>
        /// Guid of the tool that supports the TCI interface.
        /// </summary>
        [XmlAttribute("ToolGuid")]
        [RefreshProperties(RefreshProperties.All)]
        [Description("Guid of the tool including the FDT-Container and providing the TCI interface.")]
        public string ToolGuid
        {
            get
            {
                // Follows the same null-or-empty rule as PidFile, but the setter stores the value
                // unchanged, so an empty string can be assigned and only fails here on read.
                if (toolGuid == null || toolGuid.Length < 1)
                    throw new ArgumentNullException("toolGuid");

                return toolGuid;
            }

            set
            {
                this.toolGuid = value;
            }
        }
        /// <summary>
        /// Use the TCI CommDtm by default if set
        /// </summary>
        [XmlAttribute("UseTciCommDtmByDefault")]
        [RefreshProperties(RefreshProperties.All)]
        [Description("Use the TCI CommDtm by default if set and therefore use the CommunicationServer if available.")]
        [DefaultValue(DefaultUseTciCommDtmByDefaultValue)]
        public bool UseTciCommDtmByDefault
        {
            get
            {
                return useTciCommDtmByDefault;
            }

            set
            {
                useTciCommDtmByDefault = value;
            }
        }

        /// <summary>
        /// Show errors as dialog
        /// </summary>
        [XmlAttribute("ShowErrorAsDialog")]
        [RefreshProperties(RefreshProperties.All)]
        [Description("Show occuring errors as dialog")]
        [DefaultValue(true)]
        public bool ShowErrorAsDialog
        {
            get
            {
                return showErrorAsDialog;
            }

            set
            {
                showErrorAsDialog = value;
            }
        }

        #endregion

        #region private methods
        private static string GetValidatedPath(string path)
        {
            // Relative input is resolved against the process's current directory; for example,
            // "cache" with current directory D becomes D\cache. Null or malformed input makes
            // Path.GetFullPath throw, and that exception passes out through the calling setter.
            string absolutePath = Path.GetFullPath(path);

            if (absolutePath == null)
                throw new ArgumentNullException("absolutePath");

            return absolutePath;
        }

        #endregion
    }
}
