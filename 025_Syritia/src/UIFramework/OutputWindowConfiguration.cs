using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;
using System.Windows.Forms;

using Syritia.Components;
using Syritia.Components.Design;


namespace Syritia.UIFramework
{
    /// <summary>
    /// Configuration class for OutputWindow
    /// </summary>
    public class OutputWindowConfiguration : SyritiaComponentConfiguration
    {
        #region Private fields
        private bool allowFilter;
        private bool allowLanguageSwitch;
        /// <summary>
        /// This property has no DefaultValue attribute, so the serializer always writes it, even
        /// when it is empty.
        /// </summary>
        private string defaultContextMenuSystemName = "";
        private bool showTime = false;
        #endregion Private fields



        #region Constructors


        /// <summary>
        /// Ctor
        /// </summary>
        public OutputWindowConfiguration()
        {

        }
        #endregion Constructors


        #region Properties

        /// <summary>
        /// Defines whether the user should have access to the different error filtering options.
        /// </summary>
        [XmlAttribute()]
        [Description("Enables or disables filtering.")]
        [DefaultValue(false)]
        public bool AllowFilter
        {
            get
            {
                return allowFilter;
            }
            set
            {
                allowFilter = value;
            }
        }


        /// <summary>
        /// Defines whether the user should have access to the different language options.
        /// </summary>
        [XmlAttribute()]
        [Description("Enables or disables the switch between languages.")]
        [DefaultValue(false)]
        public bool AllowLanguageSwitch
        {
            get
            {
                return allowLanguageSwitch;
            }
            set
            {
                allowLanguageSwitch = value;
            }
        }


        /// <summary>
        /// The name of the default context menu if no OutputWindowTabConfiguration's are defined.
        /// </summary>
        [XmlAttribute()]
        [Description("System name of the default context menu if no OutputWindowTabConfiguration items are defined.")]
        public string DefaultContextMenuSystemName
        {
            get
            {
                return defaultContextMenuSystemName;
            }
            set
            {
                defaultContextMenuSystemName = value;
            }
        }

        /// <summary>
        /// Defines whether the time of the messages should show up in a column.
        /// </summary>
        [XmlAttribute()]
        [Description("Enables or disables a column to show the message time.")]
        [DefaultValue(false)]
        public bool ShowTime
        {
            get
            {
                return showTime;
            }
            set
            {
                showTime = value;
            }
        }
        #endregion Properties
    }
}
