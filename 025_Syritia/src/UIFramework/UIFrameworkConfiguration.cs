using System.ComponentModel;
using System.Xml.Serialization;
using Syritia.Components;

namespace Syritia.UIFramework
{
    /// <summary>
    /// XML root for the application-wide UI settings.
    /// </summary>
    [XmlRootAttribute("UIFramework")]
    public class UIFrameworkConfiguration : SyritiaComponentConfiguration
    {
        /// <summary>Name of the application for caption, Help, and Info about box.</summary>
        [XmlAttribute]
        [DefaultValue("")]
        [Description("Name of the application for caption and about box.")]
        [Category("General")]
        public string ApplicationName
        {
            get { return applicationName; } 
            // The value is stored as given. Null is not replaced with "".
            set { applicationName = value; ; }
        }


        /// <summary>Set to false if the application has no multi document interface.</summary>
        /// <remarks><para>Default: set to true.</para></remarks>
        [XmlAttribute]
        [DefaultValue(true)]
        [Description("Set to false if the application has no multi document interface.")]
        [Category("General")]
        public bool HasMdiArea
        {
            get { return hasMdiArea; }
            // Default true, matching both the field and DefaultValue, so it is written only when
            // false.
            set { hasMdiArea = value; }
        }


        /// <summary>The application icon name (icon from common resource).</summary>
        /// <remarks><para>Default: resource key "ApplicationIcon".</para></remarks>
        [XmlAttribute]
        [DefaultValue("ApplicationIcon")]
        [Description("The application icon name (icon from common resource).")]
        [Category("General")]
        public string ApplicationIcon
        {
            get { return applicationIcon; } 
            // Resource key of the icon. The default "ApplicationIcon" is left out of the XML
            // because it equals DefaultValue.
            set { applicationIcon = value; }
        }

        /// <summary>Set to true if the application has a touchable screen as user interface.</summary>
        /// <remarks><para>Default: set to false.</para></remarks>
        [XmlAttribute]
        [DefaultValue(false)]
        [Description("Set to true if the application has a touchable screen as user interface.")]
        [Category("General")]
        public bool IsTouchable
        {
            get { return isTouchable; }
            // Default false, matching its DefaultValue.
            set { isTouchable = value; }
        }

        #region implementation
        private bool isTouchable =false;
        private string applicationName="";
        private bool hasMdiArea=true;
        private string applicationIcon = "ApplicationIcon";
        #endregion
    }
}
