using Syritia.Internal.Remoting;

namespace Syritia.Remoting.Services
{
	/// <summary>
	/// The values of a subscription's variables in one recorded cycle.
	/// </summary>
	public struct Notification
	{
		public NotificationPeriod Period;
		public int Cycle;
		public long Timestamp;

		[SyritiaMarshalAs(SyritiaMarshalType.Ansi)]
		public object[] Values;
	}
}
