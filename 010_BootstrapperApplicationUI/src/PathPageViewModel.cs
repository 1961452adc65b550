/*
 * The page keeps no path of its own. InstallationPath reads and writes the engine's
 * InstallationPath directly. Each set raises notifications for the path and for its expanded
 * preview, so the preview line shows the folder that the environment variables resolve to.
 */
using System;
using System.ComponentModel.Composition;
using BootstrapperApplication.Core;

namespace BootstrapperApplication.UI
{
    /// <summary>
    /// Lets the user choose the installation folder, which is the engine's InstallationFolder
    /// variable.
    /// </summary>
    [Export(typeof(IViewModel))]
    [ExportMetadata("ViewModel", "PathPage")]
    public sealed class PathPageViewModel : PageViewModelBase
    {
        [Import]
        public IBootstrapperEngine Engine { get; set; }

        [Import]
        public IBootstrapperBundleModel Bundle { get; set; }

        public PathPageViewModel()
        {
            this.PreviousButton.Visible = true;
            this.PreviousButton.Enabled = true;

            this.NextButton.Visible = true;
            this.NextButton.Enabled = true;

            this.CancelButton.Visible = true;
            this.CancelButton.Enabled = true;
        }

        public string Header => string.Format(global::BootstrapperApplication.UI.Properties.Resources.PathPageHeader, this.Bundle.BundleName);

        public string SubHeader => string.Format(global::BootstrapperApplication.UI.Properties.Resources.PathPageSubHeader, this.Bundle.BundleName);

        /// <summary>
        /// Only sets made through this property raise notifications. A change made to the engine's
        /// value elsewhere does not reach the view.
        /// </summary>
        public string InstallationPath
        {
            get
            {
                return this.Engine.InstallationPath;
            }
            set
            {
                this.Engine.InstallationPath = value;
                OnPropertyChanged(nameof(InstallationPath));
                // ExpandedPathText is derived from InstallationPath, so it has to be notified as
                // well, or the preview keeps showing the old folder.
                OnPropertyChanged(nameof(ExpandedPathText));
            }
        }

        /// <summary>
        /// The folder with environment variables such as %ProgramFiles% expanded.
        /// </summary>
        public string ExpandedPathText => string.Format(global::BootstrapperApplication.UI.Properties.Resources.PathPageExpandEnvPathText, Environment.ExpandEnvironmentVariables(this.InstallationPath ?? string.Empty));
    }
}
