namespace Syritia.UIFramework
{
    using System.ComponentModel;
    using System.Linq;
    using System.Xml.Serialization;
    using Syritia.Components;

    /// <summary>
    /// The layout of the control bars of a workspace (sections "Syritia.UIFramework.WorkspaceLayout" and,
    /// as the user left it, "Syritia.UIFramework.UserWorkspaceLayout").
    /// </summary>
    [XmlRoot("WorkspaceLayout")]
    public class WorkspaceLayoutConfiguration : SyritiaComponentConfigurationListItem
    {
        [XmlAttribute]
        [DefaultValue("")]
        [SyritiaConfigurationKey]
        public string WorkspaceSystemName { get; set; } = "";

        /// <summary>Gets or sets the version of the layout format; a user layout of another version is not used.</summary>
        [XmlAttribute]
        [DefaultValue(0)]
        public int Version { get; set; }

        [XmlElement("LayoutItem")]
        public WorkspaceLayoutConfigurationItem[] LayoutItems { get; set; }

        /// <summary>
        /// Every item must place a control bar, and each control bar at most once: the editor area is the
        /// workspace's own, so an item without a control bar would be a second one.
        /// </summary>
        public override void Validate()
        {
            this.IsValid = true;
            this.ErrorMessage = string.Empty;
            if (this.LayoutItems == null)
            {
                return;
            }

            if (this.LayoutItems.Any(item => string.IsNullOrEmpty(item.ControlBarSystemName)))
            {
                this.IsValid = false;
                this.ErrorMessage = "A layout item names no control bar.";
            }
            else if (this.LayoutItems.GroupBy(item => item.ControlBarSystemName).Any(group => group.Count() > 1))
            {
                this.IsValid = false;
                this.ErrorMessage = "A control bar is placed more than once.";
            }
        }
    }
}
