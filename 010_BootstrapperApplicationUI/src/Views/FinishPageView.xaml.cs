/*
 * Code-behind of the finish page, exported under the View metadata "FinishPage". ViewModel reads
 * and writes DataContext; the getter returns null when DataContext isn't an IViewModel.
 */
using System.ComponentModel.Composition;

namespace BootstrapperApplication.UI
{
    [Export(typeof(IView))]
    [ExportMetadata("View", "FinishPage")]
    public partial class FinishPageView : IView
    {
        public FinishPageView()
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
