using System.Diagnostics;

namespace Syritia.Internal.StandardUI
{
	/// <summary>
	/// Holds the trace source of the standard UI.
	/// </summary>
	internal static class Tracing
	{
		/// <summary>
		/// Shared source for the standard UI. At level Error, only errors and critical events are
		/// traced unless the configuration raises the level.
		/// </summary>
		internal static TraceSource SyritiaStandardUI = new TraceSource("Syritia.StandardUI", SourceLevels.Error);
	}
}
