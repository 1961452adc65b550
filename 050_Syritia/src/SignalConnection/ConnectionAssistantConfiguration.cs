using System.ComponentModel;
using System.Xml;
using System.Xml.Serialization;
using Syritia.Components;

namespace Syritia.SignalConnection
{
    /// <summary>
    /// Configuration structure that contains information about the connection assistant component.
    /// </summary>
    /// <remarks>
    /// It is possible to configure which <see cref="SignalProviderCombination"/> this
    /// connection assistant shall support.
    /// </remarks> 
    [XmlRoot("ConnectionAssistant")]
    public class ConnectionAssistantConfiguration : SyritiaComponentConfigurationListItem
    {
        /// <summary>
        /// Starts empty, so the attribute is omitted from the XML until a component is named.
        /// </summary>
        private string componentName = "";

        #region Properties

        /// <summary>
        /// Name of the component that implements <see cref="IConnectionAssistant" />.
        /// </summary>
        [XmlAttribute]
        [DefaultValue("")]
        [Description("Name of the component that implements IConnectionAssistant.")]
        [Category("General")]
        public string ComponentName
        {
            get { return this.componentName; }
            set { this.componentName = value; }
        }

        #endregion
    }
}
