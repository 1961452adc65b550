using System;
using Syritia.StandardUI;

namespace Syritia.Internal.StandardUI
{
	/// <summary>
	/// The switches of the standard UI, read once from the section "Syritia.StandardUI.Switches". A
	/// switch is on when its value is "true" (any case); a missing switch is off.
	/// </summary>
	internal static class Switches
	{
		/// <summary>
		/// Gets whether the workspace layouts are stored as XML files instead of binary files.
		/// </summary>
		internal static bool StoreWorkspaceFilesAsXml { get; private set; }

		/// <summary>
		/// Gets whether the layout of the active workspace is also written beside the executable,
		/// as the predefined layout of that workspace.
		/// </summary>
		internal static bool WriteDefaultWorkspaceFiles { get; private set; }

		/// <summary>
		/// Sets the switches from their configuration; null sets all off.
		/// </summary>
		internal static void Init(SwitchConfiguration[] switches)
		{
			StoreWorkspaceFilesAsXml = IsOn(switches, "StoreWorkspaceFilesAsXml");
			WriteDefaultWorkspaceFiles = IsOn(switches, "WriteDefaultWorkspaceFiles");
		}

		private static bool IsOn(SwitchConfiguration[] switches, string name)
		{
			if (switches != null)
			{
				foreach (SwitchConfiguration configuration in switches)
				{
					if (configuration.Name == name)
					{
						return string.Equals(configuration.Value, "true", StringComparison.OrdinalIgnoreCase);
					}
				}
			}

			return false;
		}
	}
}
