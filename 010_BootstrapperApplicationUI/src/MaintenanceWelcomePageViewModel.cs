/*
 * Both texts are formatted from the MaintenanceWelcomePage resources, with the bundle name as {0}.
 * The constructor makes only Next and Cancel visible and enabled and leaves the other buttons as
 * the base sets them.
 */
using System.ComponentModel.Composition;
using BootstrapperApplication.Core;

namespace BootstrapperApplication.UI
{
    /// <summary>
    /// First page when the bundle is installed already; it offers Next and Cancel.
    /// </summary>
    [Export(typeof(IViewModel))]
    [ExportMetadata("ViewModel", "MaintenanceWelcomePage")]
    public sealed class MaintenanceWelcomePageViewModel : PageViewModelBase
    {
        [Import]
        public IBootstrapperBundleModel Bundle { get; set; }

        public MaintenanceWelcomePageViewModel()
        {
            this.NextButton.Visible = true;
            this.NextButton.Enabled = true;

            this.CancelButton.Visible = true;
            this.CancelButton.Enabled = true;
        }

        /// <summary>
        /// Computed on each read and never notified, so Bundle must already be imported when the
        /// view first binds, or the read throws.
        /// </summary>
        public string Header => string.Format(global::BootstrapperApplication.UI.Properties.Resources.MaintenanceWelcomePageHeader, this.Bundle.BundleName);

        public string InfoText => string.Format(global::BootstrapperApplication.UI.Properties.Resources.MaintenanceWelcomePageInfoText, this.Bundle.BundleName);
    }
}
