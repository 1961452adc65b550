/*
 * Code-behind of the path page, exported under the View metadata "PathPage". ViewModel is the
 * DataContext, so assigning it binds the XAML to PathPageViewModel's properties.
 */
using System.ComponentModel.Composition;

namespace BootstrapperApplication.UI
{
    [Export(typeof(IView))]
    [ExportMetadata("View", "PathPage")]
    public partial class PathPageView : IView
    {
        public PathPageView()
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
