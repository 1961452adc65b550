#region Using directives

using System.Xml.Serialization;
using System.Windows.Forms;
using System.ComponentModel;
using Syritia.UIFramework;
using Syritia.Components;

#endregion

namespace Syritia.StandardUI
{
    /// <summary>
    /// Represents a switch in the configuration file and is used to print it.
    /// If the name is not set, the base representation is used instead.
    /// </summary>
    [XmlRoot("Switch")]
    public class SwitchConfiguration : SyritiaComponentConfigurationListItem
    {
        
        #region Private and Protected Members
        
        /// <summary>
        /// Both fields start as "" to match the DefaultValue attributes, so a fresh switch has
        /// nothing to write when serialized.
        /// </summary>
        private string name = "";
        private string value = "";
        
        #endregion
        
        /// <summary>
        /// Default constructor
        /// </summary>
        public SwitchConfiguration()
        {            
        }
        
        #region Public Methods

        /// <summary>
        /// Defines the name of the switch.
        /// </summary>
        [XmlAttribute]
        [DefaultValue("")]
        [Description("Name of the switch.")]
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }

        /// <summary>
        /// Defines the value of the switch.
        /// </summary>
        [XmlAttribute]
        [DefaultValue("")]
        [Description("Value of the switch.")]
        public string Value
        {
            get
            {
                return this.value;                
            }
            set
            {
                this.value = value;
            }
        }

        /// <summary>
        /// Prints the name of the switch or the base representation if the name is not given.
        /// </summary>
        public override string ToString()
        {
            // An empty or null name falls back to the base text, so the item never prints as
            // blank.
            if (string.IsNullOrEmpty(Name))
                return base.ToString();
            else
                return Name;
        }
        #endregion
    }
}
