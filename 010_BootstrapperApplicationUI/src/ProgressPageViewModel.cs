/*
 * Turns the engine's progress and apply callbacks into bound texts and percentages. ReportProgress
 * stores the package name and both percentages, then notifies them. ApplyStarting stores nothing;
 * it only notifies Header and InfoText again, so they pick up the engine's action at that point.
 * ApplyFinished enables Next just long enough to request its invocation, then disables it again.
 */
using System.ComponentModel.Composition;
using BootstrapperApplication.Core;

namespace BootstrapperApplication.UI
{
    /// <summary>
    /// Shows the engine's progress while it applies. When apply ends, the page presses its own
    /// Next button, which moves the root window on to the finish page.
    /// </summary>
    [Export(typeof(IViewModel))]
    [Export(typeof(IBootstrapperProgress))]
    [Export(typeof(IBootstrapperApply))]
    [ExportMetadata("ViewModel", "ProgressPage")]
    public sealed class ProgressPageViewModel : PageViewModelBase, IBootstrapperProgress, IBootstrapperApply
    {
        /// <summary>
        /// Starts empty, so PackageText formats to a valid string before the first report arrives.
        /// </summary>
        private string packageName = string.Empty;
        private int progress;
        private int overallProgress;

        [Import]
        public IBootstrapperBundleModel Bundle { get; set; }

        [Import]
        public IBootstrapperKnownProperties KnownProperties { get; set; }

        public ProgressPageViewModel()
        {
            // Apply cannot be left halfway, so Cancel is shown but disabled.
            this.CancelButton.Visible = true;
            this.CancelButton.Enabled = false;
        }

        public string Header => ActionTexts.Get("ProgressPage", KnownProperties.WixBundleAction, "Header", this.Bundle.BundleName);

        public string InfoText => ActionTexts.Get("ProgressPage", KnownProperties.WixBundleAction, "InfoText", this.Bundle.BundleName);

        /// <summary>
        /// Argument {0} here is the package name, not the bundle name; for a null package it is the
        /// empty string.
        /// </summary>
        public string PackageText => ActionTexts.Get("ProgressPage", KnownProperties.WixBundleAction, "PackageText", packageName);

        public int Progress => progress;

        public int OverallProgress => overallProgress;

        public void ReportProgress(IBootstrapperPackageModelItem package, int progressPercentage, int overallPercentage)
        {
            // A null package shows as an empty name, not as an error.
            packageName = package?.DisplayName ?? string.Empty;
            progress = progressPercentage;
            overallProgress = overallPercentage;

            OnPropertyChanged("PackageText");
            OnPropertyChanged("Progress");
            OnPropertyChanged("OverallProgress");
        }

        public void ApplyStarting()
        {
            OnPropertyChanged("Header");
            OnPropertyChanged("InfoText");
        }

        public void ApplyFinished(ApplyRestart applyRestart)
        {
            this.NextButton.Enabled = true;
            // RequestInvoke raises InvokeRequested, and the root window's ButtonCommand runs its
            // command through the dispatcher. RelayCommand.Execute does not consult canExecute, so
            // disabling Next on the next line does not cancel that run.
            this.NextButton.RequestInvoke(this);
            this.NextButton.Enabled = false;
        }
    }
}
