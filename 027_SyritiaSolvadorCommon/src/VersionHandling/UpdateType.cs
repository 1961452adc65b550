namespace Syritia.Solvador.Common.VersionHandling
{
	/// <summary>
	/// Ways updates can be handled; ResourceProfile defaults to AskUser, not to the zero value
	/// Automatic.
	/// </summary>
	public enum UpdateType 
	{
		Automatic,
		AskUser,
		Manual,
	}
}
