namespace Syritia.UIFramework
{
    using System.ComponentModel;
    using System.Xml.Serialization;
    using Syritia.Components;

    /// <summary>
    /// The component that resolves jumps to the URIs of a scheme (section "Syritia.UIFramework.JumpResolver").
    /// </summary>
    [XmlRoot("JumpResolver")]
    public class JumpResolverConfiguration : SyritiaComponentConfigurationListItem
    {
        [XmlAttribute]
        [DefaultValue("")]
        [SyritiaConfigurationKey]
        public string ProtocolType { get; set; } = "";

        [XmlAttribute]
        [DefaultValue("")]
        [SyritiaConfigurationKey]
        public string ComponentName { get; set; } = "";

        /// <summary>Both the scheme and the component must be given.</summary>
        public override void Validate()
        {
            this.ErrorMessage = string.Empty;
            this.IsValid = true;
            if (string.IsNullOrEmpty(this.ProtocolType))
            {
                this.IsValid = false;
                this.ErrorMessage = "Protocol type is missing or empty.";
            }
            if (string.IsNullOrEmpty(this.ComponentName))
            {
                this.IsValid = false;
                this.ErrorMessage += "Component name is missing or empty.";
            }
        }
    }
}
