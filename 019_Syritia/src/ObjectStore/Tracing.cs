/*
 * Routes the object store's diagnostics through one TraceSource. Each method checks the switch
 * level before formatting, so nothing is formatted when that level is off. Messages are formatted
 * with the invariant culture and use event id 0.
 */
using System;
using System.Diagnostics;
using System.Globalization;

namespace Syritia.ObjectStore {

	internal static class Tracing {

		private static readonly TraceSource source = new TraceSource("Syritia.ObjectStore");

		internal static void TraceError(String format, params Object[] args) {
			if (source.Switch.ShouldTrace(TraceEventType.Error))
				source.TraceEvent(TraceEventType.Error, 0, String.Format(CultureInfo.InvariantCulture, format, args));
		}

		/// <summary>
		/// Uses ShouldTrace like the other methods; the exception text is appended after the
		/// message.
		/// </summary>
		internal static void TraceError(Exception exc, String message) {
			if (source.Switch.ShouldTrace(TraceEventType.Error))
				source.TraceEvent(TraceEventType.Error, 0, String.Format(CultureInfo.InvariantCulture, "{0} Exception: {1}", message, exc));
		}

		/// <summary>
		/// Formats the message before delegating, so this formatting happens even when the error
		/// level is off.
		/// </summary>
		internal static void TraceError(Exception exc, String format, params Object[] args) {
			TraceError(exc, String.Format(CultureInfo.InvariantCulture, format, args));
		}

		internal static void TraceWarning(String message) {
			// The message is passed through unformatted, so braces in it need no escaping.
			if (source.Switch.ShouldTrace(TraceEventType.Warning))
				source.TraceEvent(TraceEventType.Warning, 0, message);
		}

		internal static void TraceWarning(String format, params Object[] args) {
			if (source.Switch.ShouldTrace(TraceEventType.Warning))
				source.TraceEvent(TraceEventType.Warning, 0, String.Format(CultureInfo.InvariantCulture, format, args));
		}

		internal static void TraceInformation(String format, params Object[] args) {
			if (source.Switch.ShouldTrace(TraceEventType.Information))
				source.TraceEvent(TraceEventType.Information, 0, String.Format(CultureInfo.InvariantCulture, format, args));
		}
	}
}
