using System;
using System.Collections.Generic;

namespace Syritia.Fdt.Container.XmlWrapper
{
	/// <summary>
	/// List of channel modes supported by the DTM
	/// </summary>
	public interface IChannelModes : IAbstractBaseElement, ICloneable
	{
		/// <summary>
		/// The channel modes, in document order.
		/// </summary>
		IList<IChannelMode> ChannelModeList { get; }
	}
}
