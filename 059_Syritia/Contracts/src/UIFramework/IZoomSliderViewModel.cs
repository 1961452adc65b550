/*
 * Declares the zoom slider's bindable state and commands, and raises PropertyChanged so a bound
 * control can follow changes.
 */
namespace Syritia.UIFramework
{
    using System.ComponentModel;
    using System.Windows.Input;

    /// <summary>
    /// The view model of the zoom slider control.
    /// </summary>
    public interface IZoomSliderViewModel : INotifyPropertyChanged
    {
        double MinValue { get; }

        double MaxValue { get; }

        /// <summary>
        /// The only settable member; a bound slider can write its position back through it.
        /// </summary>
        double ActualValue { get; set; }

        int ZoomLevel { get; }

        bool IsEnabled { get; }

        ICommand ZoomInCommand { get; }

        ICommand ZoomOutCommand { get; }

        ICommand ZoomDefaultCommand { get; }

        ICommand ZoomToFitCommand { get; }
    }
}
