/*
 * Header and InfoText are formatted from the WelcomePage resources on every read, with the bundle
 * name as {0} and no change notification, so Bundle must be imported before the view binds. The
 * constructor makes only Next and Cancel visible and enabled and leaves the other buttons as the
 * base sets them.
 */
using System.ComponentModel.Composition;
using BootstrapperApplication.Core;

namespace BootstrapperApplication.UI
{
    /// <summary>
    /// First page of a new installation; it offers Next and Cancel.
    /// </summary>
    [Export(typeof(IViewModel))]
    [ExportMetadata("ViewModel", "WelcomePage")]
    public sealed class WelcomePageViewModel : PageViewModelBase
    {
        [Import]
        public IBootstrapperBundleModel Bundle { get; set; }

        public WelcomePageViewModel()
        {
            this.NextButton.Visible = true;
            this.NextButton.Enabled = true;

            this.CancelButton.Visible = true;
            this.CancelButton.Enabled = true;
        }

        public string Header => string.Format(global::BootstrapperApplication.UI.Properties.Resources.WelcomePageHeader, this.Bundle.BundleName);

        public string InfoText => string.Format(global::BootstrapperApplication.UI.Properties.Resources.WelcomePageInfoText, this.Bundle.BundleName);
    }
}
