using System;
using System.Diagnostics;
using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;
using Jigfdt.Fdt100;
using Syritia.Internal.Fdt.Container.XmlWrapper;

// ReSharper disable once CheckNamespace
namespace Syritia.Internal.Fdt.Container
{
    /// <summary>
    /// Class ProfinetIOProcessChannelProxy.
    /// </summary>
    [Serializable]
    public class ProfinetIOProcessChannelProxy : ProcessChannelProxy
    {
        /// <summary>
        /// Gets the fdt profinet io channel type.
        /// </summary>
        /// <value>The fdt profinet io channel type.</value>
        public override IFdtChannelType FdtChannelType
        {
            // When creation of the parameters failed in the constructor, these getters fall back
            // to null or Unknown instead of throwing.
            get { return fdtProfinetIOChannelParameters == null ? null : fdtProfinetIOChannelParameters.FdtChannelType; }
        }

        /// <summary>
        /// Gets the fdt profinet io channel data.
        /// </summary>
        /// <value>The fdt profinet io channel data.</value>
        public override IFdtChannelData FdtChannelData
        {
            get { return fdtProfinetIOChannelParameters == null ? null : fdtProfinetIOChannelParameters.FdtChannelData; }
        }

        /// <summary>
        /// Gets the type of the channel.
        /// </summary>
        public override ChannelType ChannelType
        {
            get { return fdtProfinetIOChannelParameters == null ? ChannelType.Unknown : fdtProfinetIOChannelParameters.ChannelType; }
        }

        /// <summary>
        /// Gets the schema version.
        /// </summary>
        /// <value>The schema version.</value>
        public override double? SchemaVersion
        {
            get { return fdtProfinetIOChannelParameters == null ? null : fdtProfinetIOChannelParameters.SchemaVersion; }
        }
        
        /// <summary>
        /// Null when CreateInstance threw ArgumentNullException in the constructor.
        /// </summary>
        private FdtProfinetIOChannelParameters fdtProfinetIOChannelParameters;

        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="ProfinetIOProcessChannelProxy" />-Klasse.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="dtmProxy">The DTM proxy.</param>
        /// <param name="fdtChannelTypeInformation">The fdt channel type information.</param>
        /// <param name="fdtChannel">The fdt channel.</param>
        /// <param name="channelPath">The channel path.</param>
        /// <param name="name">The name.</param>
        /// <param name="channelIndex">Index of the channel.</param>
        public ProfinetIOProcessChannelProxy(ISyritiaFdtContainer owner, IDtmProxy dtmProxy, 
                                             FdtChannelTypeInformation fdtChannelTypeInformation, 
                                             IFdtChannel fdtChannel, 
                                             string channelPath, 
                                             string name, int channelIndex)
            : base(owner, dtmProxy, fdtChannelTypeInformation, fdtChannel, channelPath, name, channelIndex)
        {
            // Runs even if the base constructor failed its checks; an ArgumentNullException here
            // is logged and not rethrown.
            try
            {
                // The channel type information is passed straight to the factory, so a null value
                // from a failed base check surfaces here again as an ArgumentNullException.
                fdtProfinetIOChannelParameters = FdtProfinetIOChannelParameters.CreateInstance(this, null, fdtChannelTypeInformation, false);
            }
            catch (ArgumentNullException ex)
            {    
                // ReSharper disable once LocalizableElement
                TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException", ex.Message, TraceEventType.Error);
                return;
            }            
        }

        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="ProfinetIOProcessChannelProxy" />-Klasse.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="dtmProxy">The DTM proxy.</param>
        /// <param name="fdtChannelTypeInformation">The fdt channel type information.</param>
        /// <param name="fdtChannel">The fdt channel.</param>
        /// <param name="channelPath">The channel path.</param>
        /// <param name="channelIndex">Index of the channel.</param>
        public ProfinetIOProcessChannelProxy(ISyritiaFdtContainer owner, DtmProxy dtmProxy, 
                                           FdtChannelTypeInformation fdtChannelTypeInformation, 
                                           IFdtChannel fdtChannel, 
                                           string channelPath, int channelIndex)
            : this(owner, dtmProxy, fdtChannelTypeInformation, fdtChannel, channelPath, null, channelIndex)
        {
        }

        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="ProfinetIOProcessChannelProxy" />-Klasse.
        /// </summary>
        /// <param name="profinetIOProcessChannelProxy">The profinetIO process channel proxy.</param>
        /// <param name="idTag">The identifier tag.</param>
        /// <param name="systemTag">The system tag.</param>
        /// <param name="duplicateChildren">If set <c>true</c>, duplicate children.</param>
        public ProfinetIOProcessChannelProxy(ProfinetIOProcessChannelProxy profinetIOProcessChannelProxy, object idTag, string systemTag, bool duplicateChildren)
            : base(profinetIOProcessChannelProxy, idTag, systemTag, duplicateChildren)
        {
            // Copies the source parameters so the clone does not share them; the clone keeps
            // null when the source never got its parameters object.
            fdtProfinetIOChannelParameters = profinetIOProcessChannelProxy.fdtProfinetIOChannelParameters == null
                ? null
                : profinetIOProcessChannelProxy.fdtProfinetIOChannelParameters.Clone() as FdtProfinetIOChannelParameters;
        }

        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="ProfinetIOProcessChannelProxy" />-Klasse.
        /// </summary>
        /// <param name="profinetIOProcessChannelProxy">The profinetIO process channel proxy.</param>
        /// <param name="idTag">The identifier tag.</param>
        /// <param name="duplicateChildren">If set <c>true</c>, duplicate children.</param>
        public ProfinetIOProcessChannelProxy(ProfinetIOProcessChannelProxy profinetIOProcessChannelProxy, object idTag, bool duplicateChildren)
            : base(profinetIOProcessChannelProxy, idTag, duplicateChildren)
        {
            // Same copy as above, which also keeps null when the source parameters are null.
            fdtProfinetIOChannelParameters = profinetIOProcessChannelProxy.fdtProfinetIOChannelParameters == null
                ? null
                : profinetIOProcessChannelProxy.fdtProfinetIOChannelParameters.Clone() as FdtProfinetIOChannelParameters;
        }

        /// <summary>
        /// Clones the node.
        /// </summary>
        /// <param name="idTag">The id tag.</param>
        /// <param name="systemTag">The system tag.</param>
        /// <param name="duplicateChildren">if set to <c>true</c> [duplicate children].</param>
        /// <returns>Object.</returns>
        internal override object InternalClone(object idTag, string systemTag, bool duplicateChildren)
        {
            // ReSharper disable once ExceptionNotDocumented
            return new ProfinetIOProcessChannelProxy(this, idTag, systemTag, duplicateChildren);
        }
    }
}
