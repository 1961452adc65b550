namespace Syritia.ObjectStore.Model
{
	/// <summary>
	/// The states of a solution.
	/// </summary>
	public enum SolutionStates
	{
		Closed,
		Dirty,
		/// <summary>The name another version uses for Dirty: changed since it was saved.</summary>
		Changed = Dirty,
		Saved,
		Disposed
	}
}
