namespace Syritia.Fdt.Mediator
{
    using System.ComponentModel;
    using System.Windows.Forms;

    /// <summary>
    /// Interface for a Class to be able to register events of FDT Control within the FDT-App.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IFdtMediatorUIEvents
    {
        /// <summary>
        /// Attaches events and sets reference to App.
        /// </summary>
        void AttachSyritiaFdtContainerUiEvents();

        /// <summary>
        /// Detaches events.
        /// </summary>
        void DetachSyritiaFdtContainerUiEvents();
    }
}
