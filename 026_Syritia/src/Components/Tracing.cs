namespace Syritia.Components
{
    using System;
    using System.Configuration;
    using System.Diagnostics;
    using System.Globalization;

    /// <summary>
    /// The trace sources of the component framework.
    /// </summary>
    internal static class Tracing
    {
        /// <summary>TraceSource of the component framework.</summary>
        internal static readonly TraceSource SyritiaComponentFramework = new TraceSource("Syritia.SyritiaComponentFramework", SourceLevels.Error);

        /// <summary>TraceSource for the progress of the start-up.</summary>
        internal static readonly TraceSource SyritiaStartupProgress = new TraceSource("Syritia.StartupProgress", SourceLevels.Error);

        /// <summary>
        /// Gets whether the configuration is checked strictly (the appSetting "Syritia.Strict" is true):
        /// then the framework loads every configured service type at start-up to report errors early.
        /// </summary>
        internal static bool Strict
        {
            get { return string.Equals(ConfigurationManager.AppSettings["Syritia.Strict"], "true", StringComparison.OrdinalIgnoreCase); }
        }

        /// <summary>Traces the start of an operation; disposing the result traces its end.</summary>
        internal static TraceIndent Indent(TraceSource source, string format, params object[] args)
        {
            return new TraceIndent(source, format, args);
        }

        /// <summary>
        /// Traces the start of an operation, and its end and duration when disposed.
        /// </summary>
        internal sealed class TraceIndent : IDisposable
        {
            private readonly TraceSource source;
            private readonly string message;
            private readonly DateTime start = DateTime.Now;

            internal TraceIndent(TraceSource source, string format, params object[] args)
            {
                this.source = source;
                this.message = args.Length == 0 ? format : string.Format(CultureInfo.CurrentCulture, format, args);
                this.source.TraceEvent(TraceEventType.Start, 0, this.message);
            }

            public void Dispose()
            {
                this.source.TraceEvent(TraceEventType.Stop, 0, "\t[{0}] for ({1})", DateTime.Now - this.start, this.message);
            }
        }
    }
}
