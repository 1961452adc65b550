/*
 * Gives every page view model six button view models for print, previous, next, apply, finish and
 * cancel, each created once per page and exposed only through IButtonViewModel; derived pages set
 * their visibility and enabled state in their constructors.
 */
namespace BootstrapperApplication.UI
{    
    public abstract class PageViewModelBase : ViewModelBase, IPageViewModel
    {   
        #region properties
        public IButtonViewModel PrintButton => this.printButton;

        public IButtonViewModel PreviousButton => this.previousButton;

        public IButtonViewModel NextButton => this.nextButton;

        public IButtonViewModel ApplyButton => this.applyButton;

        public IButtonViewModel FinishButton => this.finishButton;

        public IButtonViewModel CancelButton => this.cancelButton;

        #endregion

        #region fields
        /// <summary>
        /// Field initialisers run before derived constructors, so the buttons already exist when
        /// pages configure them.
        /// </summary>
        private readonly ButtonViewModel printButton = new ButtonViewModel();

        private readonly ButtonViewModel previousButton = new ButtonViewModel();

        private readonly ButtonViewModel nextButton = new ButtonViewModel();

        private readonly ButtonViewModel applyButton = new ButtonViewModel();

        private readonly ButtonViewModel finishButton = new ButtonViewModel();

        private readonly ButtonViewModel cancelButton = new ButtonViewModel();
        #endregion
    }
}
