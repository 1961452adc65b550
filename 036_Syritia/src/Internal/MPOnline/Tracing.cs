/*
 * Provides one shared trace source with every level enabled, plus a disposable scope helper.
 * Creating a TraceIndent writes a Start event and disposing it writes the matching Stop event, so
 * a using block brackets the traced work. When a formatted message was given, the Stop event also
 * carries the elapsed time and that message.
 */
using System;
using System.Diagnostics;

namespace Syritia.Internal.MPOnline
{
	internal class Tracing
	{
		internal static TraceSource MPOnline = new TraceSource("Syritia.MPOnline", SourceLevels.All);

		internal class TraceIndent : IDisposable
		{
			#region fields
			private TraceSource traceSoure;
			private string message = "";
			private DateTime start;
			#endregion

			#region ctor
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
				this.message = String.Format(format, args);
				traceSoure.TraceEvent(TraceEventType.Start, 0, this.message);
			}
			#endregion

			#region IDisposable Members

			public void Dispose()
			{
				// An empty message means the constructor without a format was used, so the Stop
				// event is written with no text and no timing.
				if (message != "")
				{
					traceSoure.TraceEvent(TraceEventType.Stop, 0, "\t[{0}] for ({1})", DateTime.Now - start, message);
				}
				else
				{
					traceSoure.TraceEvent(TraceEventType.Stop, 0);
				}
			}
			#endregion
		}

		internal static TraceIndent Indent(TraceSource source)
		{
			return new TraceIndent(source);
		}

		internal static TraceIndent Indent(TraceSource source, string format, params object[] args)
		{
			return new TraceIndent(source, format, args);
		}
	}
}
