namespace Syritia.Internal.UIFramework
{
	using System;
	using System.Runtime.InteropServices;

	/// <summary>
	/// The user32 functions with which the form host puts a Windows Forms form into a WPF window.
	/// </summary>
	internal static class NativeMethods
	{
		[DllImport("user32.dll", SetLastError = true)]
		internal static extern IntPtr SetParent(IntPtr hWndChild, IntPtr hWndNewParent);

		[DllImport("user32.dll", SetLastError = true)]
		internal static extern WindowStyles GetWindowLong(IntPtr hWnd, int nIndex);

		[DllImport("user32.dll", SetLastError = true)]
		internal static extern uint SetWindowLong(IntPtr hWnd, int nIndex, uint dwNewLong);
	}
}
