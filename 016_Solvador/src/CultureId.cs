namespace Solvador
{
	/// <summary>
	/// Culture of the runtime's text formatting.
	/// </summary>
	public enum CultureId
	{
		Invariant = 0
	}
}
