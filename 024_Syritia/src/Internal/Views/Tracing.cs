using System.Diagnostics;

namespace Syritia.Internal.Views
{
	/// <summary>
	/// Holds the trace sources of the views.
	/// </summary>
	internal static class Tracing
	{
		/// <summary>
		/// Source for the output window. At level Error, only errors and critical events are
		/// traced unless the configuration raises the level.
		/// </summary>
		internal static TraceSource SyritiaOutputWindow = new TraceSource("Syritia.OutputWindow", SourceLevels.Error);
	}
}
