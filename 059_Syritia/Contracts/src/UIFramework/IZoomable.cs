namespace Syritia.UIFramework
{
    using System;

    /// <summary>
    /// A view that can be zoomed; a framework window offers it as a service to the zoom slider. The zoom
    /// level is <c>ZoomFactor</c> to the power of <c>ZoomStep</c>.
    /// </summary>
    public interface IZoomable
    {
        double MinZoomStep { get; }

        double MaxZoomStep { get; }

        double ZoomStep { get; set; }

        double ZoomFactor { get; }

        event EventHandler ZoomStepChanged;

        void DefaultZoom();

        bool CanZoomToFit();

        void ZoomToFit();
    }
}
