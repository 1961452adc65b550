/*
 * Describes one workspace as attributes of a Workspace element. Each initializer equals its
 * DefaultValue, so an absent attribute reads the same as a default one, and XmlSerializer writes
 * no attribute that holds its default.
 */
namespace Syritia.UIFramework
{
    using System.ComponentModel;
    using System.Xml.Serialization;
    using Syritia.Components;

    /// <summary>
    /// A workspace (section "Syritia.UIFramework.Workspace").
    /// </summary>
    [XmlRoot("Workspace")]
    public class WorkspaceConfiguration : SyritiaComponentConfigurationListItem
    {
        /// <summary>
        /// The only member marked as the configuration key, so it tells workspace entries apart.
        /// </summary>
        [XmlAttribute]
        [SyritiaConfigurationKey]
        public string SystemName { get; set; } = "";

        [XmlAttribute]
        [DefaultValue("")]
        public string DisplayName { get; set; } = "";

        [XmlAttribute]
        [DefaultValue("")]
        public string ToolTipText { get; set; } = "";

        [XmlAttribute]
        [DefaultValue("")]
        public string SmallImageUri { get; set; } = "";

        [XmlAttribute]
        [DefaultValue("")]
        public string LargeImageUri { get; set; } = "";

        /// <summary>
        /// True unless set, so a workspace shows the editor area by default.
        /// </summary>
        [XmlAttribute]
        [DefaultValue(true)]
        public bool HasMdiArea { get; set; } = true;

        [XmlAttribute]
        [DefaultValue(true)]
        public bool Enabled { get; set; } = true;

        /// <summary>
        /// False unless set, so a workspace is not marked as shown first unless it opts in.
        /// </summary>
        [XmlAttribute]
        [DefaultValue(false)]
        public bool Default { get; set; }

        [XmlAttribute]
        [DefaultValue(0)]
        public int MergeOrder { get; set; }
    }
}
