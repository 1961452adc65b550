/*
 * Holds the application name and icon as attributes of the UIFramework element.
 */
namespace Syritia.UIFramework
{
    using System.ComponentModel;
    using System.Xml.Serialization;
    using Syritia.Components;

    /// <summary>
    /// The settings of the UI framework (section "Syritia.UIFramework").
    /// </summary>
    [XmlRoot("UIFramework")]
    public class UIFrameworkConfiguration : SyritiaComponentConfiguration
    {
        /// <summary>
        /// Starts empty; because it equals its DefaultValue, XmlSerializer leaves the attribute out
        /// when the setting is unused.
        /// </summary>
        [XmlAttribute]
        [DefaultValue("")]
        public string ApplicationName { get; set; } = "";

        [XmlAttribute]
        [DefaultValue("")]
        public string ApplicationIcon { get; set; } = "";
    }
}
