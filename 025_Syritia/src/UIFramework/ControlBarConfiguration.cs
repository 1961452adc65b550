/*
 * Holds the settings for one docked control bar, stored as XML attributes on a "ControlBar"
 * element. When no explicit system name is set, SystemName is derived from ClassName.
 * DefaultDockStyle rejects None, and the copy constructor copies every setting. ToString shows the
 * system name when one exists.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Drawing.Design;
using Syritia.Components.Design;
using Syritia.Components;

namespace Syritia.UIFramework
{
    /// <summary>
    /// Configuration class for ControlBar
    /// </summary>
    [XmlRoot("ControlBar")]
    public class ControlBarConfiguration : SyritiaComponentConfigurationListItem
    {
        #region Private fields
        /// <summary>
        /// Defaults to false like any bool field, which matches the DefaultValue(false) on
        /// DefaultAutoHide.
        /// </summary>
        private bool                defaultAutoHide;
        private string              className         = "";
        private string              systemName        = "";
        /// <summary>
        /// Left matches DefaultValue(DockStyle.Left), so XmlSerializer omits the attribute while
        /// the value is unchanged.
        /// </summary>
        private DockStyle           defaultDock       = DockStyle.Left;
        private bool                defaultVisibility = true;
        private string              caption           = "";
        private string              toolTipText       = "";
        private string              iconName          = "";
        #endregion Private fields

        
        #region Constructors

        /// <summary>
        /// Ctor
        /// </summary>
        public ControlBarConfiguration()
        {
        }
   
        /// <summary>
        /// Copy ctor
        /// </summary>
        public ControlBarConfiguration(ControlBarConfiguration copy)
        {
            // Values are read through the properties, so an empty systemName is copied as its
            // derived value. For example, ClassName "Ns.Bar, Asm" with no system name gives the
            // copy the explicit system name "Ns.Bar", and a later ClassName change no longer moves
            // it.
            if (copy == null)
            {
                throw new ArgumentNullException("copy");
            }

            caption            = copy.Caption;
            className          = copy.ClassName;
            defaultAutoHide    = copy.defaultAutoHide;
            defaultDock        = copy.DefaultDockStyle;
            defaultVisibility  = copy.DefaultVisibility;
            iconName           = copy.IconName;
            systemName         = copy.SystemName;
            toolTipText        = copy.ToolTipText;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Full qualified name that acts as control bar
        /// </summary>
        [XmlAttribute()]
        [Description("Assembly qualified name of the control that acts as control bar.")]
        [Editor("Syritia.Components.Design.ClassNameEditor, Syritia.Components.Design", typeof(UITypeEditor))]
        [ClassNameEditorClass(typeof(Control))]
        public string ClassName
        {
            get { return className; }
            set { className = value; }
        }

        /// <summary>
        /// Controlbar SystemName
        /// </summary>
        [XmlAttribute()]
        [Description("The unique name of the control bar.")]
        [SyritiaConfigurationKey()]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification="Property was designed to support a kind of basic defaulting mechanism to avoid some potential property updating issues. Keep in mind that this property is undef base on attribute initialization and thus complexity calculation will not include that logic.")]
        public string SystemName
        {
            get 
            {
                // The ClassName is cut at the first comma or space. For example, "Ns.Bar, Asm"
                // yields "Ns.Bar", and "Ns.Bar" with neither character is returned whole. An
                // explicit system name always takes precedence.
                if ( systemName.Length == 0 && className.Length != 0 )
                {
                    int i = className.IndexOfAny(new char[]{',',' '});
                    if ( i == -1 )
                    {
                        return className;
                    }
                    else
                    {
                        return this.className.Substring(0,i);
                    }
                }
                else
                {
                    return systemName; 
                }
            }
            // Setting an empty string brings the ClassName-derived fallback back.
            set { systemName = value; }
        }

        /// <summary>
        /// Define the default docking position for the controlbar window
        /// </summary>
        [XmlAttribute()]
        [Description("Default docking position of the control.")]
        [DefaultValue(DockStyle.Left)]
        public DockStyle DefaultDockStyle
        {
            get { return defaultDock; }
            set
            {
                // None is refused with NotSupportedException, so a configuration that gives "None"
                // fails on load, and the stored dock style keeps its earlier value.
                if (value == DockStyle.None)
                {
                    throw new NotSupportedException("The DockStyle of a control bar must not be 'None'.");
                }
                defaultDock = value; 
            }
        }

        /// <summary>
        /// Define the default visibility for the controlbar window
        /// </summary>
        [XmlAttribute()]
        [Description("Default visibility of the control bar.")]
        [DefaultValue(true)]
        public bool DefaultVisibility
        {
            get { return defaultVisibility; }
            set { defaultVisibility = value; }
        }
    
        /// <summary>
        /// Define whether the controlbar window should be in autohide state
        /// </summary>
        [XmlAttribute()]
        [Description("Define whether the control bar should initially have the outo hide style.")]
        [DefaultValue(false)]
        public bool DefaultAutoHide
        {
            get { return defaultAutoHide; }
            set { defaultAutoHide = value; }
        }
  
        /// <summary>
        /// Caption for the controlbar
        /// </summary>
        [XmlAttribute()]
        [Description("The caption text of the control bar.")]
        [DefaultValue("")]
        public string Caption
        {
            get { return caption; }
            // Null is stored as an empty string, so Caption never returns null; the other string
            // setters store what they are given.
            set { if(value != null) caption = value; else caption = ""; }
        }

        /// <summary>
        /// ToolTipText for the controlbar
        /// </summary>
        [XmlAttribute()]
        [Description("The tool tip text of the control bar.")]
        [DefaultValue("")]
        public string ToolTipText
        {
            get { return toolTipText; }
            set { toolTipText = value; }
        }

        /// <summary>
        /// IconName for the controlbar
        /// </summary>
        [XmlAttribute()]
        [Description("The name of the icon that should exist in a common resource file.")]
        [DefaultValue("")]
        public string IconName
        {
            get { return iconName; }
            set { iconName = value; }
        }
        #endregion Properties


        #region Public Methods

        /// <summary>
        /// Gets the string representation of the control bar.
        /// </summary>
        /// <returns>sring representation</returns>
        [SuppressMessage("Microsoft.Security", "CA2109:ReviewVisibleEventHandlers")]
        public override string ToString()
        {
            // SystemName is empty only when both the system name and ClassName are empty, and only
            // then does the base representation appear.
            if (string.IsNullOrEmpty(SystemName))
            {
                return base.ToString();
            }
            else
            {
                return (SystemName);
            }
        }
        #endregion Public Methods
    }
}
