using System;
using Syritia.Components;
using System.Reflection;

namespace Syritia.Views
{
	/// <summary>
	/// This class provides the implementation for invoking ClearAll of every <see cref="OutputWindowPage"/>.
	/// </summary>
	internal class ClearAllCategoriesCommand : Command
	{
		private MethodInfo executeMethodInfo;

		private PropertyInfo enabledPropertyInfo;

		/// <summary>
		/// Constructor of <see cref="ClearAllCategoriesCommand"/>.
		/// </summary>
		/// <param name="originalName">The name of this command.</param>
		public ClearAllCategoriesCommand(string originalName)
		{
			// pass on the original name
			this.OriginalName = originalName;
		}

		#region Overrides of Command

		/// <summary>
		/// Gets the state of the command.
		/// </summary>
		/// <param name="context">Additional context information.</param>
		/// <param name="parameters">Array of parameters that are passed as escape characters.</param>
		/// <returns>The command state.</returns>
		public override CommandStates GetCommandState(object context, params object[] parameters)
		{
			CommandStates result = CommandStates.None;

			if (enabledPropertyInfo == null)
			{
				// Looked up once and cached for later state queries.
				enabledPropertyInfo = typeof(OutputWindowPage).GetProperty("CanClearAll");
			}

			OutputWindow2 outputWindow = context as OutputWindow2;
			if (outputWindow != null)
			{
				// Every element of MessageViews must be an OutputWindowPage for this loop's cast.
				// Enabled as soon as one page can be cleared; with no pages the state stays None.
				foreach (OutputWindowPage messageView in outputWindow.MessageViews)
				{
					if ((bool)enabledPropertyInfo.GetValue(messageView, new object[] { }))
					{
						result = CommandStates.Enabled;
						break;
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Called when this command is executed.
		/// </summary>
		/// <param name="context">Additional context information.</param>
		/// <param name="parameters">Array of parameters that are passed as escape characters.</param>
		protected override void OnExecute(object context, params object[] parameters)
		{
			if (executeMethodInfo == null)
			{
				executeMethodInfo = typeof(OutputWindowPage).GetMethod("ClearAll", Type.EmptyTypes);
			}

			OutputWindow2 outputWindow = context as OutputWindow2;
			if (outputWindow != null)
			{
				// ClearAll is called on every page regardless of that page's CanClearAll value.
				foreach (OutputWindowPage messageView in outputWindow.MessageViews)
				{
					executeMethodInfo.Invoke(messageView, new object[] { });
				}
			}
		}

		#endregion
	}
}
