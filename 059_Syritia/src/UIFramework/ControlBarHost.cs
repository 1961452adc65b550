using System;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Syritia.Internal.UIFramework;

namespace Syritia.UIFramework
{
    [Obfuscation(Exclude = true)]
    public class ControlBarHost : HeaderedContentControl
    {
        /// <summary>
        /// Initializes static members of the <see cref="ControlBarHost"/> type
        /// </summary>
        /// <remarks>Required to overriding metadata for the attached properties</remarks>
        static ControlBarHost()
        {
            // we will define the Style key as the Type itself (and not the default theme)
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ControlBarHost), new FrameworkPropertyMetadata(typeof(ControlBarHost)));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ControlBarHost"/> class.
        /// </summary>
        /// <remarks>Since the host itself should not accept the user focus we avoid undesired focus rendering.</remarks>
        public ControlBarHost()
        {
            // The host takes no focus, and focus goes to its content instead.
            this.Focusable = false;
        }

        /// <summary>
        /// Removes the child elements from the components logical tree
        /// </summary>
        public void RemoveLogicalChildren()
        {
            // The content is removed from the logical tree before it is cleared, so the element
            // can then be given to another parent.
            this.RemoveLogicalChild(this.Content);
            this.Content = null;
        }

        #region Drawing and Templates

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            Button closeButton = GetTemplateChild("PART_CloseButton") as Button;

            if (closeButton != null)
            {
                closeButton.Click += CloseButton_Click;
            }
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            FrameworkElement element = sender as FrameworkElement;

            if (element != null && element.DataContext != null)
            {
                // Closing relies on the button's DataContext being a ControlBarDataItem, and the
                // cast throws otherwise. The bar is collapsed rather than removed, so
                // ShowHideControlBarCommand can show it again.
                ControlBarDataItem dataItem = (ControlBarDataItem)element.DataContext;
                dataItem.Visibility = Visibility.Collapsed;
            }
        }

        #endregion
    }
}
