/*
 * Language selector view whose Show returns a CultureInfo and which exposes a native window
 * handle.
 */
using System;
using System.Globalization;

namespace BootstrapperApplication.UI
{
    public interface ILanguageSelectorView : IView
    {
        CultureInfo Show();

        IntPtr WindowHandle { get; }
    }
}
