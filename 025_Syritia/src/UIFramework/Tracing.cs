/*
 * Holds one static TraceSource for the UI framework, at Error level.
 */
using System.Diagnostics;

namespace Syritia.UIFramework
{
	internal class Tracing
	{
		private Tracing(){}
		internal static TraceSource SyritiaUIFramework = new TraceSource("Syritia.UIFramework", SourceLevels.Error);
    }
}
