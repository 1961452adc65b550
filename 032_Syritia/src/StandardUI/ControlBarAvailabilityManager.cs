using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Syritia.UIFramework;

namespace Syritia.StandardUI
{
	/// <summary>
	/// Knows on which workspaces each control bar is available: a bar with included workspaces only
	/// on those, never on an excluded one, and a bar without configuration on all.
	/// </summary>
	internal class ControlBarAvailabilityManager
	{
		private readonly Dictionary<Control, string[]> includedWorkspaces = new Dictionary<Control, string[]>();
		private readonly Dictionary<Control, string[]> excludedWorkspaces = new Dictionary<Control, string[]>();

		/// <summary>Defines the workspaces of a control bar; a later call for the same control replaces it.</summary>
		internal void DefineWorkspaceAvailability(Control control, IEnumerable<string> included, IEnumerable<string> excluded)
		{
			this.includedWorkspaces[control] = included.ToArray();
			this.excludedWorkspaces[control] = excluded.ToArray();
		}

		/// <summary>Tells whether the control bar may show on the workspace; with no workspace, it may.</summary>
		internal bool IsControlAvailableOnWorkspace(Control control, IWorkspace workspace)
		{
			if (workspace == null)
			{
				return true;
			}

			string[] names;
			if (this.excludedWorkspaces.TryGetValue(control, out names) && names.Contains(workspace.SystemName))
			{
				return false;
			}

			return !this.includedWorkspaces.TryGetValue(control, out names) || names.Length == 0 || names.Contains(workspace.SystemName);
		}
	}

	/// <summary>
	/// Reads the workspace lists of control bar availability configurations; the names in a list are
	/// separated by spaces or commas.
	/// </summary>
	internal static class ControlBarAvailabilityConfigurationExtensions
	{
		private static readonly char[] Separators = new char[] { ' ', ',' };

		internal static IEnumerable<string> GetIncludedWorkspaceSystemNames(this IEnumerable<ControlBarAvailabilityConfiguration> configurations)
		{
			return configurations.SelectMany(conf => (conf.Workspaces ?? string.Empty).Split(Separators, StringSplitOptions.RemoveEmptyEntries));
		}

		internal static IEnumerable<string> GetExcludedWorkspaceSystemNames(this IEnumerable<ControlBarAvailabilityConfiguration> configurations)
		{
			return configurations.SelectMany(conf => (conf.ExcludeFromWorkspaces ?? string.Empty).Split(Separators, StringSplitOptions.RemoveEmptyEntries));
		}
	}
}
