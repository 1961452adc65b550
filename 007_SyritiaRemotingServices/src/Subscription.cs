using Syritia.Internal.Remoting;

namespace Syritia.Remoting.Services
{
	/// <summary>
	/// A recording of variables in a task's cycles: how long and how often to sample, and how many
	/// cycles to keep before and after the trigger.
	/// </summary>
	public struct Subscription
	{
		[SyritiaMarshalAs(SyritiaMarshalType.String)]
		public string TaskName;

		public int TimeInterval;
		public int TotalCycles;
		public int CyclesBeforeTransmission;
		public int PostCycles;

		[SyritiaMarshalAs(SyritiaMarshalType.String)]
		public string[] Variables;
	}
}
