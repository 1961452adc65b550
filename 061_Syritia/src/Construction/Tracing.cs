/*
 * Wraps a TraceSource named "Syritia.Construction" with error, warning and info helpers. Whether
 * each level is enabled is asked of the source switch once, on first use, and cached in a nullable
 * field, so a switch level changed after that first check is not seen by the helpers. Every helper
 * checks its cached flag before doing any work, so format arguments are only formatted when the
 * level is enabled. All events are written with id 0, and the format overloads use the current
 * culture.
 */
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;

namespace Syritia.Construction
{
    internal static class Tracing
    {
        /// <summary>
        /// The switch starts at All, so every level passes unless the switch is changed before the
        /// first check.
        /// </summary>
        internal static readonly TraceSource TraceSource = new TraceSource("Syritia.Construction", SourceLevels.All);

        private static bool? shouldTraceInfo;
        private static bool? shouldTraceWarning;
        private static bool? shouldTraceError;

        internal static bool ShouldTraceInfo
        {
            get
            {
                // A null value means not yet asked; after the first call the stored answer is
                // returned even if the switch changes.
                if (!shouldTraceInfo.HasValue)
                {
                    shouldTraceInfo = TraceSource.Switch.ShouldTrace(TraceEventType.Information);
                }

                return shouldTraceInfo.Value;
            }
        }

        internal static bool ShouldTraceWaring
        {
            get
            {
                if (!shouldTraceWarning.HasValue)
                {
                    shouldTraceWarning = TraceSource.Switch.ShouldTrace(TraceEventType.Warning);
                }

                return shouldTraceWarning.Value;
            }
        }

        internal static bool ShouldTraceError
        {
            get
            {
                if (!shouldTraceError.HasValue)
                {
                    shouldTraceError = TraceSource.Switch.ShouldTrace(TraceEventType.Error);
                }

                return shouldTraceError.Value;
            }
        }

        internal static void TraceError([Localizable(false)] string message)
        {
            if (ShouldTraceError)
            {
                TraceSource.TraceEvent(TraceEventType.Error, 0, message);
            }
        }

        internal static void TraceError(string format, params object[] args)
        {
            if (ShouldTraceError)
            {
                // Formatting happens inside the check, so disabled error tracing costs only the
                // cached flag lookup.
                var message = string.Format(CultureInfo.CurrentCulture, format, args);
                TraceSource.TraceEvent(TraceEventType.Error, 0, message);
            }
        }

        internal static void TraceWarning([Localizable(false)] string message)
        {
            if (ShouldTraceWaring)
            {
                TraceSource.TraceEvent(TraceEventType.Warning, 0, message);
            }
        }

        internal static void TraceWarning(string format, params object[] args)
        {
            if (ShouldTraceWaring)
            {
                TraceSource.TraceEvent(TraceEventType.Warning, 0, string.Format(CultureInfo.CurrentCulture, format, args));
            }
        }

        internal static void TraceInfo([Localizable(false)] string message)
        {
            if (ShouldTraceInfo)
            {
                TraceSource.TraceEvent(TraceEventType.Information, 0, message);
            }
        }

        internal static void TraceInfo(string format, params object[] args)
        {
            if (ShouldTraceInfo)
            {
                TraceSource.TraceEvent(TraceEventType.Information, 0, string.Format(CultureInfo.CurrentCulture, format, args));
            }
        }
    }
}
