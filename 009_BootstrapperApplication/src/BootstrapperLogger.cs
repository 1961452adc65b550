/*
 * Formats messages and writes them to the bootstrapper engine's log at either standard or error
 * level, exported to other parts under the IBootstrapperLogger contract.
 */
namespace BootstrapperApplication
{
    using System.ComponentModel.Composition;
    using System.Diagnostics;
    using System.Globalization;
    using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
    using global::BootstrapperApplication.Core;

    [Export(typeof(IBootstrapperLogger))]
    public sealed class BootstrapperLogger : IBootstrapperLogger
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly ManagedBootstrapperApplication bootstrapperApplication;

        public BootstrapperLogger(ManagedBootstrapperApplication bootstrapperApplication)
        {
            this.bootstrapperApplication = bootstrapperApplication;
        }

        public void LogInformation(string format, params object[] parameters)
        {
            // Invariant culture keeps formatted numbers and dates the same on every machine. A
            // placeholder with no matching parameter makes string.Format throw FormatException.
            var message = string.Format(CultureInfo.InvariantCulture, format, parameters);
            this.bootstrapperApplication.Engine.Log(LogLevel.Standard, message);
        }

        public void LogError(string format, params object[] parameters)
        {
            var message = string.Format(CultureInfo.InvariantCulture, format, parameters);
            // Formatted the same way as LogInformation, but logged at the engine's Error level.
            this.bootstrapperApplication.Engine.Log(LogLevel.Error, message);
        }
    }
}
