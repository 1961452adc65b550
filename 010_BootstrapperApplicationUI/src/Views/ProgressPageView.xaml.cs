/*
 * Code-behind of the progress page, exported under the View metadata "ProgressPage". ViewModel
 * reads and writes DataContext, through which the percentages and texts bind.
 */
using System.ComponentModel.Composition;

namespace BootstrapperApplication.UI
{
    [Export(typeof(IView))]
    [ExportMetadata("View", "ProgressPage")]
    public partial class ProgressPageView : IView
    {
        public ProgressPageView()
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
