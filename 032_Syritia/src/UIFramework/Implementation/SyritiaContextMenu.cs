using System;
using System.Collections;
using System.Collections.Generic;
using Syritia.Components;

namespace Syritia.UIFramework.Implementation
{
	/// <summary>
	/// A context menu of the UI framework. Items made for a command take its display name, icon and
	/// current state; a UI derives from it to show the items.
	/// </summary>
	public abstract class SyritiaContextMenu : ISyritiaContextMenu2
	{
		private readonly Framework framework;
		private ISyritiaContextMenuItemCollection items;

		protected SyritiaContextMenu(Framework framework)
		{
			this.framework = framework;
		}

		public Framework Framework
		{
			get { return this.framework; }
		}

		public string SystemName { get; internal set; }

		public string Condition { get; internal set; }

		public ISyritiaContextMenuItemCollection Items
		{
			get { return this.items ?? (this.items = this.CreateMenuItemCollection()); }
		}

		public abstract void Show(object parent, double positionX, double positionY);

		public abstract SyritiaContextMenuItem CreateMenuItemInstance();

		public abstract SyritiaContextMenuItemCollection CreateMenuItemCollection();

		public ISyritiaContextMenuItem CreateMenuItem()
		{
			return this.CreateMenuItemInstance();
		}

		public ISyritiaContextMenuItem CreateMenuItem(object tag)
		{
			SyritiaContextMenuItem item = this.CreateMenuItemInstance();
			item.Tag = tag;
			return item;
		}

		public ISyritiaContextMenuItem CreateMenuItem(string commandName)
		{
			return this.CreateMenuItem(commandName, null);
		}

		/// <summary>
		/// Creates the item of a command: its state is asked for the focused window, with the tag as
		/// parameter; a command that is not available there is disabled.
		/// </summary>
		public ISyritiaContextMenuItem CreateMenuItem(string commandName, object tag)
		{
			SyritiaContextMenuItem item = this.CreateMenuItemInstance();
			item.Tag = tag;
			item.CommandName = commandName;
			CommandInfo commandInfo = ((ISyritiaCommandManager)this.framework.Site.GetService(typeof(ISyritiaCommandManager))).GetCommandInfo(commandName);
			item.DisplayName = commandInfo.DisplayName;
			item.IconName = commandInfo.IconName;
			IFrameworkWindow2 window = this.framework.FocusedFrameworkWindow;
			string context = window != null ? window.WindowContext : string.Empty;
			object control = window != null ? window.Control : null;
			if (commandInfo.IsAvailable(context))
			{
				item.Status = tag != null ? commandInfo.GetCommandState(context, control, tag) : commandInfo.GetCommandState(context, control);
			}
			else
			{
				item.Status = CommandStates.Disabled;
			}

			return item;
		}
	}

	/// <summary>An item of a context menu: a command, a submenu or a separator ("-").</summary>
	public abstract class SyritiaContextMenuItem : ISyritiaContextMenuItem
	{
		private SyritiaContextMenuItemCollection subItems;

		protected SyritiaContextMenuItem()
		{
			this.CommandName = string.Empty;
			this.DisplayName = string.Empty;
			this.IconName = string.Empty;
			this.Status = CommandStates.Default;
		}

		public abstract event EventHandler Click;

		public string CommandName { get; internal set; }

		public string DisplayName { get; set; }

		public string IconName { get; set; }

		public CommandStates Status { get; set; }

		public object Tag { get; set; }

		public ISyritiaContextMenuItemCollection SubItems
		{
			get { return this.subItems ?? (this.subItems = this.CreateContextMenuItemCollection()); }
		}

		/// <summary>Gets whether the item opens a submenu.</summary>
		public bool HasSubItems
		{
			get { return this.subItems != null && this.subItems.Count > 0; }
		}

		public abstract SyritiaContextMenuItemCollection CreateContextMenuItemCollection();
	}

	/// <summary>The items of a context menu or submenu.</summary>
	public abstract class SyritiaContextMenuItemCollection : CollectionBase, ISyritiaContextMenuItemCollection
	{
		public ISyritiaContextMenuItem this[int index]
		{
			get { return (ISyritiaContextMenuItem)this.List[index]; }
			set { this.List[index] = value; }
		}

		public int Add(ISyritiaContextMenuItem value)
		{
			return this.List.Add(value);
		}

		public void Insert(int index, ISyritiaContextMenuItem value)
		{
			this.List.Insert(index, value);
		}

		public void Remove(ISyritiaContextMenuItem value)
		{
			this.List.Remove(value);
		}

		IEnumerator<ISyritiaContextMenuItem> IEnumerable<ISyritiaContextMenuItem>.GetEnumerator()
		{
			foreach (ISyritiaContextMenuItem item in this.List)
			{
				yield return item;
			}
		}
	}
}
