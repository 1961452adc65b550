namespace Syritia.Internal.UIFramework
{
	using System;

	/// <summary>
	/// The Win32 window styles (GWL_STYLE) that the form host reads and changes.
	/// </summary>
	[Flags]
	internal enum WindowStyles : uint
	{
		WS_CHILD = 0x40000000,
		WS_CAPTION = 0x00C00000
	}
}
