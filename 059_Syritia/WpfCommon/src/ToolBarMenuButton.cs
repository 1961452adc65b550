namespace Syritia.WpfCommon
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;

    /// <summary>
    /// A toolbar button that opens a drop down of items when clicked.
    /// </summary>
    public class ToolBarMenuButton : Button, IToolBarDropDownButton
    {
        private readonly ContextMenu dropDown = new ContextMenu();

        public ToolBarMenuButton()
        {
            this.SetResourceReference(StyleProperty, ToolBar.ButtonStyleKey);
            this.dropDown.PlacementTarget = this;
            this.dropDown.Placement = PlacementMode.Bottom;
            this.dropDown.Closed += (sender, e) => this.OnClosed();
        }

        /// <summary>Raised before the drop down opens, to fill its items.</summary>
        public event RoutedEventHandler Opened;

        /// <summary>Raised when the drop down closed.</summary>
        public event RoutedEventHandler Closed;

        /// <summary>Gets or sets the method that tells whether the drop down may open; none allows it.</summary>
        public Func<bool> CanOpenDelegate { get; set; }

        public ItemCollection Items
        {
            get { return this.dropDown.Items; }
        }

        public bool IsOpen
        {
            get { return this.dropDown.IsOpen; }
            set { this.dropDown.IsOpen = value; }
        }

        protected override void OnClick()
        {
            this.OpenDropDown();
        }

        /// <summary>Fills the items (Opened) and opens the drop down when there are some.</summary>
        protected void OpenDropDown()
        {
            if (this.CanOpenDelegate != null && !this.CanOpenDelegate())
            {
                return;
            }

            if (this.Opened != null)
            {
                this.Opened(this, new RoutedEventArgs());
            }

            if (this.Items.Count > 0)
            {
                this.IsOpen = true;
            }
            else
            {
                this.OnClosed();
            }
        }

        private void OnClosed()
        {
            if (this.Closed != null)
            {
                this.Closed(this, new RoutedEventArgs());
            }
        }
    }
}
