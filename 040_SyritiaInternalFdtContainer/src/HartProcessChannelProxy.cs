/*
 * Wraps a process channel with HART-specific channel parameters built from the channel type
 * information. The main constructor creates those parameters once. The copy constructors and
 * InternalClone give each duplicate its own cloned set. The overridden getters pass through to the
 * parameters, or fall back to null or ChannelType.UNKNOWN when none exist.
 */
using System;
using System.Diagnostics;
using System.Resources;

using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;
using Syritia.Internal.Fdt.Container.XmlWrapper;

using Jigfdt.Fdt100;

namespace Syritia.Internal.Fdt.Container
{
	[Serializable]
	public class HartProcessChannelProxy : ProcessChannelProxy
	{
		/// <summary>
		/// Stays null when CreateInstance throws ArgumentNullException in the main constructor.
		/// Every override below checks for that instead of throwing.
		/// </summary>
		private FdtHartChannelParameters fdtHartChannelParameters;

		public override IFdtChannelType FdtChannelType
		{
			get
			{
				if (fdtHartChannelParameters != null)
				{
					return fdtHartChannelParameters.FdtChannelType;
				}
				
				return null;
			}
		}
	
		public override IFdtChannelData FdtChannelData
		{
			get
			{
				if (fdtHartChannelParameters != null)
				{
					return fdtHartChannelParameters.FdtChannelData;
				}
				
				return null;
			}
		}
		
		public override ChannelType ChannelType
		{
			get
			{
				if (fdtHartChannelParameters != null)
				{
					return fdtHartChannelParameters.ChannelType;
				}
				
				// ChannelType is not nullable, so UNKNOWN stands in where the other getters return
				// null.
				return ChannelType.UNKNOWN;
			}
		}
		
		public override double? SchemaVersion
		{
			get
			{
				if (fdtHartChannelParameters != null)
				{
					return fdtHartChannelParameters.SchemaVersion;
				}
				
				return null;
			}
		}

		public HartProcessChannelProxy(ISyritiaFdtContainer owner, IDtmProxy dtmProxy, FdtChannelTypeInformation fdtChannelTypeInformation, IFdtChannel fdtChannel, string channelPath, string name, int channelIndex)
			: base(owner, dtmProxy, fdtChannelTypeInformation, fdtChannel, channelPath, name, channelIndex)
		{
			try
			{
				// Only ArgumentNullException is caught and logged, so the proxy is still
				// constructed without HART parameters. Any other exception from CreateInstance
				// propagates to the caller.
				this.fdtHartChannelParameters = FdtHartChannelParameters.CreateInstance(this, null, fdtChannelTypeInformation, false);
			}
			catch (ArgumentNullException e)
			{
				TraceWrapper.WriteMessageToLog(ProjectNode.traceSource, resourceManager, "ArgumentNullException", e.Message, TraceEventType.Error);
			}
		}
		
		/// <summary>
		/// Chains to the main constructor with a null name.
		/// </summary>
		public HartProcessChannelProxy(ISyritiaFdtContainer owner, DtmProxy dtmProxy, FdtChannelTypeInformation fdtChannelTypeInformation, IFdtChannel fdtChannel, string channelPath, int channelIndex)
			: this(owner, dtmProxy, fdtChannelTypeInformation, fdtChannel, channelPath, null, channelIndex)
		{
		
		}

		public HartProcessChannelProxy(HartProcessChannelProxy hartProcessChannelProxy, object idTag, string systemTag, bool duplicateChildren)
			: base(hartProcessChannelProxy, idTag, systemTag, duplicateChildren)
		{
			// Like the getters, this tolerates a proxy whose parameters failed to build;
			// the copy then has no HART parameters either.
			this.fdtHartChannelParameters = hartProcessChannelProxy.fdtHartChannelParameters != null ? hartProcessChannelProxy.fdtHartChannelParameters.Clone() as FdtHartChannelParameters : null;
		}
		
		public HartProcessChannelProxy(HartProcessChannelProxy hartProcessChannelProxy, object idTag, bool duplicateChildren)
			: base(hartProcessChannelProxy, idTag, duplicateChildren)
		{
			// Same cloning rule as the systemTag copy constructor, so a duplicate never shares its
			// parameters object with the source.
			this.fdtHartChannelParameters = hartProcessChannelProxy.fdtHartChannelParameters != null ? hartProcessChannelProxy.fdtHartChannelParameters.Clone() as FdtHartChannelParameters : null;
		}
		
		/// <summary>
		/// Overriding here makes clones of this proxy come back as HartProcessChannelProxy, with
		/// their parameters cloned through the systemTag copy constructor.
		/// </summary>
		internal override object InternalClone(object idTag, string systemTag, bool duplicateChildren)
		{
			return new HartProcessChannelProxy(this, idTag, systemTag, duplicateChildren);
		}
	}
}
