/*
 * Drives the final page, which shows completion, restart or error text for the bundle. MEF exports
 * it as a view model and also as a receiver of apply and error callbacks, so the engine's outcome
 * reaches it directly. Two flags choose the header, info text and text colour, and the error flag
 * takes priority over the restart flag. Each method that sets a flag raises change notifications
 * for all three derived properties so that bound views redraw.
 */
using System.ComponentModel.Composition;
using System.Windows.Media;

namespace BootstrapperApplication.UI
{
    [Export(typeof(IViewModel))]
    [Export(typeof(Core.IBootstrapperApply))]
    [Export(typeof(Core.IBootstrapperError))]
    [ExportMetadata("ViewModel", "FinishPage")]
    public sealed class FinishPageViewModel : PageViewModelBase, Core.IBootstrapperApply, Core.IBootstrapperError
    {
        /// <summary>
        /// Set when an apply ends with a restart outcome; nothing in this class clears it.
        /// </summary>
        private bool restartRequired;
        /// <summary>
        /// Set by Error(); it takes precedence over restartRequired in Header, InfoText and
        /// TextColor.
        /// </summary>
        private bool bootstrapperError;

        [Import]
        public Core.IBootstrapperApplication BootstrapperApplication { get; set; }

        [Import]
        public Core.IBootstrapperEngine Engine { get; set; }

        [Import]
        public Core.IBootstrapperBundleModel Bundle { get; set; }

        [Import]
        public Core.IBootstrapperKnownProperties KnownProperties { get; set; }

        /// <summary>
        /// Only Finish is usable here: Next is hidden, and Cancel is shown but disabled.
        /// </summary>
        public FinishPageViewModel()
        {
            // setup some defaults
            NextButton.Visible = false;
            NextButton.Enabled = false;
            FinishButton.Visible = true;
            FinishButton.Enabled = true;
            CancelButton.Visible = true;
            CancelButton.Enabled = false;
        }

        public string Header
        {
            get
            {
                // Chooses one of three format strings, each filled with the bundle name. Error
                // beats restart, so a failed run that also reported a restart still shows the
                // error header.
                var text = string.Empty;

                if (!this.bootstrapperError)
                {
                    if (!this.restartRequired)
                    {
                        text = string.Format(Properties.Resources.FinishPageCompleteHeader, this.Bundle.BundleName);
                    }
                    else
                    {
                        text = string.Format(Properties.Resources.FinishPageRestartHeader, this.Bundle.BundleName);
                    }
                }
                else
                {
                    text = string.Format(Properties.Resources.FinishPageErrorHeader, this.Bundle.BundleName);
                }

                return text;
            }
        }

        public string InfoText
        {
            get
            {
                var text = string.Empty;

                if (!this.bootstrapperError)
                {
                    if (!this.restartRequired)
                    {
                        text = string.Format(Properties.Resources.FinishPageCompleteInfoText, this.Bundle.BundleName);
                    }
                    else
                    {
                        text = string.Format(Properties.Resources.FinishPageRestartInfoText, this.Bundle.BundleName);
                    }
                }
                else
                {
                    text = string.Format(Properties.Resources.FinishPageErrorInfoText, this.Bundle.BundleName);
                }

                return text;
            }
        }

        public Brush TextColor
        {
            get
            {
                // Uses the default foreground of a fresh TextBlock so the normal case matches
                // ordinary text; only the error case overrides it with red.
                var black = new System.Windows.Controls.TextBlock().Foreground;

                if (bootstrapperError)
                {
                    black = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Red);
                }

                return black;
            }
        }

        public string BundleName
        {
            get { return this.Bundle.BundleName; }
        }

        public string BundleHint
        {
            // Read from the engine's BundleHint string variable on every access rather than
            // cached.
            get { return this.Engine.GetStringVariableValue("BundleHint"); }
        }

        public void Error()
        {
            this.bootstrapperError = true;
            // Header, InfoText and TextColor are computed, so bindings refresh only when notified;
            // all three are raised because each depends on the flag.
            base.OnPropertyChanged("Header");
            base.OnPropertyChanged("InfoText");
            base.OnPropertyChanged("TextColor");
        }

        /// <summary>
        /// Nothing happens when apply starts; the member exists to satisfy the apply interface.
        /// </summary>
        public void ApplyStarting()
        {
        }

        public void ApplyFinished(Core.ApplyRestart applyRestart)
        {
            // Any other ApplyRestart value leaves the page in its completed state.
            if (applyRestart == Core.ApplyRestart.RestartRequired
                    || applyRestart == Core.ApplyRestart.RestartInitiated)
            {
                this.SetRestartRequired();
            }           
        }

        /// <summary>
        /// Public, so a restart can also be flagged outside ApplyFinished; it raises the same three
        /// notifications as Error.
        /// </summary>
        public void SetRestartRequired()
        {
            this.restartRequired = true;
            base.OnPropertyChanged("Header");
            base.OnPropertyChanged("InfoText");
            base.OnPropertyChanged("TextColor");
        }
    }
}
