namespace Syritia.WpfCommon
{
    using System.Windows.Forms.Integration;

    /// <summary>
    /// Hosts a Windows Forms control in WPF and disposes it with the host.
    /// </summary>
    public class ExtendedWindowsFormsHost : WindowsFormsHost
    {
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.Child != null)
            {
                System.Windows.Forms.Control child = this.Child;
                this.Child = null;
                child.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
