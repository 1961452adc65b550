/*
 * Represents one communication channel of a DTM inside the project tree and forwards channel work
 * to FdtMethodWrapper. The proxy is built from a live channel object, which gives the channel path
 * used as its name and as the part that survives serialization. Every Add overload funnels into
 * the one taking a position and a list of id tags, which checks CanAdd before handing the DTM to
 * AddDtmTo. Scanning and aborting a scan share the container's InvokeIdObjectManager, which keys
 * invoke ids by this proxy. Parameters travel as XML text, optionally wrapped in
 * FdtChannelParameters.
 */
namespace Syritia.Internal.Fdt.Container
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;

    using Jigfdt.Fdt100;
    using Syritia.Fdt.Container;
    using Syritia.Fdt.Container.XmlWrapper;
    using Syritia.Internal.Fdt.Container.XmlWrapper;

    /// <summary>
    /// Proxy of a communication channel of a DTM: the DTMs below it reach their devices through
    /// it, so it takes children whose bus categories require the bus it offers. The channel object
    /// of the DTM is not saved with the project; CreateChannels gives it back when the DTM is
    /// created again.
    /// </summary>
    [Serializable]
    public class FdtChannelProxy : ProjectNode, IFdtChannelProxy
    {
        /// <summary>
        /// Serialized, unlike the fields below, so it is what identifies the channel once the
        /// project is loaded again.
        /// </summary>
        private string channelPath;

        /// <summary>
        /// Not serialized: after loading, this stays null until the internal setter assigns it.
        /// </summary>
        [NonSerialized]
        private IChannelFunctions functions;
        /// <summary>
        /// Not serialized: read it through FdtChannel, whose setter also keeps encapsulatedObject
        /// in step.
        /// </summary>
        [NonSerialized]
        internal IFdtChannel fdtChannel;
        [NonSerialized]
        private bool fdtChannelUpdateRequired;

        /// <summary>
        /// A channel of the DTM: its path names it, and it offers the given bus categories.
        /// </summary>
        public FdtChannelProxy(ISyritiaFdtContainer owner, DtmProxy dtmProxy, IFdtChannel fdtChannel, IList<IBusCategory> busCategories)
            : base(owner)
        {
            // StateMachine and CanAddAny both depend on this parent link.
            this.parent = dtmProxy;
            this.FdtChannel = fdtChannel;
            // Display name and original name both start as the channel path.
            this.channelPath = fdtChannel.GetChannelPath();
            this.name = this.channelPath;
            this.originalName = this.channelPath;
            foreach (IBusCategory busCategory in busCategories)
            {
                // Each category is cloned, so later changes to the caller's list or its items do
                // not reach this proxy.
                this.busCategories.Add((IBusCategory)busCategory.Clone());
            }
        }

        /// <summary>
        /// Used by Clone; only channelPath is copied here, so the clone's channel object and
        /// functions stay null until they are assigned.
        /// </summary>
        protected FdtChannelProxy(FdtChannelProxy fdtChannelProxy, object idTag, bool duplicateChildren)
            : base(fdtChannelProxy, idTag, duplicateChildren)
        {
            this.channelPath = fdtChannelProxy.channelPath;
        }

        [Browsable(false)]
        public IChannelFunctions Functions
        {
            get { return this.functions; }
            internal set { this.functions = value; }
        }

        public string ChannelPath
        {
            get { return this.channelPath; }
            internal set { this.channelPath = value; }
        }

        /// <summary>
        /// The channel object of the DTM.
        /// </summary>
        internal IFdtChannel FdtChannel
        {
            get { return this.fdtChannel; }
            set
            {
                this.fdtChannel = value;
                // Writing the field fdtChannel directly would leave encapsulatedObject pointing at
                // the old object.
                this.encapsulatedObject = value;
            }
        }

        internal bool FdtChannelUpdateRequired
        {
            get { return this.fdtChannelUpdateRequired; }
            set { this.fdtChannelUpdateRequired = value; }
        }

        /// <summary>
        /// A channel shares the state machine of its DTM.
        /// </summary>
        [Browsable(false)]
        public override IStateMachine StateMachine
        {
            // With no parent DTM there is no state machine, and null is returned.
            get { return this.parent == null ? null : this.parent.StateMachine; }
        }

        public override NodeType GetNodeType()
        {
            return NodeType.FdtChannelProxy;
        }

        public override bool CanAddAny(ref string reason)
        {
            // Returns false without filling reason when this proxy or its parent is unusable, or
            // when there is no parent.
            return this.IsUsable && this.parent != null && this.parent.IsUsable;
        }

        public void Add(IDtmProxy child, int position, IList<object> idTags, bool isNewInstance)
        {
            // CanAdd may fill this, and it becomes the exception message.
            string reason = string.Empty;
            if (child == null)
            {
                throw new ArgumentNullException("child");
            }
            if (!CanAdd(child, ref reason))
            {
                throw new InvalidOperationException(reason);
            }
            FdtMethodWrapper.AddDtmTo(this, (DtmProxy)child, position, idTags, isNewInstance);
            // Reached only if AddDtmTo did not throw.
            IsDirty = true;
        }

        public void Add(IDtmProxy child, int position, object idTag, bool isNewInstance)
        {
            // Even a null idTag becomes a one-element list.
            Add(child, position, new List<object> { idTag }, isNewInstance);
        }

        public void Add(IDtmProxy child, IList<object> idTags, bool isNewInstance)
        {
            // When no position is given, -1 is passed on to AddDtmTo.
            Add(child, -1, idTags, isNewInstance);
        }

        public void Add(IDtmProxy child, object idTag, bool isNewInstance)
        {
            Add(child, -1, new List<object> { idTag }, isNewInstance);
        }

        public void Add(IDtmProxy child, int position, bool isNewInstance)
        {
            // An empty list stands for no id tags.
            Add(child, position, new List<object>(0), isNewInstance);
        }

        public void Add(IDtmProxy child, bool isNewInstance)
        {
            Add(child, -1, new List<object>(0), isNewInstance);
        }

        /// <summary>
        /// Asks the DTM of the channel to scan its bus; the result comes as OnScanResponse.
        /// </summary>
        public bool ScanChannelTopology()
        {
            SyritiaFdtContainer container = (SyritiaFdtContainer)this.syritiaFdtContainer;
            // The id is registered against this proxy, so AbortScanChannelTopology can find it
            // later.
            string invokeId = container.InvokeIdObjectManager.CreateInvokeIdForNewEntry(this);
            return FdtMethodWrapper.TopologyScanRequest(this, invokeId);
        }

        public bool AbortScanChannelTopology()
        {
            SyritiaFdtContainer container = (SyritiaFdtContainer)this.syritiaFdtContainer;
            bool result = false;
            // Every pending id gets a cancel request; |= does not short-circuit, and the result is
            // true if any cancel returned true, or false when none are pending.
            foreach (string invokeId in container.InvokeIdObjectManager.GetInvokeIds(this))
            {
                result |= FdtMethodWrapper.FdtChannelScanCancelAction(this, invokeId);
            }
            return result;
        }

        public IDeviceList SetChildrenAddresses(IDeviceList deviceList)
        {
            return FdtMethodWrapper.SetChildrenAddresses(this, deviceList);
        }

        public IFdtChannelParameters GetParameters()
        {
            string parameters = GetParametersAsString();
            // An empty or null parameter string gives null instead of a parsed object.
            return string.IsNullOrEmpty(parameters) ? null : FdtChannelParameters.CreateInstance(parameters, null, this, false);
        }

        public string GetParametersAsString()
        {
            return FdtMethodWrapper.FdtChannelGetChannelParameters(this);
        }

        public bool SetParameters(IFdtChannelParameters fdtChannelParameters)
        {
            // A null argument returns false without calling the DTM; otherwise its ToString text
            // is sent.
            return fdtChannelParameters != null && SetParameters(fdtChannelParameters.ToString());
        }

        public bool SetParameters(string fdtXmlDocument)
        {
            return FdtMethodWrapper.FdtChannelSetChannelParameters(this, fdtXmlDocument);
        }

        public override object Clone(object idTag, bool duplicateChild)
        {
            return new FdtChannelProxy(this, idTag, duplicateChild);
        }
    }
}
