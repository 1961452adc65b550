using System;
using System.Collections.Generic;
using System.Diagnostics;
using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;
using Jigfdt.Fdt100;
using Syritia.Internal.Fdt.Container.XmlWrapper;

// ReSharper disable once CheckNamespace
namespace Syritia.Internal.Fdt.Container
{
   /// <summary>
   /// Abstract project-tree node for one process channel of a device; subclasses hold the
   /// bus-specific channel parameters and supply the clone, while this class routes parameter
   /// access and cloning onto the execution thread when the caller is on another thread.
   /// </summary>
   [Serializable]
    public abstract class ProcessChannelProxy : ProjectNode, IProcessChannelProxy
    {
        /// <summary>
        /// Gets the fdt channel type.
        /// </summary>
        /// <value>The fdt channel type.</value>
        public abstract IFdtChannelType FdtChannelType { get; }

        /// <summary>
        /// Gets the fdt channel data.
        /// </summary>
        /// <value>The fdt channel data.</value>
        public abstract IFdtChannelData FdtChannelData { get; }

        /// <summary>
        /// Gets the type of the channel.
        /// </summary>
        /// <value>The type of the channel.</value>
        public abstract ChannelType ChannelType { get; }

        /// <summary>
        /// Gets the schema version.
        /// </summary>
        /// <value>The schema version.</value>
        public abstract double? SchemaVersion { get; }

        /// <summary>
        /// Clones the node.
        /// </summary>
        /// <param name="idTag">The id tag.</param>
        /// <param name="systemTag">The system tag.</param>
        /// <param name="duplicateChildren">if set to <c>true</c> [duplicate children].</param>
        /// <returns>Object.</returns>
        internal abstract object InternalClone(object idTag, string systemTag, bool duplicateChildren);

        
        /// <summary>
        /// The live channel interface is not serialized, so after deserialization this field is
        /// null until it is set again.
        /// </summary>
        [NonSerialized]
        private IFdtChannel fdtChannel;

