namespace Syritia.UIFramework
{
    using System.Windows;
    using System.Windows.Controls.Primitives;

    /// <summary>
    /// A WPF StatusBar class
    /// </summary>   
    public class WpfStatusBar : StatusBar
    {
        /// <summary>
        /// Initializes the <see cref="WpfStatusBar"/> class.
        /// </summary>
        static WpfStatusBar()
        {
            // Points the default style key at this type so a theme style for WpfStatusBar applies
            // instead of the base StatusBar style.
            DefaultStyleKeyProperty.OverrideMetadata(
                typeof(WpfStatusBar), 
                new FrameworkPropertyMetadata(typeof(WpfStatusBar)));
        }
    }
}
