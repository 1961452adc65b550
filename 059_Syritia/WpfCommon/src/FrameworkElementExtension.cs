namespace Syritia.WpfCommon
{
    using System;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Attached properties of framework elements for the UI framework: the window context of the commands
    /// that run on an element, the commands it enables, and the configured context menu it shows.
    /// </summary>
    public static class FrameworkElementExtension
    {
        /// <summary>The window context of the element (a string), for the commands that run on it.</summary>
        public static readonly DependencyProperty WindowContextProperty = DependencyProperty.RegisterAttached(
            "WindowContext", typeof(string), typeof(FrameworkElementExtension), new FrameworkPropertyMetadata(null));

        /// <summary>The system names of the only commands that are enabled on the element (a string).</summary>
        public static readonly DependencyProperty EnabledCommandsProperty = DependencyProperty.RegisterAttached(
            "EnabledCommands", typeof(string), typeof(FrameworkElementExtension), new FrameworkPropertyMetadata(null));

        /// <summary>The system name of the configured context menu that the element shows.</summary>
        public static readonly DependencyProperty ContextMenuSystemNameProperty = DependencyProperty.RegisterAttached(
            "ContextMenuSystemName", typeof(string), typeof(FrameworkElementExtension), new FrameworkPropertyMetadata(null, OnContextMenuSystemNameChanged));

        /// <summary>
        /// Gets or sets the method that shows a configured context menu: its system name, the element and the
        /// position in the element. The UI framework sets it once it can make context menus.
        /// </summary>
        public static Action<string, FrameworkElement, double, double> ShowContextMenuHandler { get; set; }

        public static string GetWindowContext(DependencyObject element)
        {
            return (string)element.GetValue(WindowContextProperty);
        }

        public static void SetWindowContext(DependencyObject element, string value)
        {
            element.SetValue(WindowContextProperty, value);
        }

        public static string GetEnabledCommands(DependencyObject element)
        {
            return (string)element.GetValue(EnabledCommandsProperty);
        }

        public static void SetEnabledCommands(DependencyObject element, string value)
        {
            element.SetValue(EnabledCommandsProperty, value);
        }

        public static string GetContextMenuSystemName(DependencyObject element)
        {
            return (string)element.GetValue(ContextMenuSystemNameProperty);
        }

        public static void SetContextMenuSystemName(DependencyObject element, string value)
        {
            element.SetValue(ContextMenuSystemNameProperty, value);
        }

        private static void OnContextMenuSystemNameChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            FrameworkElement element = d as FrameworkElement;
            if (element != null)
            {
                element.ContextMenuOpening -= OnContextMenuOpening;
                if (!string.IsNullOrEmpty(e.NewValue as string))
                {
                    element.ContextMenuOpening += OnContextMenuOpening;
                }
            }
        }

        private static void OnContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            FrameworkElement element = sender as FrameworkElement;
            Action<string, FrameworkElement, double, double> handler = ShowContextMenuHandler;
            if (element != null && handler != null)
            {
                e.Handled = true;
                handler(GetContextMenuSystemName(element), element, e.CursorLeft, e.CursorTop);
            }
        }
    }
}
