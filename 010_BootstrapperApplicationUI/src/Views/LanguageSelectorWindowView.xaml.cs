using System;
using System.ComponentModel.Composition;
using System.Globalization;
using System.Windows;
using System.Windows.Interop;

namespace BootstrapperApplication.UI
{
    /// <summary>
    /// Asks for the setup language before the setup window opens.
    /// </summary>
    [Export(typeof(IView))]
    [ExportMetadata("View", "LanguageSelectorWindow")]
    public partial class LanguageSelectorWindowView : ILanguageSelectorView
    {
        public LanguageSelectorWindowView()
        {
            InitializeComponent();
        }

        public IViewModel ViewModel
        {
            get => DataContext as IViewModel;
            set => DataContext = value;
        }

        public IntPtr WindowHandle => new WindowInteropHelper(this).Handle;

        /// <summary>
        /// Null when the window is cancelled or closed.
        /// </summary>
        CultureInfo ILanguageSelectorView.Show()
        {
            return ShowDialog() == true ? (ViewModel as ILanguageSelectorViewModel)?.DialogResult : null;
        }

        private void OnOkClick(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
