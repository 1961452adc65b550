/*
 * Holds one jump resolver entry read from XML, pairing a protocol type with a component name as
 * attributes of a JumpResolver element. Validate checks both strings and records the outcome in
 * the base class's IsValid and ErrorMessage, and ToString gives a label for lists.
 */
using System.ComponentModel;
using System.Xml.Serialization;
using Syritia.UIFramework.Implementation;
using Syritia.Components;

namespace Syritia.UIFramework
{
    [XmlRoot("JumpResolver")]
    public class JumpResolverConfiguration : SyritiaComponentConfigurationListItem
    {
        /// <summary>Protocol type for this jump resolver.</summary>
        [XmlAttribute]
        [Description("The protocol type of the jump resolver.")]
        [DefaultValue("")]
        [SyritiaConfigurationKeyAttribute]
        public string ProtocolType
        {
            get { return protocolType; }
            set { protocolType = value; }
        }

        /// <summary>Component name for this jump resolver.</summary>
        [XmlAttribute]
        [Description("The component name of the jump resolver.")]
        [DefaultValue("")]
        [SyritiaConfigurationKeyAttribute]
        public string ComponentName
        {
            get { return componentName; }
            set { componentName = value; }
        }

        private string protocolType = "";
        private string componentName = "";

        public override void Validate()
        {
            // Both values are reset first so the previous run's result does not linger; each
            // failing check below then switches IsValid off.
            base.ErrorMessage = string.Empty;
            base.IsValid = true;

            if (string.IsNullOrEmpty(ProtocolType))
            {
                base.IsValid = false;
                base.ErrorMessage = "Protocol type is missing or empty.";
            }

            if (string.IsNullOrEmpty(ComponentName))
            {
                base.IsValid = false;
                // The text is appended rather than assigned, so when both strings are empty the
                // message holds the protocol text followed directly by this one.
                base.ErrorMessage += "Component name is missing or empty";
            }
        }

		///<summary>Returns the protocol type of the jump resolver.</summary>
		public override string ToString()
		{
			if(string.IsNullOrEmpty(ProtocolType))
				return base.ToString();
			else
				return ProtocolType;
		}
    }
}