        /// <summary>
        /// Gets or sets the channel path.
        /// </summary>
        /// <value>The channel path.</value>
        public string ChannelPath
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.ChannelPath.Get", TraceEventType.Verbose);      
                return channelPath; 
            }
            set 
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.ChannelPath.Set", TraceEventType.Verbose);          
                channelPath = value; 
            }
        }

        private string channelPath;

        /// <summary>
        /// Gets or sets the index of the child.
        /// </summary>
        /// <value>The index of the child.</value>
        internal int IndexOfChild
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.IndexOfChild.Get", TraceEventType.Verbose);          
                return indexOfChild;
            }
            set
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.IndexOfChild.Set", TraceEventType.Verbose);          
                indexOfChild = value;
            }
        }

        /// <summary>
        /// Not serialized, so a deserialized channel always comes back with index 0 until it is
        /// assigned again.
        /// </summary>
        [NonSerialized]
        private int indexOfChild;

        /// <summary>
        /// Gets or sets a value indicating whether [FDT channel update required].
        /// </summary>
        /// <value><c>true</c> if [FDT channel update required]; otherwise, <c>false</c>.</value>
        internal bool FdtChannelUpdateRequired  
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.FdtChannelUpdateRequired.Get", TraceEventType.Verbose);          
                return fdtChannelUpdateRequired; 
            }
            set
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.FdtChannelUpdateRequired.Set", TraceEventType.Verbose);          
                fdtChannelUpdateRequired = value; 
            }   
        }

        /// <summary>
        /// Not serialized, so after deserialization the flag is always false.
        /// </summary>
        [NonSerialized]
        private bool fdtChannelUpdateRequired;

        /// <summary>
        /// Gets the state machine.
        /// </summary>
        /// <value>The state machine.</value>
        public override IStateMachine StateMachine
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.StateMachine.Get", TraceEventType.Verbose);          
                // A channel has no state machine of its own and reports its parent's; with no
                // parent this is null.
                return Parent?.StateMachine;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ProcessChannelProxy"/> class.
        /// </summary>
        protected ProcessChannelProxy() 
        {
            // Starts as an empty string rather than null, so readers of ChannelPath never see null
            // from this constructor.
            channelPath = string.Empty;
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="ProcessChannelProxy"/> class.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="dtmProxy">The DTM proxy.</param>
        /// <param name="fdtChannelTypeInformation">The fdt channel type information.</param>
        /// <param name="fdtChannel">The fdt channel.</param>
        /// <param name="channelPath">The channel path.</param>
        /// <param name="name">The name.</param>
        /// <param name="channelIndex">Index of the channel.</param>
        protected ProcessChannelProxy(ISyritiaFdtContainer owner, IDtmProxy dtmProxy, FdtChannelTypeInformation fdtChannelTypeInformation, IFdtChannel fdtChannel, string channelPath, string name, int channelIndex)
            : base(owner)
        {
            // Any failed argument check is only logged and the constructor returns, so the object
            // still exists half-initialized and callers must not assume every field was set.
            try
            {
                // The parent is assigned before the null check, so a null DTM proxy leaves the
                // parent null rather than throwing to the caller.
                parent = dtmProxy;
                if (dtmProxy == null)
                    throw new ArgumentNullException(nameof(dtmProxy));

                if (fdtChannelTypeInformation == null)
                    throw new ArgumentNullException(nameof(fdtChannelTypeInformation));

                // The checks run in order and stop at the first failure, so a later field is left
                // unset when an earlier argument is null; for example, a null channel leaves
                // channelPath, the bus category and the name unset.
                this.fdtChannel = fdtChannel;
                if (this.fdtChannel == null)
                    throw new ArgumentNullException(nameof(fdtChannel));

                this.channelPath = channelPath;
                // An empty path is rejected the same way as a null one.
                if (string.IsNullOrEmpty(this.channelPath))
                    throw new ArgumentNullException(nameof(channelPath));
               
                // Only the bus category of the given type information is added, and only when all
                // checks above pass.
                busCategories.Add(fdtChannelTypeInformation.BusCategory);
                this.name = name;
                indexOfChild = channelIndex;
                fdtChannelUpdateRequired = false;
            }
            catch (ArgumentNullException ex)
            {    
                // ReSharper disable once LocalizableElement
                TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException", ex.Message, TraceEventType.Error);
                // The exception is swallowed here, so a subclass constructor still runs its own
                // body after a failed check.
                return;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ProcessChannelProxy"/> class.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="dtmProxy">The DTM proxy.</param>
        /// <param name="fdtChannelTypeInformation">The fdt channel type information.</param>
        /// <param name="fdtChannel">The fdt channel.</param>
        /// <param name="channelPath">The channel path.</param>
        /// <param name="channelIndex">Index of the channel.</param>
        protected ProcessChannelProxy(ISyritiaFdtContainer owner, IDtmProxy dtmProxy, FdtChannelTypeInformation fdtChannelTypeInformation, IFdtChannel fdtChannel, string channelPath, int channelIndex)
            : this(owner, dtmProxy, fdtChannelTypeInformation, fdtChannel, channelPath, null, channelIndex)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ProcessChannelProxy"/> class.
        /// </summary>
        /// <param name="processChannelProxy">The process channel proxy.</param>
        /// <param name="idTag">The id tag.</param>
        /// <param name="systemTag">The system tag.</param>
        /// <param name="duplicateChildren">if set to <c>true</c> [duplicate children].</param>
        public ProcessChannelProxy(ProcessChannelProxy processChannelProxy, object idTag, string systemTag, bool duplicateChildren)
            : base(processChannelProxy, idTag, systemTag, duplicateChildren)
        {
            // The copy constructors never copy the channel path from the source, so a clone always
            // starts with an empty path.
            channelPath = string.Empty;
        }
 
        /// <summary>
        /// Initializes a new instance of the <see cref="ProcessChannelProxy"/> class.
        /// </summary>
        /// <param name="processChannelProxy">The process channel proxy.</param>
        /// <param name="idTag">The id tag.</param>
        /// <param name="duplicateChildren">if set to <c>true</c> [duplicate children].</param>
        public ProcessChannelProxy(ProcessChannelProxy processChannelProxy, object idTag, bool duplicateChildren)
            : base(processChannelProxy, idTag, duplicateChildren)
        {
            channelPath = string.Empty;
        }

        /// <summary>
        /// Gets the parameters.
        /// </summary>
        /// <returns>IFdtChannelParameters.</returns>
        public IFdtChannelParameters GetParameters()
        {
            IFdtChannelParameters fdtChannelParameters;

            // When the caller is not on the execution thread, the call is queued through the
            // execution manager and the result is cast back; a result of another type comes back
            // as null.
            if (methodExecutionManager.InvokeRequired)
            {              
                // The queued overload takes no arguments, so an empty array is passed.
                object[] methodParameters = new object[0];
                fdtChannelParameters = methodExecutionManager.AddMethodQuery(InternalGetParameters, methodParameters) as IFdtChannelParameters;
            }
            else
            {
                fdtChannelParameters = InternalGetParameters();
            }
            return fdtChannelParameters;
        }

        /// <summary>
        /// Gets the parameters as string.
        /// </summary>
        /// <returns>System.String.</returns>
        public string GetParametersAsString()
        {
            string parametersAsString;  
            
            if (methodExecutionManager.InvokeRequired)
            {
                object[] methodParameters = new object[0];
                parametersAsString = methodExecutionManager.AddMethodQuery(InternalGetParametersAsString, methodParameters) as string;
            }
            else
            {
                parametersAsString = InternalGetParametersAsString();
            }
            return parametersAsString;
        }

        /// <summary>
        /// Sets the parameters.
        /// </summary>
        /// <param name="fdtChannelParameters">The fdt channel parameters.</param>
        /// <returns>true on success, otherwise false.</returns>
        public bool SetParameters(IFdtChannelParameters fdtChannelParameters)
        {
            // Nullable because the queued call returns object; a null or failed result is mapped
            // to false.
            bool? result;
            
            if (methodExecutionManager.InvokeRequired)
            {
                object[] methodParameters = { fdtChannelParameters };
                // This chooses the object[] overload of InternalSetParameters, which picks the
                // typed overload from the runtime type of the first element.
                result = (bool?)methodExecutionManager.AddMethodQuery(InternalSetParameters, methodParameters);
                // A null from the queue, such as a failed or cancelled query, is reported as false
                // rather than throwing on .Value.
                if (result == null)
                    result = false;
            }
            else
            {            
                result = InternalSetParameters(fdtChannelParameters);
            }
            return result.Value;
        }
        
        /// <summary>
        /// Sets the parameters.
        /// </summary>
        /// <param name="fdtXmlDocument">The FDT XML document.</param>
        /// <returns>true on success, otherwise false.</returns>
        public bool SetParameters(string fdtXmlDocument)
        {
            // Same pattern as the overload above, but carries an XML string; the queued path
            // returns false for a null or empty string without calling the wrapper.
            bool? result;

            if (methodExecutionManager.InvokeRequired)
            {
                object[] methodParameters = { fdtXmlDocument };
                result = (bool?)methodExecutionManager.AddMethodQuery(InternalSetParameters, methodParameters);
                if (result == null)
                    result = false;
            }
            else
            {
                result = InternalSetParameters(fdtXmlDocument);
            }
            return result.Value;
        }

        /// <summary>
        /// Disposes the encapsulated object.
        /// </summary>
        public override void DisposeEncapsulatedObject()
        {
        }

        /// <summary>
        /// Gets the type of the node.
        /// </summary>
        /// <returns>The <see cref="NodeType">type</see> of the node.</returns>
        public override NodeType GetNodeType()
        {
            return NodeType.FdtChannel;
        }

        /// <summary>
        /// Removes the specified child.
        /// </summary>
        /// <param name="child">The child.</param>
        /// <param name="removeChildren">if set to <c>true</c> [remove children].</param>
        /// <param name="disposeRemoved">if set to <c>true</c> [dispose removed].</param>
        /// <returns>true on success, otherwise false.</returns>
        /// <exception cref="System.NotSupportedException"></exception>
        public override bool Remove(IProjectNode child, bool removeChildren, bool disposeRemoved)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Connects this instance.
        /// </summary>
        /// <returns>true on success, otherwise false.</returns>
        /// <exception cref="System.NotSupportedException"></exception>
        public override bool Connect()
        {
            throw new NotSupportedException();               
        }

        /// <summary>
        /// Disconnects this instance.
        /// </summary>
        /// <returns>true on success, otherwise false.</returns>
        /// <exception cref="System.NotSupportedException"></exception>
        public override bool Disconnect()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Disconnects the specified cancelled proxy.
        /// </summary>
        /// <param name="cancelledProxy">The cancelled proxy.</param>
        /// <param name="disconnectAll">if set to <c>true</c> [disconnect all].</param>
        /// <returns>The number of disconnected proxies, otherwise (-1).</returns>
        /// <exception cref="System.NotSupportedException"></exception>
        public override int Disconnect(out IDtmProxy cancelledProxy, bool disconnectAll)
        {
            throw new NotSupportedException();      
        }

        /// <summary>
        /// Uploads this instance.
        /// </summary>
        /// <returns>true on success, otherwise false.</returns>
        /// <exception cref="System.NotSupportedException"></exception>
        public override bool Upload()
        {
            throw new NotSupportedException();                    
        }

        /// <summary>
        /// Downloads this instance.
        /// </summary>
        /// <returns>true on success, otherwise false.</returns>
        /// <exception cref="System.NotSupportedException"></exception>
        public override bool Download()
        {
            throw new NotSupportedException();                     
        }

        /// <summary>
        /// Aborts this instance.
        /// </summary>
        /// <returns>true on success, otherwise false.</returns>
        /// <exception cref="System.NotSupportedException"></exception>
        public override bool Abort()
        {
            throw new NotSupportedException(); 
        }

        /// <summary>
        /// Clones the node.
        /// </summary>
        /// <param name="idTag">The id tag.</param>
        /// <param name="systemTag">The system tag.</param>
        /// <param name="duplicateChild">if set to <c>true</c> [duplicate child].</param>
        /// <returns>Object.</returns>
        public override object Clone(object idTag, string systemTag, bool duplicateChild)
        {
            object clonedObject;

            // The three arguments are packed in the order that InternalClone(object[]) unpacks
            // them: id tag, system tag, then the duplicate flag.
            if (methodExecutionManager.InvokeRequired)
            {              
                object[] methodParameters = {idTag, systemTag, duplicateChild};
                clonedObject = methodExecutionManager.AddMethodQuery(InternalClone, methodParameters);
            }
            else
            {
                clonedObject = InternalClone(idTag, systemTag, duplicateChild);
            }
            return clonedObject;
        }

        /// <summary>
        /// Clones the node.
        /// </summary>
        /// <param name="idTag">The id tag.</param>
        /// <param name="duplicateChild">if set to <c>true</c> [duplicate child].</param>
        /// <returns>Object.</returns>
        public override object Clone(object idTag, bool duplicateChild)
        {
            // The given id tag is passed on with a null system tag.
            return Clone(idTag, null, duplicateChild);
        }

        /// <summary>
        /// Clones the node.
        /// </summary>
        /// <param name="duplicateChild">if set to <c>true</c> [duplicate child].</param>
        /// <returns>Object.</returns>
        public override object Clone(bool duplicateChild)
        {
            // Uses this node as the id tag and a null system tag.
            return Clone(this, null, duplicateChild);
        }

        /// <summary>
        /// Clones the node.
        /// </summary>
        /// <returns>Object.</returns>
        public override object Clone()
        {
            // Uses this node as the id tag and a null system tag, and always duplicates children.
            return Clone(this, null, true);
        }

        #region Helper methods
        /// <summary>
        /// Determines whether this instance can add.
        /// </summary>
        /// <param name="childBusCategories">The child bus categories.</param>
        /// <param name="reason">The reason.</param>
        /// <returns><c>true</c> if this instance can add; otherwise, <c>false</c>.</returns>
        internal override bool CanAddHelperMethod(IList<IBusCategory> childBusCategories, ref string reason)
        {
            // A channel never accepts children, whatever their bus categories are.
            return false;
        }

        /// <summary>
        /// Determines whether this instance [can remove] the specified child node.
        /// </summary>
        /// <param name="childNode">The child node.</param>
        /// <param name="reason">The reason.</param>
        /// <returns><c>true</c> if this instance [can remove] the specified child node; otherwise, <c>false</c>.</returns>
        internal override bool CanRemoveHelperMethod(IProjectNode childNode, ref string reason)
        {
            // Always false, which matches Remove throwing NotSupportedException.
            return false;
        }

        /// <summary>
        /// Tests if rename is allowed in a project tree control.
        /// </summary>
        /// <param name="reason">he reason why rename is disabled if null is returned.</param>
        /// <returns>True if rename is allowed.</returns>
        internal override bool CanRenameHelperMethod(ref string reason)
        {
            return false;
        }

        // ReSharper disable once UnusedParameter.Local
        /// <summary>
        /// Determines whether this instance [can copy] the specified reason.
        /// </summary>
        /// <param name="reason">The reason.</param>
        /// <returns><c>true</c> if this instance [can copy] the specified reason; otherwise, <c>false</c>.</returns>
        internal override bool CanCopyHelperMethod(ref string reason)
        {
            return false;
        }

        /// <summary>
        /// Determines whether this instance [can connect] the specified reason.
        /// </summary>
        /// <param name="reason">The reason.</param>
        /// <returns><c>true</c> if this instance [can connect] the specified reason; otherwise, <c>false</c>.</returns>
        internal override bool CanConnectHelperMethod(ref string reason)
        {
            return false;
        }

        /// <summary>
        /// Determines whether this instance [can disconnect] the specified reason.
        /// </summary>
        /// <param name="reason">The reason.</param>
        /// <returns><c>true</c> if this instance [can disconnect] the specified reason; otherwise, <c>false</c>.</returns>
        internal override bool CanDisconnectHelperMethod(ref string reason)
        {
            return false;
        }

        /// <summary>
        /// Determines whether this instance [can upload] the specified reason.
        /// </summary>
        /// <param name="reason">The reason.</param>
        /// <returns><c>true</c> if this instance [can upload] the specified reason; otherwise, <c>false</c>.</returns>
        internal override bool CanUploadHelperMethod(ref string reason)
        {
            return false;
        }

        /// <summary>
        /// Determines whether this instance [can download] the specified reason.
        /// </summary>
        /// <param name="reason">The reason.</param>
        /// <returns><c>true</c> if this instance [can download] the specified reason; otherwise, <c>false</c>.</returns>
        internal override bool CanDownloadHelperMethod(ref string reason)
        {
            return false;
        }

        /// <summary>
        /// Determines whether this instance [can abort] the specified reason.
        /// </summary>
        /// <param name="reason">The reason.</param>
        /// <returns><c>true</c> if this instance [can abort] the specified reason; otherwise, <c>false</c>.</returns>
        internal override bool CanAbortHelperMethod(ref string reason)
        {
            return false;
        }

        /// <summary>
        /// Determines whether this instance [can scan topology] the specified reason.
        /// </summary>
        /// <param name="reason">The reason.</param>
        /// <returns><c>true</c> if this instance [can scan topology] the specified reason; otherwise, <c>false</c>.</returns>
        internal override bool CanScanTopologyHelperMethod(ref string reason)
        {
            return false;
        }

        internal override bool CanScanTopologyHelperMethod2(ref string reason)
        {
            return false;
        }

        /// <summary>
        /// Determines whether this instance [can diagnosis] the specified reason.
        /// </summary>
        /// <param name="reason">The reason.</param>
        /// <returns><c>true</c> if this instance [can diagnosis] the specified reason; otherwise, <c>false</c>.</returns>
        internal override bool CanDiagnosisHelperMethod(ref string reason)
        {
            return false;
        }

        /// <summary>
        /// Internals the get parameters.
        /// </summary>
        /// <returns>The <see cref="IFdtChannelParameters"/> or <c>null</c>.</returns>
        internal IFdtChannelParameters InternalGetParameters()
        {
            // The DTM path has to be set up before the parameter read; the cast throws if the
            // parent is not a DtmProxy.
            FdtMethodWrapper.InitializePathToDtm((DtmProxy)Parent);
            IFdtChannelParameters fdtChannelParameters;

            string parametersAsString = InternalGetParametersAsString();
            // A null or empty answer is logged as a warning and turns into a null result instead
            // of an exception.
            if (string.IsNullOrEmpty(parametersAsString))
            {
                // ReSharper disable once LocalizableElement
                TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.DtmParametersAsString", TraceEventType.Warning);
                fdtChannelParameters = null;

            }
            else
            {
                // Parses the XML returned by the DTM into a parameters object that refers back to
                // this channel.
                fdtChannelParameters = FdtChannelParameters.CreateInstance(parametersAsString, null, this, false); 
            }
            
            return fdtChannelParameters;
        }

        /// <summary>
        /// Internals the get parameters.
        /// </summary>
        /// <param name="methodParameters">The method parameters.</param>
        /// <returns>The <see cref="IFdtChannelParameters"/> object or <c>null</c>.</returns>
        internal object InternalGetParameters(object[] methodParameters)
        {
            return InternalGetParameters();
        }
 
        /// <summary>
        /// Internals the get parameters as string.
        /// </summary>
        /// <returns>System.String.</returns>
        internal string InternalGetParametersAsString()
        {
            return FdtMethodWrapper.FdtChannelGetChannelParameters(this);
        }

        /// <summary>
        /// Internals the get parameters as string.
        /// </summary>
        /// <param name="methodParameters">The method parameters.</param>
        /// <returns>System.String.</returns>
        internal object InternalGetParametersAsString(object[] methodParameters)
        {
            return InternalGetParametersAsString();
        }

        /// <summary>
        /// Internals the set parameters.
        /// </summary>
        /// <param name="fdtXmlDocument">The FDT XML document.</param>
        /// <returns>true on success, otherwise false.</returns>
        internal bool InternalSetParameters(string fdtXmlDocument)
        {
            return FdtMethodWrapper.FdtChannelSetChannelParameters(this, fdtXmlDocument);        
        }

        /// <summary>
        /// Internals the set parameters.
        /// </summary>
        /// <param name="fdtChannelParameters">The fdt channel parameters.</param>
        /// <returns>true on success, otherwise false.</returns>
        internal bool InternalSetParameters(IFdtChannelParameters fdtChannelParameters)
        {
            // ReSharper disable once ExceptionNotDocumented
            // ReSharper disable once ExceptionNotDocumentedOptional
            // ReSharper disable once PossibleNullReferenceException
            return InternalSetParameters(fdtChannelParameters.ToString());
        }
       
        /// <summary>
        /// Internals the set parameters.
        /// </summary>
        /// <param name="methodParameters">The method parameters.</param>
        /// <returns>true on success, otherwise false.</returns>
        internal object InternalSetParameters(object[] methodParameters)
        {
            // Defaults to false, so an argument of any other type, or a null or empty string, is a
            // failure and the wrapper is never called.
            bool result = false;
            // The parameters-object form is tried first; a string falls through to the XML
            // overload.
            IFdtChannelParameters fdtChannelParameters = methodParameters[0] as IFdtChannelParameters;
            if (fdtChannelParameters != null)
            {
                result = InternalSetParameters(fdtChannelParameters);
            }
            else
            {
                string fdtXmlDocument = methodParameters[0] as string;
                if (!string.IsNullOrEmpty(fdtXmlDocument))
                {
                    result = InternalSetParameters(fdtXmlDocument);                
                }
            } 
            return result;
        }

        /// <summary>
        /// Internals the clone.
        /// </summary>
        /// <param name="methodParameters">The method parameters.</param>
        /// <returns>Object.</returns>
        internal object InternalClone(object[] methodParameters)
        {
            // The positions must match the array built in Clone: 0 is the id tag, 1 is the system
            // tag, 2 is the duplicate flag.
            object idTag = methodParameters[0];
            string systemTag = (string)methodParameters[1];
            // An unboxing cast, which throws if the third element is missing, null or not a bool.
            bool duplicateChildren = (bool)methodParameters[2];

            return InternalClone(idTag, systemTag, duplicateChildren);
        }
        #endregion
    }
}
