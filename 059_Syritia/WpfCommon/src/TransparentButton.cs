namespace Syritia.WpfCommon
{
    using System.Windows.Controls;
    using System.Windows.Media;

    /// <summary>
    /// A button without background and border, such as the close button of an editor tab.
    /// </summary>
    public class TransparentButton : Button
    {
        public TransparentButton()
        {
            this.Background = Brushes.Transparent;
            this.BorderBrush = Brushes.Transparent;
        }
    }
}
