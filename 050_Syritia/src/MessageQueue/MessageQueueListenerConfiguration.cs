using System.ComponentModel;
using System.Xml;
using System.Xml.Serialization;
using Syritia.Components;

namespace Syritia.MessageQueue
{
    /// <summary>
    /// Definition of a component that implements <see cref="IMessageListener">IMessageListener</see>. The component Name has to
    /// be specified in order to define a IMessageListener.
    /// </summary>
    [XmlRoot("MessageQueueListener")]
    public class MessageQueueListenerConfiguration : SyritiaComponentConfigurationListItem
    {
        /// <summary>
        /// Starts empty rather than null, so the attribute matches its DefaultValue and is left out
        /// of the XML until a name is set.
        /// </summary>
        private string componentName = "";

        /// <summary>
        /// Same empty default as the component name, also omitted from the XML while unset.
        /// </summary>
        private string systemName = "";

        #region Properties

        /// <summary>
        /// Name of the component that implements <see cref="IMessageListener">IMessageListener</see>.
        /// </summary>
        [XmlAttribute]
        [DefaultValue("")]
        [Description("Name of the component that implements IMessageListener.")]
        [Category("General")]
        public string ComponentName
        {
            // No validation happens here. An empty name means no listener is defined, as the class
            // summary requires a name.
            get { return componentName; }
            set { componentName = value; }
        }

        /// <summary>
        /// SystemName of the IMessageListener.
        /// </summary>
        [XmlAttribute]
        [DefaultValue("")]
        [Description("System name of the IMessageListener.")]
        [Category("General")]
        public string SystemName
        {
            // Passes the stored value through unchanged, with no fallback to ComponentName.
            get { return systemName; }
            set { systemName = value; }
        }

        #endregion
    }
}
