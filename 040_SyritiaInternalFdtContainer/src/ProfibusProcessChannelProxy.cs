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
    /// Class ProfibusProcessChannelProxy.
    /// </summary>
    [Serializable]
    public class ProfibusProcessChannelProxy : ProcessChannelProxy
    {
        /// <summary>
        /// Gets the fdt profibus channel type.
        /// </summary>
        /// <value>The fdt profibus channel type.</value>
        public override IFdtChannelType FdtChannelType
        {
            // When creation of the parameters failed in the constructor, these getters fall back
            // to null or Unknown instead of throwing.
            get { return fdtProfibusChannelParameters == null ? null : fdtProfibusChannelParameters.FdtChannelType; }
        }

        /// <summary>
        /// Gets the fdt profibus channel data.
        /// </summary>
        /// <value>The fdt profibus channel data.</value>
        public override IFdtChannelData FdtChannelData
        {
            get { return fdtProfibusChannelParameters == null ? null : fdtProfibusChannelParameters.FdtChannelData; }
        }

        /// <summary>
        /// Gets the type of the channel.
        /// </summary>
        public override ChannelType ChannelType
        {
            get { return fdtProfibusChannelParameters == null ? ChannelType.Unknown : fdtProfibusChannelParameters.ChannelType; }
        }

        /// <summary>
        /// Gets the schema version.
        /// </summary>
        /// <value>The schema version.</value>
        public override double? SchemaVersion
        {
            get { return fdtProfibusChannelParameters == null ? null : fdtProfibusChannelParameters.SchemaVersion; }
        }
        
        /// <summary>
        /// Null when CreateInstance threw ArgumentNullException in the constructor.
        /// </summary>
        private FdtProfibusChannelParameters fdtProfibusChannelParameters;

        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="ProfibusProcessChannelProxy" />-Klasse.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="dtmProxy">The DTM proxy.</param>
        /// <param name="fdtChannelTypeInformation">The fdt channel type information.</param>
        /// <param name="fdtChannel">The fdt channel.</param>
        /// <param name="channelPath">The channel path.</param>
        /// <param name="name">The name.</param>
        /// <param name="channelIndex">Index of the channel.</param>
        public ProfibusProcessChannelProxy(ISyritiaFdtContainer owner, IDtmProxy dtmProxy, 
                                           FdtChannelTypeInformation fdtChannelTypeInformation, 
                                           IFdtChannel fdtChannel, 
                                           string channelPath, string name, int channelIndex)
            : base(owner, dtmProxy, fdtChannelTypeInformation, fdtChannel, channelPath, name, channelIndex)
        {
            // The base constructor may already have failed and logged; this step still runs, and
            // any failure here is also only logged.
            try
            {
                // The channel type information is passed straight to the factory, so a null value
                // from a failed base check surfaces here again as an ArgumentNullException.
                fdtProfibusChannelParameters = FdtProfibusChannelParameters.CreateInstance(this, null, fdtChannelTypeInformation, false);
                
            }
            catch (ArgumentNullException ex)
            {
                // ReSharper disable once LocalizableElement
                TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException", ex.Message, TraceEventType.Error);
                return;
            }            
        }

        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="ProfibusProcessChannelProxy" />-Klasse.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="dtmProxy">The DTM proxy.</param>
        /// <param name="fdtChannelTypeInformation">The fdt channel type information.</param>
        /// <param name="fdtChannel">The fdt channel.</param>
        /// <param name="channelPath">The channel path.</param>
        /// <param name="channelIndex">Index of the channel.</param>
        public ProfibusProcessChannelProxy(ISyritiaFdtContainer owner, DtmProxy dtmProxy, 
                                           FdtChannelTypeInformation fdtChannelTypeInformation, 
                                           IFdtChannel fdtChannel, 
                                           string channelPath, int channelIndex)
            : this(owner, dtmProxy, fdtChannelTypeInformation, fdtChannel, channelPath, null, channelIndex)
        {    
        }

        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="ProfibusProcessChannelProxy" />-Klasse.
        /// </summary>
        /// <param name="profibusProcessChannelProxy">The profibus process channel proxy.</param>
        /// <param name="idTag">The identifier tag.</param>
        /// <param name="systemTag">The system tag.</param>
        /// <param name="duplicateChildren">If set <c>true</c>, duplicate children.</param>
        public ProfibusProcessChannelProxy(ProfibusProcessChannelProxy profibusProcessChannelProxy, object idTag, string systemTag, bool duplicateChildren)
            : base(profibusProcessChannelProxy, idTag, systemTag, duplicateChildren)
        {
            // Copies the source parameters so the clone does not share them; stays null
            // when the source never got its parameters object.
            fdtProfibusChannelParameters = profibusProcessChannelProxy.fdtProfibusChannelParameters == null ? null : profibusProcessChannelProxy.fdtProfibusChannelParameters.Clone() as FdtProfibusChannelParameters;
        }

        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="ProfibusProcessChannelProxy" />-Klasse.
        /// </summary>
        /// <param name="profibusProcessChannelProxy">The profibus process channel proxy.</param>
        /// <param name="idTag">The identifier tag.</param>
        /// <param name="duplicateChildren">If set <c>true</c>, duplicate children.</param>
        public ProfibusProcessChannelProxy(ProfibusProcessChannelProxy profibusProcessChannelProxy, object idTag, bool duplicateChildren)
            : base(profibusProcessChannelProxy, idTag, duplicateChildren)
        {
            // Same copy as the constructor above, which also stays null when the source parameters are
            // null.
            fdtProfibusChannelParameters = profibusProcessChannelProxy.fdtProfibusChannelParameters == null ? null : profibusProcessChannelProxy.fdtProfibusChannelParameters.Clone() as FdtProfibusChannelParameters;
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
            return new ProfibusProcessChannelProxy(this, idTag, systemTag, duplicateChildren);               
        }
    }
}
