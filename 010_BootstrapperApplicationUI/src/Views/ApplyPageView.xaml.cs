/*
 * Code-behind of the apply page, exported as an IView under the View metadata "ApplyPage".
 * ViewModel is the DataContext, so assigning it binds the XAML.
 */
using System.ComponentModel.Composition;

namespace BootstrapperApplication.UI
{
    [Export(typeof(IView))]
    [ExportMetadata("View", "ApplyPage")]
    public partial class ApplyPageView : IView
    {
        public ApplyPageView()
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
