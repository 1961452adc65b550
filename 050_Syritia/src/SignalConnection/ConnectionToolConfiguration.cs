using System.ComponentModel;
using System.Xml;
using System.Xml.Serialization;
using Syritia.Components;

namespace Syritia.SignalConnection
{
    /// <summary>
    /// Configuration structure that contains information about the connection tool component.
    /// </summary>
    [XmlRoot("ConnectionToolConfiguration")]
    public class ConnectionToolConfiguration : SyritiaComponentConfiguration
    {
        /// <summary>
        /// Defaults to "General", matching DefaultValue, so the default is not written to the XML.
        /// </summary>
        private string messageLogSystemName = "General";

        #region Properties

        /// <summary>
        /// Message log definition for connection tool messages.
        /// </summary>
        [XmlAttribute]
        [DefaultValue("General")]
        [Description("Message log definition for connection tool messages.")]
        [Category("General")]
        public string MessageLogSystemName
        {
            get { return this.messageLogSystemName; }
            set { this.messageLogSystemName = value; }
        }

        #endregion
    }
}
