using System.Diagnostics;


namespace ALROTRA.SensorStudio
{
	/// <summary>
	/// Holds the trace sources of the application.
	/// </summary>
	internal class Tracing
	{
		/// <summary>
		/// Private constructor, so the class is never instantiated and serves only as a holder for
		/// static trace sources.
		/// </summary>
		private Tracing()
		{
		}

		/// <summary>
		/// TraceSource for Exception tracing.
		/// </summary>
		internal static TraceSource SyritiaException = new TraceSource("Syritia.Exception", SourceLevels.All);
	}
}
