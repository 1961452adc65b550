/*
 * Holds the output window settings: a language and three filter switches, each stored as an XML
 * attribute. Every filter starts on and the language starts empty. The getters and setters store
 * values as given, without validation.
 */
using System.Xml.Serialization;
using System.ComponentModel;
using Syritia.Components;

namespace Syritia.UIFramework
{
    /// <summary>
    /// Configuration class for OutputWindow settings
    /// </summary>
    public class OutputWindowSettingsConfiguration : SyritiaComponentConfiguration
    {
        #region Private fileds
        /// <summary>
        /// These initial values equal the DefaultValue attributes below, so XmlSerializer writes an
        /// attribute only once its value has been changed.
        /// </summary>
        private string language = string.Empty;
        private bool errorFilter = true;
        private bool warningFilter = true;
        private bool messageFilter = true;
        #endregion fields



        #region Constructors
        /// <summary>
        /// Ctor
        /// </summary>
        public OutputWindowSettingsConfiguration()
        {
        }
        #endregion Constructors


        #region Properties

        /// <summary>
        /// The language setting of the output window.
        /// </summary>
        [XmlAttribute()]
        [Description("Gets or sets the language setting of the output window.")]
        [DefaultValue("")]
        public string Language
        {
            get
            {
                return language;
            }
            set
            {
                // Any value is accepted, including null; nothing here checks it against the known
                // languages.
                language = value;
            }
        }
        
        /// <summary>
        /// Activates the error filter.
        /// </summary>
        [XmlAttribute()]
        [Description("Activates the error filter.")]
        [DefaultValue(true)]
        public bool ErrorFilter
        {
            get
            {
                return errorFilter;
            }
            set
            {
                // The three filters are independent flags, and turning one off does not affect the
                // others.
                errorFilter = value;
            }
        }

        /// <summary>
        /// Activates the warning filter.
        /// </summary>
        [XmlAttribute()]
        [Description("Activates the warning filter.")]
        [DefaultValue(true)]
        public bool WarningFilter
        {
            get
            {
                return warningFilter;
            }
            set
            {
                warningFilter = value;
            }
        }

        /// <summary>
        /// Activates the message filter.
        /// </summary>
        [XmlAttribute()]
        [Description("Activates the message filter.")]
        [DefaultValue(true)]
        public bool MessageFilter
        {
            get
            {
                return messageFilter;
            }
            set
            {
                messageFilter = value;
            }
        }

        #endregion
    }
}
