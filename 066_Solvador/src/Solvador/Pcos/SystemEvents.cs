namespace Solvador.Pcos
{
	/// <summary>
	/// Numbers of the system events, the indices of Resource.SysEvtLst that SubscribeEvent binds.
	/// </summary>
	public enum SystemEvents : ushort
	{
	}

	/// <summary>
	/// How the process restarts: cold, warm, or as it was last started.
	/// </summary>
	public enum ProgramStartMode : ushort
	{
		Cold,
		Warm,
		Last
	}
}
