/*
 * A slider that stretches its template's track vertically so that the track's thumb fills the
 * slider's height. When the template is applied, the track named PART_Track is stored. Its layout
 * transform is then bound to the slider and to the slider's ActualHeight. The nested converter
 * works out a new vertical scale whenever the height changes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media;

namespace Syritia.UIFramework
{
    public class TinySlider : Slider
    {
        static TinySlider()
        {
            // Makes the control look for a style keyed on TinySlider rather than using Slider's
            // default style.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(TinySlider),
                new FrameworkPropertyMetadata(typeof(TinySlider)));
        }

        internal Track Track { get; private set; }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            if (GetTemplateChild("PART_Track") is Track track)
            {
                // Save for later
                this.Track = track;

                MultiBinding layoutTransformBinding = new MultiBinding();
                // Passes the slider itself, while the ActualHeight binding makes the converter run
                // again on each resize.
                layoutTransformBinding.Bindings.Add(new Binding { Source = this });
                layoutTransformBinding.Bindings.Add(new Binding("ActualHeight") { Source = this });
                layoutTransformBinding.Converter = new LayoutTransformConverter();
                track.SetBinding(FrameworkElement.LayoutTransformProperty, layoutTransformBinding);
            }
        }

        /// <summary>
        /// Match size of Track with size of Thumb
        /// </summary>
        class LayoutTransformConverter : IMultiValueConverter
        {
            public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                TinySlider tinySlider = (TinySlider)values[0];

                double ratio = 1.0;
                double actualHeight = tinySlider.ActualHeight;

                // A zero height or an unset (NaN) thumb height keeps the ratio at 1.
                if (actualHeight > 0.0 && !double.IsNaN(tinySlider.Track.Thumb.Height))
                {
                    ratio = actualHeight / tinySlider.Track.Thumb.Height;
                }

                // For example, a height of 20 and a thumb height of 10 give a ratio of 2, scaled
                // around y = 10.
                return new ScaleTransform(1, ratio, 0, actualHeight / 2);
            }

            public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
            {
                throw new NotSupportedException();
            }
        }
    }
}
