namespace Syritia.RemotingUI
{
	/// <summary>
	/// The PLC state in the low four bits of the device's combined states (CombinedClrStates).
	/// </summary>
	public enum CombinedPlcState : uint
	{
		ON = 0,
		LOADING = 1,
		STARTING = 2,
		RUNNING = 3,
		HALT_REQUESTED = 4,
		HALT = 5,
		STOPPING = 6,
		STOP = 7,
		RESETTING = 8,
	}
}
