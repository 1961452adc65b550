using System;
using System.ComponentModel;
using System.Xml;
using System.Xml.Serialization;
using Syritia.Components;

namespace Syritia.SignalConnection
{
    /// <summary>
    /// Configuration structure that contains information about multiple signal providers.
    /// The root tag of the XML element is SignalProvider. The element can contain
    /// following fields:
    /// 
    /// <para>
    /// <b>Name=string</b> Name of the component instance that is used for
    /// the SignalProvider. This field may not be emtpy. 
    /// </para>
    /// 
    /// <para>
    /// <b>SystemName=string</b> System name of the component instance that is used for
    /// the SignalProvider. This fields may not be empty.
    /// </para>
    /// 
    /// <para>
    /// <b>MergeOrder=int</b> Indicates the order in which multiple signal providers are
    /// merged and displayed in the Connection Assistant. This field is optional. If it is
    /// set, then IOs of the signal provider are displayed above those of SignalProviders
    /// with a higher merge order. Signal providers with a lower merge order are displayed
    /// higher in the Connection Assistant. If this value is not set, then
    /// 9999 is used as default value by HWC.
    /// Example: The following configuration can be used to display H2A signals above SimDWC
    /// signals.
    /// <SignalProvider Name="Syritia.SignalConnection.SignalProvider" SystemName="H2ASignalProvider" DisplayName="H2A" MergeOrder="1" />
    /// <SignalProvider Name="Syritia.SignalConnection.SignalProvider" SystemName="SimDWCBSignalProviderPLC" DisplayName="SimDWC" MergeOrder="2" />
    /// </para>
    /// 
    /// <para>
    /// <b>DisplayName=string</b> Display name of the ISignalProvider for display in HWC.
    /// This fields is optional. If not defined then the SystemName is used by HWC as default value.
    /// Is intended for use language specific and/or other unambiguous display names.
    /// </para>
    /// </summary>
    [XmlRoot("SignalProvider")]
    public class SignalProviderConfiguration : SyritiaComponentConfigurationListItem, IComparable<SignalProviderConfiguration>
    {
        private string componentName = "";

        private string systemName = "";

        private string displayName = "";

        /// <summary>
        /// This matches the DefaultValue(9999) on MergeOrder, so the default is not serialized.
        /// </summary>
        private int mergeOrder = 9999; // higher value than default value defined in HWC(FuncMapping)

        #region Properties

        /// <summary>
        /// Name of the component that implements <see cref="ISignalProvider">ISignalProvider</see>.
        /// </summary>
        [XmlAttribute]
        [DefaultValue("")]
        [Description("Name of the component that implements ISignalProvider.")]
        [Category("General")]
        public string ComponentName
        {
            get { return componentName; }
            set { componentName = value; }
        }

        /// <summary>
        /// SystemName of the ISignalProvider.
        /// </summary>
        [XmlAttribute]
        [DefaultValue("")]
        [Description("System name of the ISignalProvider.")]
        [Category("General")]
        public string SystemName
        {
            get { return systemName; }
            set { systemName = value; }
        }

        /// <summary>
        /// Display name (e.g. language specific)  of the ISignalProvider.
        /// Gets the systemname if none is specified.
        /// </summary>
        [XmlAttribute]
        [DefaultValue("")]
        [Description("Display name of the ISignalProvider (Default is SystemName).")]
        [Category("General")]
        public string DisplayName
        {
            get 
            {
                // An empty display name falls back to the system name.
                if (string.IsNullOrEmpty(displayName))
                {
                    return systemName;
                }
                return displayName; 
            }
            set 
            {
                // Setting the display name equal to the system name stores an empty string
                // instead, which keeps the attribute out of the XML. The getter still returns the
                // system name. If SystemName changes later, the display follows it.
                if (value == systemName)
                {
                    displayName = ""; // no need to serialize same info twice
                }
                else
                {
                    displayName = value; 
                }
            }
        }

        /// <summary>
        /// Merge order of the ISignalProvider.
        /// </summary>
        [XmlAttribute]
        [DefaultValue(9999)]
        [Description("Merge order of the ISignalProvider.")]
        [Category("General")]
        public int MergeOrder
        {
            get { return mergeOrder; }
            set { mergeOrder = value; }
        }
        #endregion

        #region IComparable<SignalProviderConfiguration> Member

        /// <summary>
        /// Orders by MergeOrder only, ascending, so a lower value is listed first. Equal orders
        /// compare as 0, so this alone gives no stable order.
        /// </summary>
        public int CompareTo(SignalProviderConfiguration other)
        {
            if (other == null)
            {
                throw new ArgumentNullException("other");
            }

            if (this.mergeOrder < other.MergeOrder)
            {
                return -1;
            }
            else if (this.mergeOrder > other.MergeOrder)
            {
                return 1;
            }
            else
            {
                return 0;
            }
        }
        #endregion;
    }
}
