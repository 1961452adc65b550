/*
 * Code-behind of the NpcapPage view, exported as an IView under the View metadata "NpcapPage".
 * Setting ViewModel assigns the DataContext that the XAML binds.
 */
using System.ComponentModel.Composition;

namespace BootstrapperApplication.UI
{
    [Export(typeof(IView))]
    [ExportMetadata("View", "NpcapPage")]
    public partial class NpcapPageView : IView
    {
        public NpcapPageView()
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
