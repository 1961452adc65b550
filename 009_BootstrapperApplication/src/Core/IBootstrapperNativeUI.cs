using System;

namespace BootstrapperApplication.Core
{
    /// <summary>
    /// The window that the engine's own dialogs take as their parent.
    /// </summary>
    public interface IBootstrapperNativeUI
    {
        IntPtr WindowHandle { get; }
    }
}
