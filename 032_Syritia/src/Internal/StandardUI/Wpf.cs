using System;

namespace Syritia.Internal.StandardUI
{
	/// <summary>
	/// Tells whether WPF content can be hosted here. Where the WPF assemblies are missing (Mono),
	/// the code that names WPF types is not run, so that its methods are not even compiled.
	/// </summary>
	internal static class Wpf
	{
		internal static readonly bool IsAvailable =
			Type.GetType("System.Windows.Forms.Integration.ElementHost, WindowsFormsIntegration, Version=4.0.0.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35") != null;
	}
}
