namespace Syritia.UIFramework
{
    using System;

    /// <summary>
    /// The zoom of the focused window as the zoom slider sees it; disabled when the window cannot be zoomed.
    /// </summary>
    public interface IZoomSliderModel : IDisposable
    {
        double MinZoomStep { get; }

        double MaxZoomStep { get; }

        double ActualZoomStep { get; set; }

        /// <summary>Gets the zoom level in percent.</summary>
        int ZoomLevel { get; }

        bool Disabled { get; }

        event EventHandler<EventArgs> ZoomStepChanged;

        event EventHandler<EventArgs> WindowChanged;

        bool CanZoomIn();

        void ZoomIn();

        bool CanZoomOut();

        void ZoomOut();

        bool CanZoomDefault();

        void ZoomDefault();

        bool CanZoomToFit();

        void ZoomToFit();
    }
}
