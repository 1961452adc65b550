using System.Diagnostics;

namespace ALROTRA.Wizard
{
	/// <summary>
	/// Helper class for Tracing
	/// </summary>
	class Tracing
	{
		/// <summary>
		/// Private constructor blocks instances; the class only exposes the shared static trace
		/// source.
		/// </summary>
		private Tracing()
		{
		}

		/// <summary>
		/// ALROTRA Wizard Trace Source.
		/// </summary>
		internal static TraceSource LEWizard = new TraceSource("ALROTRA.Wizard", SourceLevels.All);
	}
}
