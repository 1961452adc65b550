namespace Syritia.WpfCommon
{
    using System.Windows;

    /// <summary>
    /// The WPF message box with the application's caption where none is given.
    /// </summary>
    public static class MessageBox
    {
        /// <summary>Gets or sets the caption of message boxes that give none.</summary>
        public static string DefaultCaption { get; set; }

        public static MessageBoxResult Show(string message, string caption, MessageBoxButton button, MessageBoxImage icon, MessageBoxResult defaultResult)
        {
            return System.Windows.MessageBox.Show(message, caption ?? DefaultCaption ?? string.Empty, button, icon, defaultResult);
        }

        public static MessageBoxResult Show(Window owner, string message, string caption, MessageBoxButton button, MessageBoxImage icon, MessageBoxResult defaultResult)
        {
            if (owner == null)
            {
                return Show(message, caption, button, icon, defaultResult);
            }
            return System.Windows.MessageBox.Show(owner, message, caption ?? DefaultCaption ?? string.Empty, button, icon, defaultResult);
        }
    }
}
