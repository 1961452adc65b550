namespace Syritia.Components
{
    using System;
    using System.Diagnostics;
    using System.Globalization;

    /// <summary>
    /// The trace sources of the component contracts.
    /// </summary>
    internal static class Tracing
    {
        /// <summary>TraceSource for executed commands.</summary>
        internal static readonly TraceSource SyritiaCommands = new TraceSource("Syritia.Commands", SourceLevels.Error);

        /// <summary>TraceSource for created exceptions.</summary>
        internal static readonly TraceSource SyritiaExceptions = new TraceSource("Syritia.Exceptions", SourceLevels.Error);

        /// <summary>Traces the creation of an exception.</summary>
        internal static void ExceptionCreatedLine(string format, params object[] args)
        {
            SyritiaExceptions.TraceInformation(format, args);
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
