/*
 * Main window view contract whose Show returns a nullable bool and which exposes a native window
 * handle.
 */
using System;

namespace BootstrapperApplication.UI
{
    public interface IRootView : IView
    {
        bool? Show();

        IntPtr WindowHandle { get; }
    }
}
