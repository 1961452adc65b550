/*
 * Holds three shared trace sources, for printing, search and cross-referencing, each filtered to
 * error level.
 */
using System.Diagnostics;

namespace Syritia.Internal
{
	internal class Tracing
	{
		private Tracing() { }

		internal static TraceSource Printing = new TraceSource("Syritia.Printing", SourceLevels.Error);
		internal static TraceSource Search = new TraceSource("Syritia.Search", SourceLevels.Error);
		internal static TraceSource XReferencing = new TraceSource("Syritia.XReferencing", SourceLevels.Error);
	}
}
