/*
 * Exposes a WorkspaceConfiguration as an IWorkspace. Every property reads straight from the
 * configuration, and the IconName and Enabled setters write into it and then raise their change
 * events.
 */
using System;

namespace Syritia.UIFramework.Implementation
{
	/// <summary>
	/// A workspace as its configuration describes it; Enabled and IconName can change at run time
	/// and tell it by their events.
	/// </summary>
	internal sealed class Workspace : IWorkspace
	{
		/// <summary>
		/// This is the only store of the workspace's state: the getters read it on each call, and
		/// nothing is cached here.
		/// </summary>
		private readonly WorkspaceConfiguration configuration;

		internal Workspace(WorkspaceConfiguration configuration)
		{
			this.configuration = configuration;
		}

		public event EventHandler EnabledChanged;

		public event EventHandler IconNameChanged;

		public string SystemName
		{
			get { return this.configuration.SystemName; }
		}

		public string DisplayName
		{
			get { return this.configuration.DisplayName; }
		}

		public string ToolTipText
		{
			get { return this.configuration.ToolTipText; }
		}

		public string IconName
		{
			get
			{
				return this.configuration.IconName;
			}

			set
			{
				// The value is stored before the event is raised, so handlers that read IconName
				// get the new value. The event fires on every set, even when the value is
				// unchanged.
				this.configuration.IconName = value;
				if (this.IconNameChanged != null)
				{
					this.IconNameChanged(this, EventArgs.Empty);
				}
			}
		}

		public bool HasMdiArea
		{
			get { return this.configuration.HasMdiArea; }
		}

		public bool Enabled
		{
			get
			{
				return this.configuration.Enabled;
			}

			set
			{
				this.configuration.Enabled = value;
				if (this.EnabledChanged != null)
				{
					this.EnabledChanged(this, EventArgs.Empty);
				}
			}
		}

		public bool Default
		{
			get { return this.configuration.Default; }
		}

		public override string ToString()
		{
			return this.SystemName;
		}
	}
}
