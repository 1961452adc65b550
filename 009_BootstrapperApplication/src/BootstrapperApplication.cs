/*
 * Exposes the bundle's application directory and resume type to composed parts, reading both on
 * each access from the wrapped ManagedBootstrapperApplication.
 */
using BootstrapperApplication.Core;
using System.ComponentModel.Composition;
using System.Diagnostics;

namespace BootstrapperApplication
{
    [Export(typeof(IBootstrapperApplication))]
    public sealed class BootstrapperApplication : IBootstrapperApplication
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly ManagedBootstrapperApplication bootstrapperApplication;

        public BootstrapperApplication(ManagedBootstrapperApplication bootstrapperApplication)
        {
            this.bootstrapperApplication = bootstrapperApplication;
        }

        public string BootstrapperApplicationDirectory => bootstrapperApplication.GetBootstrapperApplicationDirectory();

        /// <summary>
        /// The engine's resume value is cast by number, so ResumeType and the engine's resume enum
        /// have to share numeric values; no range check is made.
        /// </summary>
        public ResumeType ResumeType => (ResumeType)bootstrapperApplication.Command.Resume;
    }
}
