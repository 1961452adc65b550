/*
 * Reports the bundle's display name by reading the WixBundleName engine variable.
 */
using BootstrapperApplication.Core;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using System.ComponentModel.Composition;

namespace BootstrapperApplication
{
    [Export(typeof(IBootstrapperBundleModel))]
    public sealed class BootstrapperBundleModel : IBootstrapperBundleModel
    {
        private const string BundleNameVariableName = "WixBundleName";

        private readonly ManagedBootstrapperApplication bootstrapperApplication;

        [Import]
        public IBootstrapperLogger Logger { get; set; }

        public BootstrapperBundleModel(ManagedBootstrapperApplication bootstrapperApplication)
        {
            this.bootstrapperApplication = bootstrapperApplication;
        }

        /// <summary>
        /// Read from the engine on every access rather than cached, so a change to the variable
        /// shows up on the next read.
        /// </summary>
        public string BundleName => bootstrapperApplication.Engine.GetStringVariableValue(BundleNameVariableName, "");
    }
}
