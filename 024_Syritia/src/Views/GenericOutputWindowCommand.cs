using System;
using Syritia.Components;
using System.Reflection;

namespace Syritia.Views
{
	/// <summary>
	/// This class provides the implementation for invoking methods of <see cref="OutputWindowPage"/>.
	/// </summary>
	internal class GenericOutputWindowCommand : Command
	{
		private MethodInfo executeMethodInfo;

		private PropertyInfo enabledPropertyInfo;

		private string executeMethodName;
		private string enabledPropertyName;

		/// <summary>
		/// Constructor of <see cref="GenericOutputWindowCommand"/>.
		/// </summary>
		/// <param name="originalName">The name of this command.</param>
		public GenericOutputWindowCommand(string originalName, string executeMethod, string enabledProperty)
		{
			// pass on the original name
			this.OriginalName = originalName;

			this.executeMethodName = executeMethod;
			this.enabledPropertyName = enabledProperty;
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

			// Looked up by name once and cached. The named property must exist on OutputWindowPage
			// and return bool, or GetValue and the cast below throw.
			if (enabledPropertyInfo == null)
			{
				enabledPropertyInfo = typeof(OutputWindowPage).GetProperty(enabledPropertyName);
			}

			OutputWindowPage currentMessageView = GetActiveOutputWindowPage(context);
			// Disabled when the context is not an OutputWindow2 or its top-most view is not an
			// OutputWindowPage.
			if (currentMessageView != null && ((bool)enabledPropertyInfo.GetValue(currentMessageView, new object[] { })))
			{
				result = CommandStates.Enabled;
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
				// Only a public parameterless method with that name is matched.
				executeMethodInfo = typeof(OutputWindowPage).GetMethod(executeMethodName, Type.EmptyTypes);
			}

			OutputWindowPage currentMessageView = GetActiveOutputWindowPage(context);
			if (currentMessageView != null)
			{
				// Exceptions thrown by the invoked method surface wrapped in
				// TargetInvocationException.
				executeMethodInfo.Invoke(currentMessageView, new object[] { });
			}
		}

		private static OutputWindowPage GetActiveOutputWindowPage(object context)
		{
			OutputWindowPage result = null;
			// Any context other than an OutputWindow2 yields null, so the command neither enables
			// nor runs.
			OutputWindow2 outputWindow = context as OutputWindow2;
			if (outputWindow != null)
			{
				// get the top most view
				result = outputWindow.GetTopMostMessageView() as OutputWindowPage;
			}
			return result;
		}
		#endregion
	}
}
