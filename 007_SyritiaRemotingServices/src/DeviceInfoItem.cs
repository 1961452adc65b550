using Syritia.Internal.Remoting;

namespace Syritia.Remoting.Services
{
	/// <summary>
	/// An attribute that the device offers: its identifier and its name.
	/// </summary>
	public struct DeviceInfoItem
	{
		public short Id;

		[SyritiaMarshalAs(SyritiaMarshalType.String)]
		public string Name;
	}
}
