using System.Diagnostics;

namespace Syritia.UserManagement
{
	/// <summary>
	/// A class for Tracing log entries.
	/// </summary>
	internal class TracingActivities
	{
		private TracingActivities()
		{
		}

		/// <summary>
		/// Info is written only if configuration raises this source above Error.
		/// </summary>
		internal static TraceSource traceSource = new TraceSource("Syritia.UserActivities", SourceLevels.Error);

		internal static void Info(string format, params object[] args)
		{
			traceSource.TraceInformation(format, args);
		}

	}
}
