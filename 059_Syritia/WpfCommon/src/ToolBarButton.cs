namespace Syritia.WpfCommon
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;

    /// <summary>
    /// A button of a toolbar that runs its command.
    /// </summary>
    public class ToolBarButton : Button
    {
        public ToolBarButton()
        {
            this.SetResourceReference(StyleProperty, ToolBar.ButtonStyleKey);
        }
    }

    /// <summary>
    /// A toolbar button that shows a checked state.
    /// </summary>
    public class ToolBarToggleButton : ToggleButton
    {
        public ToolBarToggleButton()
        {
            this.SetResourceReference(StyleProperty, ToolBar.ToggleButtonStyleKey);
        }
    }

    /// <summary>
    /// An item of the drop down of a toolbar button.
    /// </summary>
    public class ToolBarMenuItem : MenuItem
    {
    }
}
