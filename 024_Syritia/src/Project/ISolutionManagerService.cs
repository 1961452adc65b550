using System;

namespace Syritia.Project
{
	/// <summary>
	/// Tells which solution is open; the views show solution-dependent parts only while one is.
	/// </summary>
	public interface ISolutionManagerService
	{
		/// <summary>Raised when a solution was opened or closed.</summary>
		event EventHandler ActiveSolutionChanged;

		/// <summary>Gets the open solution, or null.</summary>
		object ActiveSolution { get; }
	}
}
