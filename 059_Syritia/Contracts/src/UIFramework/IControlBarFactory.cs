namespace Syritia.UIFramework
{
    /// <summary>
    /// Completes a control bar after its view factory created its control.
    /// </summary>
    public interface IControlBarFactory
    {
        /// <summary>Completes the control bar with its control and model.</summary>
        void FinalizeControlBarCreation(IControlBarFrame controlBarFrame, object control, object model);
    }
}
