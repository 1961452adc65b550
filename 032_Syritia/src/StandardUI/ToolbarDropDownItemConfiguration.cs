using System.Xml.Serialization;
using System.ComponentModel;

using Syritia.Components;

namespace Syritia.StandardUI
{
    /// <summary>
    /// This class holds the configuration information for an <see cref="Syritia.StandardUI.ToolbarDropDownItem"/>.
    /// </summary>
    /// <remarks>
    /// The <see cref="Syritia.StandardUI.ToolbarDropDownItem"/> is derived from an 
    /// <see cref="System.Windows.Forms.ToolStripControlHost"/>. The .Net Framework Designer doesn't allow an initalization of controls that
    /// are derived from a <see cref="System.Windows.Forms.ToolStripControlHost"/>. 
    /// The <see cref="Syritia.StandardUI.CollectionCommand"/> can't be established without a configuration. For this reason this configuration
    /// will be used. The configuration will be established inside the configuration file.
    /// </remarks>
    [XmlRoot("ToolbarDropDownItem")]
    public class ToolbarDropDownItemConfiguration : SyritiaComponentConfigurationListItem
    {
        /// <summary>
        /// The system name of the collection command.
        /// </summary>
        private string collectionCommandName = "";

        /// <summary>
        /// The system name of the active command.
        /// </summary>
        private string activeItemCommandName = "";
        
        /// <summary>
        /// Initializes a new instance of the <see cref="ToolbarDropDownItemConfiguration"/> class.
        /// </summary>
        public ToolbarDropDownItemConfiguration() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="ToolbarDropDownItemConfiguration"/> class.
        /// </summary>
        public ToolbarDropDownItemConfiguration(string collectionCommandName, string activeItemCommandName)
	    {
            // Values are stored as given: a null passed here stays null rather than taking the ""
            // default of the field.
            this.collectionCommandName = collectionCommandName;
            this.activeItemCommandName = activeItemCommandName;
	    }

        /// <summary>
        /// Gets or sets the name of the collection command of the wrapper control.
        /// </summary>
        /// <value> The system name of the collection command.</value>
        [XmlAttribute()]
        [Description("The system name of the collection command associated with the toolbar drop down item.")]
        [DefaultValue("")]
        public string CollectionCommandName
        {
            // With DefaultValue("") above, XmlSerializer leaves out an empty name when writing.
            // Reading it back then keeps the "" field default.
            get
            {
                return this.collectionCommandName;
            }
            set
            {
                this.collectionCommandName = value; 
            }
        }

        /// <summary>
        /// Gets or sets the name of the active command inside the toolbar drop down list.
        /// </summary>
        /// <value> The system name of the active command.</value>
        [XmlAttribute()]
        [Description("The system name of the active command inside the toolbar drop down list.")]
        [DefaultValue("")]
        public string ActiveItemCommandName
        {
            // The same DefaultValue("") rule applies: an empty name is never written and reads
            // back as "".
            get
            {
                return this.activeItemCommandName;
            }
            set
            {
                this.activeItemCommandName = value;
            }
        }

        /// <summary>
        /// Return the string representation of the configuration.
        /// </summary>
        public override string ToString()
        {
            // string.Format writes a null field as empty text, so a null name prints the same as
            // "".
            return string.Format(
                "CollectionCommandName: {0}, ActiveItemCommandName: {1}", 
                this.collectionCommandName, this.activeItemCommandName);
        }
    }
}
