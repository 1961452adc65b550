/*
 * Code-behind of the maintenance type page, exported under the View metadata
 * "MaintenanceTypePage". ViewModel maps onto DataContext, so setting it binds the XAML.
 */
using System.ComponentModel.Composition;

namespace BootstrapperApplication.UI
{
    [Export(typeof(IView))]
    [ExportMetadata("View", "MaintenanceTypePage")]
    public partial class MaintenanceTypePageView : IView
    {
        public MaintenanceTypePageView()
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
