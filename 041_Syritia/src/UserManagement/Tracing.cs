/*
 * Provides the user-management TraceSource and a disposable scope that writes a Start event when
 * created and a Stop event when disposed. The Stop event includes the elapsed time when a message
 * was given, so a using block brackets and times an activity.
 */
using System;
using System.Diagnostics;

namespace Syritia.UserManagement
{
	/// <summary>
	/// A class for Tracing log entries.
	/// </summary>
	internal class Tracing
	{
		private Tracing()
		{
		}

		/// <summary>
		/// At the Error default level, Start and Stop events pass only if configuration lowers the
		/// switch to include activity tracing.
		/// </summary>
		internal static TraceSource SyritiaUserManagement = new TraceSource("Syritia.UserManagement", SourceLevels.Error);

		internal static TraceIndent Indent(TraceSource source)
		{
			return new TraceIndent(source);
		}

		internal static TraceIndent Indent(TraceSource source, string format, params object[] args)
		{
			return new TraceIndent(source, format, args);
		}

		internal class TraceIndent : IDisposable
		{
			string message = "";
			TraceSource traceSoure;
			DateTime start;

			internal TraceIndent(TraceSource source)
			{
				traceSoure = source;
				start = DateTime.Now;
				traceSoure.TraceEvent(TraceEventType.Start, 0);
			}

			internal TraceIndent(TraceSource source, string format, params object[] args)
			{
				traceSoure = source;
				start = DateTime.Now;
				message = string.Format(System.Globalization.CultureInfo.CurrentCulture, format, args);
				traceSoure.TraceEvent(TraceEventType.Start, 0, message);
			}

			#region IDisposable Members

			public void Dispose()
			{
				if ( !String.IsNullOrEmpty(message) )
				{
					// Writes the time elapsed since construction together with the formatted
					// message.
					traceSoure.TraceEvent(TraceEventType.Stop, 0, "\t[{0}] for ({1})", DateTime.Now - start, message);
				}
				else
				{
					traceSoure.TraceEvent(TraceEventType.Stop, 0);
				}
				GC.SuppressFinalize(this);
			}

			#endregion
		}
	}
}
