/*
 * Code-behind of the welcome page, exported under the View metadata "WelcomePage". ViewModel maps
 * onto DataContext; the getter returns null when DataContext isn't an IViewModel.
 */
using System.ComponentModel.Composition;

namespace BootstrapperApplication.UI
{
    [Export(typeof(IView))]
    [ExportMetadata("View", "WelcomePage")]
    public partial class WelcomePageView : IView
    {
        public WelcomePageView()
        {
            InitializeComponent();
        }

        public IViewModel ViewModel
        {
            get => DataContext as IViewModel;
            set => DataContext = value;
        }
    }
}
