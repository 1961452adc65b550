/*
 * Code-behind of the security page, exported under the View metadata "SecurityPage". Setting
 * ViewModel assigns the DataContext that the XAML binds against.
 */
using System.ComponentModel.Composition;

namespace BootstrapperApplication.UI
{
    [Export(typeof(IView))]
    [ExportMetadata("View", "SecurityPage")]
    public partial class SecurityPageView : IView
    {
        public SecurityPageView()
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
