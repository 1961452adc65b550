using System;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Windows.Interop;

namespace BootstrapperApplication.UI
{
    /// <summary>
    /// The setup window: shows the root view model's current page and its wizard buttons.
    /// </summary>
    [Export(typeof(IView))]
    [ExportMetadata("View", "RootWindow")]
    public partial class RootWindowView : IRootView
    {
        private IntPtr windowHandle;

        public RootWindowView()
        {
            InitializeComponent();

            SourceInitialized += (sender, e) => windowHandle = new WindowInteropHelper(this).Handle;
            Closed += (sender, e) => Dispatcher.InvokeShutdown();
        }

        public IViewModel ViewModel { get; set; }

        /// <summary>
        /// Kept from the window's creation, so engine threads can read it too.
        /// </summary>
        public IntPtr WindowHandle => windowHandle;

        /// <summary>
        /// Binds the view model only now, after its Init, and runs the dispatcher until Finish or
        /// Cancel shuts it down or the window is closed; the result is the view model's.
        /// </summary>
        bool? IRootView.Show()
        {
            DataContext = ViewModel;
            Show();
            System.Windows.Threading.Dispatcher.Run();

            return (ViewModel as IRootViewModel)?.DialogResult;
        }

        /// <summary>
        /// The window only closes where the current page allows Cancel.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            if (ViewModel is IRootViewModel rootViewModel && !rootViewModel.CanCancel())
            {
                e.Cancel = true;
            }

            base.OnClosing(e);
        }
    }
}
