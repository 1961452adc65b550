/*
 * Code-behind of the maintenance welcome page, exported under the View metadata
 * "MaintenanceWelcomePage". ViewModel reads and writes DataContext, and a non-IViewModel
 * DataContext reads as null.
 */
using System.ComponentModel.Composition;

namespace BootstrapperApplication.UI
{
    [Export(typeof(IView))]
    [ExportMetadata("View", "MaintenanceWelcomePage")]
    public partial class MaintenanceWelcomePageView : IView
    {
        public MaintenanceWelcomePageView()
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
