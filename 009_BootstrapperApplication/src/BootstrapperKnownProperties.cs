/*
 * Reads built-in Burn variables through the imported IBootstrapperEngine and converts them to
 * typed values, re-reading the engine on every access. Numeric flags pass through
 * Convert.ToBoolean, so any nonzero value reads as true.
 */
using BootstrapperApplication.Core;
using System;
using System.ComponentModel.Composition;
using System.Diagnostics;

namespace BootstrapperApplication
{
    [Export(typeof(IBootstrapperKnownProperties))]
    public sealed class BootstrapperKnownProperties : IBootstrapperKnownProperties
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly ManagedBootstrapperApplication bootstrapperApplication;

        [Import]
        public IBootstrapperEngine Engine { get; set; }

        public BootstrapperKnownProperties(ManagedBootstrapperApplication bootstrapperApplication)
        {
            this.bootstrapperApplication = bootstrapperApplication;
        }

        public bool IsBundleInstalled => Convert.ToBoolean(Engine.GetNumericVariableValue(@"WixBundleInstalled"));

        /// <summary>
        /// The numeric value is cast directly, so it must match a LaunchAction member's number; no
        /// range check is made.
        /// </summary>
        public LaunchAction WixBundleAction => (LaunchAction)Engine.GetNumericVariableValue(@"WixBundleAction");

        public bool IsRebootPending => Convert.ToBoolean(Engine.GetNumericVariableValue(@"RebootPending"));

        public string WixBundleForcedRestartPackage
        {
            get
            {
                // Stays empty when reading the variable throws; the other properties let such
                // exceptions reach the caller.
                string forcedRestartPackage = string.Empty;

                try
                {
                    forcedRestartPackage = Engine.GetStringVariableValue(@"WixBundleForcedRestartPackage");
                }
                catch (Exception)
                {
                }

                return forcedRestartPackage;
            }
        }

        public bool IsWixBundleElevated => Convert.ToBoolean(Engine.GetNumericVariableValue(@"WixBundleElevated"));

        /// <summary>
        /// No catch here, so a failed lookup surfaces as the engine indexer's exception.
        /// </summary>
        public string WixBundleLog => Engine.GetStringVariableValue(@"WixBundleLog");
    }
}
