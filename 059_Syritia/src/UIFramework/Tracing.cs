using System.Diagnostics;

namespace Syritia.UIFramework
{
	/// <summary>
	/// The trace source of the WPF UI framework.
	/// </summary>
	internal static class Tracing
	{
		internal static readonly TraceSource SyritiaUIFramework = new TraceSource("Syritia.UIFramework", SourceLevels.Error);
	}
}
