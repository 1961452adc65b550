using System;
using System.Windows.Forms;

namespace Syritia.Fdt.Container
{
    /// <summary>
    /// Wrapper for signaling our parent window.
    /// </summary>
    public class WindowWrapper : IWin32Window
    {
        /// <summary>
        /// Held as given; the wrapper neither validates nor owns the handle.
        /// </summary>
        IntPtr _hwnd;

        /// <summary>
        /// Initializes a new instance of the WindowWrapper class.
        /// </summary>
        /// <param name="handle">The Apps parent window.</param>
        public WindowWrapper(IntPtr handle)
        {
            // A zero handle is accepted and passed on unchanged to whatever uses this as an owner.
            _hwnd = handle;
        }

        /// <summary>
        /// Gets the Apps parent window.  This should be a window handle.
        /// </summary>
        public IntPtr Handle
        {
            get
            {
                return _hwnd;
            }
        }
    }
}
