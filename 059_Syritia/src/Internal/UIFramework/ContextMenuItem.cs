/*
 * Base for context menu entries that take their name, caption, image and enabled state from a
 * CommandInfo, or act as separators. Initialize fills the fields from the command and asks it for
 * its state in the given window context; InitializeSeparator marks the item as a separator
 * instead. Subclasses provide the Click event and the collection type used for child items, which
 * is created on first access to SubItems.
 */
using System;
using Syritia.Components;
using Syritia.UIFramework;

namespace Syritia.Internal.UIFramework
{
	internal abstract class ContextMenuItem : IContextMenuItem
	{
		string commandName = "";

		string displayName = "";

		string imageUri = "";

		Syritia.Components.CommandStates commandStates = Syritia.Components.CommandStates.Default;

		#region commands
		CommandInfo commandInfo = null;
		#endregion

		ContextMenuItemCollection subItems;

		/// <summary>
		/// Creates a menu item.
		/// </summary>
		protected ContextMenuItem()
		{
		}

		public abstract event EventHandler Click;

		/// <summary>
		/// Set Tag before calling this method, because a non-null Tag is passed to GetCommandState
		/// as the only element of an argument array. The state starts as Disabled and keeps that
		/// value when the command is not available in windowContext.
		/// </summary>
		internal void Initialize(CommandInfo commandInfo, object commandExecuter, string windowContext)
		{
			this.commandInfo = commandInfo;
			commandName = commandInfo.SystemName;
			displayName = commandInfo.DisplayName;
			imageUri = commandInfo.SmallImageUri;

			commandStates = CommandStates.Disabled;

			if (commandInfo != null && commandInfo.IsAvailable(windowContext))
			{
				try
				{
					if (tag != null)
					{
						commandStates = commandInfo.GetCommandState(windowContext, commandExecuter, new object[] { tag });
					}
					else
					{
						commandStates = commandInfo.GetCommandState(windowContext, commandExecuter);
					}
				}
				catch (Exception e)
				{
					// Only the message of the caught exception goes into the new exception,
					// together with the command's system name.
					throw new GeneralSyritiaException(string.Format("Exception during retrieving state of command'{0}': {1}", commandInfo.SystemName, e.Message));
				}
			}
		}

		/// <summary>
		/// Both the command name and the display name become "-". The state keeps its field default
		/// and commandInfo stays null.
		/// </summary>
		internal void InitializeSeparator()
		{
			commandName = "-";
			displayName = "-";
		}

		/// <summary>
		/// Creates an itemcollection.
		/// </summary>
		/// <returns></returns>
		public abstract ContextMenuItemCollection CreateContextMenuItemCollection();

		#region IContextMenuItem Members

		public CommandInfo CommandInfo
		{
			get
			{
				return commandInfo;
			}
		}

		public string CommandName
		{
			get
			{
				return commandName;
			}
		}


		// also known as Content
		public string DisplayName
		{
			get
			{
				return this.displayName;
			}
			set
			{
				displayName = value;
			}
		}

		// also known as HeaderImageUri
		public string ImageUri
		{
			get
			{
				return this.imageUri;
			}
			set
			{
				imageUri = value;
			}
		}

		public Syritia.Components.CommandStates Status
		{
			get
			{
				return commandStates;
			}
			set
			{
				commandStates = value;
			}
		}

		public IContextMenuItemCollection SubItems
		{
			get
			{
				// The collection is built lazily by the subclass factory on first read, and the
				// same instance is returned afterwards.
				if (subItems == null)
				{
					subItems = CreateContextMenuItemCollection();
				}
				return subItems;
			}
		}

		object tag;
		public object Tag
		{
			get { return tag; }
			set { tag = value; }
		}

		/// <summary>
		/// This is true once SubItems has been read, even if no child was ever added, and false
		/// before that.
		/// </summary>
		public bool HasSubItems
		{
			get
			{
				return subItems != null;
			}
		}
		#endregion
	}
}
