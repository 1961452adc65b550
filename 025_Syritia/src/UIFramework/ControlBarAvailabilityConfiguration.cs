using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;
using Syritia.Components;


namespace Syritia.UIFramework
{
    /// <summary>
    /// Configuration class for ControlBar
    /// </summary>
    [XmlRoot("ControlBarAvailability")]
    public class ControlBarAvailabilityConfiguration : SyritiaComponentConfigurationListItem
    {
        #region Private fields

        /// <summary>
        /// Either ControlBarClassName or ControlBarSystemName identifies the bar. Both default to
        /// empty rather than null.
        /// </summary>
        private string controlBarClassName   = "";
        private string controlBarSystemName  = "";
        private string workspaces            = "";
        private string excludeFromWorkspaces = "";
        #endregion Private fields

        #region Constructors

        /// <summary>
        /// Ctor
        /// </summary>
        public ControlBarAvailabilityConfiguration()
        {
        }
        #endregion Constructors


        #region Properties

        /// <summary>
        /// Full qualified class name of the control bar for which the availability is defined.
        /// </summary>
        [XmlAttribute()]
        [Description("Assembly qualified name of the control bar for which the availability is defined.")]
        public string ControlBarClassName
        {
            get
            {
                return controlBarClassName;
            }
            set
            {
                controlBarClassName = value;
            }
        }
        
        /// <summary>
        /// The system name of the control bar for which the availability is defined.
        /// </summary>
        [XmlAttribute()]
        [Description("The system name of the control bar for which the availability is defined.")]
        public string ControlBarSystemName
        {
            get
            {
                return controlBarSystemName;
            }
            set
            {
                controlBarSystemName = value;
            }
        }

        /// <summary>
        /// A string of concatenated workspace system names, separated by spaces or commas, on which the control bar 
        /// will be made available.
        /// </summary>
        [XmlAttribute()]
        [Description("A string of concatenated workspace system names, separated by spaces or commas, on which the control bar will be made available.")]
        [DefaultValue("")]
        public string Workspaces
        {
            // The separator rule, spaces or commas, is the one stated by this property's own
            // description.
            get
            {
                return workspaces;
            }
            set
            {
                workspaces = value;
            }
        }

        /// <summary>
        /// A string of concatenated workspace system names, separated by spaces or commas, from which the 
        /// control bar will be excluded.
        /// </summary>
        [XmlAttribute()]
        [Description("A string of concatenated workspace system names, separated by spaces or commas, from which the control bar will be excluded.")]
        [DefaultValue("")]
        public string ExcludeFromWorkspaces
        {
            // Uses the same format as Workspaces. An empty string excludes no workspace.
            get
            {
                return excludeFromWorkspaces;
            }
            set
            {
                excludeFromWorkspaces = value;
            }
        }

        #endregion Properties
    }
}
