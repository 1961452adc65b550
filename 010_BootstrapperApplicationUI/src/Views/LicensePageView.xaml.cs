/*
 * Code-behind of the license page, exported under the View metadata "LicensePage". Setting
 * ViewModel assigns the DataContext that the XAML binds against.
 */
using System.ComponentModel.Composition;

namespace BootstrapperApplication.UI
{
    [Export(typeof(IView))]
    [ExportMetadata("View", "LicensePage")]
    public partial class LicensePageView : IView
    {
        public LicensePageView()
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
