using System;
using System.Windows.Forms;

namespace Syritia.StandardUI
{
	/// <summary>
	/// Holds back the drawing of a window while its children change, and lets it draw again.
	/// </summary>
	internal static class NativeMethodsHelper
	{
		internal static void SuspendRedrawWindow(IntPtr handle)
		{
			Control control = Control.FromHandle(handle);
			if (control != null)
			{
				control.SuspendLayout();
			}
		}

		internal static void ResumeRedrawWindow(IntPtr handle, bool redraw)
		{
			Control control = Control.FromHandle(handle);
			if (control != null)
			{
				control.ResumeLayout(redraw);
				if (redraw)
				{
					control.Refresh();
				}
			}
		}
	}
}
