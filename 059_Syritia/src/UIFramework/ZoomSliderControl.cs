using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using Syritia.Internal.UIFramework;

namespace Syritia.UIFramework
{
    [Obfuscation(Exclude = true)]
    public class ZoomSliderControl : Control
    {
        private const double SnapMarginFactor = 20;

        /// <summary>
        /// The ViewModel accessible via the DataContext as well
        /// </summary>
        private readonly IZoomSliderViewModel viewModel;

        /// <summary>
        /// The slider, located in the template
        /// </summary>
        private TinySlider slider;

        /// <summary>
        /// The percentage text block
        /// </summary>
        private TextBlock percentageTextBlock;

        private bool isSnapped = false;

        /// <summary>
        /// Initializes the <see cref="ZoomSliderControl"/> type
        /// </summary>
        static ZoomSliderControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ZoomSliderControl), new FrameworkPropertyMetadata(typeof(ZoomSliderControl)));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ZoomSliderControl"/> class.
        /// </summary>
        public ZoomSliderControl()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ZoomSliderControl"/> class.
        /// </summary>
        internal ZoomSliderControl(IZoomSliderViewModel viewModel)
        {
            // Only this constructor wires the view model. Controls built with the parameterless
            // one have no viewModel, and the mouse wheel handler dereferences it.
            viewModel.PropertyChanged += OnNotifyPropertyChanged;
            this.DataContext = viewModel;
            this.viewModel = viewModel;
        }

        #region Drawing and Templates

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // A template without PART_Slider leaves slider null, and the snapping code and
            // OnNotifyPropertyChanged then fail.
            this.slider = this.GetTemplateChild("PART_Slider") as TinySlider;

            if (this.slider != null)
            {
                this.slider.ValueChanged += OnValueChanged;
            }

            this.percentageTextBlock = GetTemplateChild("PART_Percentage") as TextBlock;

            if (this.percentageTextBlock != null)
            {
                // Measures the widest expected text, three digits and a percent sign, in the
                // block's own font, so the layout does not shift as the zoom value changes.
                FormattedText formattedText = new FormattedText(
                    "000%",
                    CultureInfo.CurrentUICulture,
                    FlowDirection.LeftToRight,
                    new Typeface(this.percentageTextBlock.FontFamily, this.percentageTextBlock.FontStyle, this.percentageTextBlock.FontWeight, this.percentageTextBlock.FontStretch),
                    this.percentageTextBlock.FontSize,
                    Brushes.Black);

                //now bind proper width for the percentage index to accommodate the biggest possible
                //value
                this.percentageTextBlock.MinWidth = formattedText.Width;
            }
        }

        private void OnNotifyPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "MinValue" || e.PropertyName == "MaxValue")
            {
                // LargeChange doubles as the snap distance, one twentieth of the range: a range of
                // 10 to 400 gives 19.5. This handler runs on every MinValue or MaxValue change and
                // assumes the template has already supplied the slider.
                this.slider.LargeChange = (((IZoomSliderViewModel)sender).MaxValue - ((IZoomSliderViewModel)sender).MinValue) / SnapMarginFactor;
            }
        }

        #endregion

        #region Event handlers

        private void OnValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            //When snapped, the slider must move further out of the way before snapping again.
            double snapBorder = isSnapped ? slider.LargeChange : slider.LargeChange / 2;

            //get any ticks within snapping distance from current mouse position
            IEnumerable<double> snappingTicks = slider.Ticks
                .Where(tick => Math.Abs(e.NewValue - tick) < snapBorder).ToArray();

            if (snappingTicks.Any())
            {
                isSnapped = true;
                // When two ticks are within range, the first one in Ticks order wins, not the
                // nearest.
                double snappedValue = snappingTicks.First();

                // Setting Value raises ValueChanged again with the tick itself. The tolerance
                // stops that second call from setting Value once more.
                if (Math.Abs(e.NewValue - snappedValue) > 0.0001)
                {
                    slider.Value = snappedValue;
                }
            }
            else
            {
                isSnapped = false;
            }

        }

        #endregion

        #region Overrides

        protected override void OnMouseWheel(MouseWheelEventArgs e)
        {
            if (e != null)
            {
                // Any negative wheel delta zooms out once, whatever its size. Zero or positive
                // deltas zoom in.
                if (e.Delta < 0)
                {
                    this.viewModel.ZoomOutCommand.Execute(null);
                }
                else
                {
                    this.viewModel.ZoomInCommand.Execute(null);
                }
            }
        }

        #endregion
    }
}
