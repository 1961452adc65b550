using System;

namespace Syritia.Fdt.Container.XmlWrapper
{
	/// <summary>
	/// Represents a channel node of the topology.
	/// </summary>
	public interface IChannelNode : IAbstractBaseElement, ICloneable
	{
		/// <summary>
		/// One topology channel with its DTM and structuring subnodes.
		/// </summary>
		string FrameApplicationTag { get; }
		string Label { get; }
		string Tag { get; }
		string Id { get; }
		IFdtChannelType FdtChannelType { get; }
		IChannelSubNodes ChannelSubNodes { get; }
	}
}
