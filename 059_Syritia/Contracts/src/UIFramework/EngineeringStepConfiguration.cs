/*
 * Holds one engineering step as the XML serializer reads it from or writes it to an
 * EngineeringStep element, with each setting kept as an attribute.
 */
namespace Syritia.UIFramework
{
    using System.ComponentModel;
    using System.Xml.Serialization;
    using Syritia.Components;

    /// <summary>
    /// An engineering step (section "Syritia.UIFramework.EngineeringStep") and the workspace it activates.
    /// </summary>
    [XmlRoot("EngineeringStep")]
    public class EngineeringStepConfiguration : SyritiaComponentConfigurationListItem
    {
        [XmlAttribute]
        [SyritiaConfigurationKey]
        public string SystemName { get; set; } = "";

        /// <summary>
        /// The empty default value lets the XML serializer leave the attribute out while the value
        /// is empty; the same holds for the string attributes below.
        /// </summary>
        [XmlAttribute]
        [DefaultValue("")]
        public string DisplayName { get; set; } = "";

        [XmlAttribute]
        [DefaultValue("")]
        public string ToolTipText { get; set; } = "";

        [XmlAttribute]
        [DefaultValue("")]
        public string ImageUri { get; set; } = "";

        /// <summary>
        /// Names the workspace the step activates; it stays empty unless the XML sets it.
        /// </summary>
        [XmlAttribute]
        [DefaultValue("")]
        public string DefaultWorkspaceSystemName { get; set; } = "";

        /// <summary>
        /// With no default value given, the serializer writes this attribute even when it is 0,
        /// which is also its value when the XML leaves it out.
        /// </summary>
        [XmlAttribute]
        public int MergeOrder { get; set; }
    }
}
