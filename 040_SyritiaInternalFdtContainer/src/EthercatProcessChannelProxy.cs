namespace Syritia.Internal.Fdt.Container
{
    using System;
    using System.Diagnostics;

    using Syritia.Fdt.Container;
    using Syritia.Fdt.Container.XmlWrapper;
    using Syritia.Internal.Fdt.Container.Manager;

    using Jigfdt.Fdt100;

    /// <summary>
    /// Definition of Ethercat Process Channel Proxy
    /// </summary>
    [Serializable]
    public class EthercatProcessChannelProxy : ProcessChannelProxy
    {
        /// <summary>
        /// Stays null when CreateInstance throws ArgumentNullException in the constructor; the
        /// overrides below then return null or Unknown.
        /// </summary>
        private Syritia.Internal.Fdt.Container.XmlWrapper.FdtEthercatChannelParameters fdtEthercatChannelParameters;

        /// <summary>
        /// get fdt ethercat channel information
        /// </summary>
        public override Syritia.Fdt.Container.XmlWrapper.IFdtChannelType FdtChannelType
        {
            get
            {
                if (this.fdtEthercatChannelParameters != null)
                {
                    return this.fdtEthercatChannelParameters.FdtChannelType;
                }

                return null;
            }
        }

        /// <summary>
        /// get fdt ethercat channel data
        /// </summary>
        public override Syritia.Fdt.Container.XmlWrapper.IFdtChannelData FdtChannelData
        {
            get
            {
                if (this.fdtEthercatChannelParameters != null)
                {
                    return this.fdtEthercatChannelParameters.FdtChannelData;
                }

                return null;
            }
        }

        /// <summary>
        /// get channel type
        /// </summary>
        public override Syritia.Fdt.Container.ChannelType ChannelType
        {
            get
            {
                if (this.fdtEthercatChannelParameters != null)
                {
                    return this.fdtEthercatChannelParameters.ChannelType;
                }

                return Syritia.Fdt.Container.ChannelType.Unknown;
            }
        }

        /// <summary>
        /// get schema version
        /// </summary>
        public override double? SchemaVersion
        {
            get
            {
                if (this.fdtEthercatChannelParameters != null)
                {
                    return this.fdtEthercatChannelParameters.SchemaVersion;
                }

                return null;
            }
        }

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="owner">syritiaFdtContainer</param>
        /// <param name="dtmProxy">dtm proxy object</param>
        /// <param name="fdtChannelTypeInformation">Fdt channel type information</param>
        /// <param name="fdtChannel">Fdt channel object</param>
        /// <param name="channelPath">channel path</param>
        /// <param name="name">name for this object</param>
        /// <param name="channelIndex">Fdt channel index</param>
        public EthercatProcessChannelProxy(ISyritiaFdtContainer owner, IDtmProxy dtmProxy, FdtChannelTypeInformation fdtChannelTypeInformation, IFdtChannel fdtChannel, string channelPath, string name, int channelIndex)
            : base(owner, dtmProxy, fdtChannelTypeInformation, fdtChannel, channelPath, name, channelIndex)
        {
            try
            {
                // The failure is logged and the object is still built, so callers must cope with
                // null channel data.
                this.fdtEthercatChannelParameters = Syritia.Internal.Fdt.Container.XmlWrapper.FdtEthercatChannelParameters.CreateInstance(this, null, fdtChannelTypeInformation, false);
            }
            catch (ArgumentNullException ex)
            {
                // Logs through ProjectNode's trace source rather than one declared in this class.
                TraceWrapper.WriteMessageToLog(ProjectNode.traceSource, this.resourceManager, "ArgumentNullException", ex.Message, TraceEventType.Error);
            }
        }

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="owner">syritiaFdtContainer</param>
        /// <param name="dtmProxy">dtm proxy object</param>
        /// <param name="fdtChannelTypeInformation">Fdt channel type information</param>
        /// <param name="fdtChannel">Fdt channel object</param>
        /// <param name="channelPath">channel path</param>
        /// <param name="channelIndex">Fdt channel index</param>
        public EthercatProcessChannelProxy(ISyritiaFdtContainer owner, DtmProxy dtmProxy, FdtChannelTypeInformation fdtChannelTypeInformation, IFdtChannel fdtChannel, string channelPath, int channelIndex)
            : this(owner, dtmProxy, fdtChannelTypeInformation, fdtChannel, channelPath, null, channelIndex)
        {
        }

        /// <summary>
        /// Constructor for Clone
        /// </summary>
        /// <param name="ethercatProcessChannelProxy">'template' for cloning</param>
        /// <param name="idTag">ID tag</param>
        /// <param name="systemTag">System tag</param>
        /// <param name="duplicateChildren">if true then also the children were cloned</param>
        public EthercatProcessChannelProxy(EthercatProcessChannelProxy ethercatProcessChannelProxy, object idTag, string systemTag, bool duplicateChildren)
            : base(ethercatProcessChannelProxy, idTag, systemTag, duplicateChildren)
        {
            // The parameters are cloned so the copy does not share channel data with its template;
            // a template whose parameters are null yields a copy with null parameters.
            this.fdtEthercatChannelParameters = ethercatProcessChannelProxy.fdtEthercatChannelParameters?.Clone() as Syritia.Internal.Fdt.Container.XmlWrapper.FdtEthercatChannelParameters;
        }

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="ethercatProcessChannelProxy">ethercat process channel proxy</param>
        /// <param name="idTag">id tag</param>
        /// <param name="duplicateChildren">if true then also the children were cloned</param>
        public EthercatProcessChannelProxy(EthercatProcessChannelProxy ethercatProcessChannelProxy, object idTag, bool duplicateChildren)
            : base(ethercatProcessChannelProxy, idTag, duplicateChildren)
        {
            this.fdtEthercatChannelParameters = ethercatProcessChannelProxy.fdtEthercatChannelParameters?.Clone() as Syritia.Internal.Fdt.Container.XmlWrapper.FdtEthercatChannelParameters;
        }

        /// <summary>
        /// InternalClone method, this function will copy the channel proxy
        /// </summary>
        /// <param name="idTag">ID tag</param>
        /// <param name="systemTag">System tag</param>
        /// <param name="duplicateChildren">if true then also the children were cloned</param>
        /// <returns>Return the cloned channel proxy object</returns>
        internal override object InternalClone(object idTag, string systemTag, bool duplicateChildren)
        {
            // Overridden so cloning through the base class yields an EthercatProcessChannelProxy
            // with copied EtherCAT parameters.
            return new EthercatProcessChannelProxy(this, idTag, systemTag, duplicateChildren);
        }
    }
}
