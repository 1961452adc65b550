using System;
using System.Xml.Serialization;
using System.Windows.Forms;

using Syritia.Components;

namespace Syritia.StandardUI
{
    /// <summary>
    /// Configuration for one command shortcut item.
    /// </summary>
    [XmlRoot("Shortcut")]
    public class ShortcutConfiguration : SyritiaComponentConfigurationListItem
    {
        #region Private fields
        private string commandName = string.Empty;
        private Shortcut shortcut;
        #endregion Private fields

        #region Constructor
        /// <summary>
        /// Default constructor.
        /// </summary>
        public ShortcutConfiguration()
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="commandName">A command name.</param>
        /// <param name="shortcut">A shortcut.</param>
        public ShortcutConfiguration(string commandName, Shortcut shortcut)
        {
            this.commandName = commandName;
            this.shortcut = shortcut;
        }
        #endregion Constructor

        #region Properties
        /// <summary>
        /// The command name.
        /// </summary>
        [XmlAttribute]
        [System.ComponentModel.Description("The name of the command.")]
        [System.ComponentModel.DefaultValue("")]
        public string CommandName
        {
            get { return this.commandName; }
            set { this.commandName = value; }
        }

        /// <summary>
        /// The used shortcut. 
        /// This can be None if the command should not have a shortcut.
        /// </summary>
        [XmlAttribute]
        [System.ComponentModel.DefaultValue(typeof(Shortcut), "None")]
        [System.ComponentModel.Description("The shortcut for this command.")]
        public Shortcut Shortcut
        {
            get { return this.shortcut; }
            set { this.shortcut = value; }
        }
        #endregion Properties

        #region Methods

        #region Public methods

        /// <summary>
        /// Overwrite the function using in CollectionEditor as string, instead of 
        /// the default parse Object's type.
        /// </summary>
        /// <returns>CommandName's value.</returns>
        public override string ToString()
        {
            // A nameless item falls back to the type name, so it still shows readable text in the
            // collection editor.
            if (String.IsNullOrEmpty(this.CommandName))
            {
                return base.ToString();
            }
            else
            {
                return this.CommandName;
            }
        }
        #endregion Public methods

        #endregion Methods
    }
}
