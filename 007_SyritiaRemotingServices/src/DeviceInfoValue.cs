using Syritia.Internal.Remoting;

namespace Syritia.Remoting.Services
{
	/// <summary>
	/// An attribute identifier with the value to set.
	/// </summary>
	public struct DeviceInfoValue
	{
		public short Id;

		[SyritiaMarshalAs(SyritiaMarshalType.String)]
		public object Value;
	}
}
