namespace Syritia.WpfCommon
{
    using System.Windows;
    using System.Windows.Controls.Primitives;

    /// <summary>
    /// A toolbar button that runs its command when clicked and opens a drop down of items from its arrow
    /// (the template part "PART_DropDownButton").
    /// </summary>
    [TemplatePart(Name = "PART_DropDownButton", Type = typeof(ButtonBase))]
    public class ToolBarSplitButton : ToolBarMenuButton
    {
        private ButtonBase dropDownButton;

        static ToolBarSplitButton()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ToolBarSplitButton), new FrameworkPropertyMetadata(typeof(ToolBarSplitButton)));
        }

        public ToolBarSplitButton()
        {
            this.ClearValue(StyleProperty);
        }

        public override void OnApplyTemplate()
        {
            if (this.dropDownButton != null)
            {
                this.dropDownButton.Click -= this.OnDropDownButtonClick;
            }

            base.OnApplyTemplate();
            this.dropDownButton = this.GetTemplateChild("PART_DropDownButton") as ButtonBase;
            if (this.dropDownButton != null)
            {
                this.dropDownButton.Click += this.OnDropDownButtonClick;
            }
        }

        /// <summary>The button itself runs its command, as a plain button does.</summary>
        protected override void OnClick()
        {
            if (this.Command != null && this.Command.CanExecute(this.CommandParameter))
            {
                this.Command.Execute(this.CommandParameter);
            }
        }

        private void OnDropDownButtonClick(object sender, RoutedEventArgs e)
        {
            e.Handled = true;
            this.OpenDropDown();
        }
    }
}
