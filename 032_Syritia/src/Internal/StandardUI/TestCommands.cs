using System.Globalization;
using Syritia.Components;
using Syritia.StandardUI;
using Syritia.UIFramework;

namespace Syritia.Internal.StandardUI
{
	/// <summary>
	/// A command for testing the standard UI: it writes into the status bar that it ran.
	/// </summary>
	internal sealed class TestCommand1 : Command
	{
		private readonly StandardUIFramework framework;

		internal TestCommand1(StandardUIFramework framework)
		{
			this.OriginalName = "Test.TestCommand1";
			this.framework = framework;
		}

		protected override void OnExecute(object context, params object[] parameters)
		{
			this.framework.StatusText = this.OriginalName + " executed.";
		}
	}

	/// <summary>
	/// A command for testing the dynamic UI: each run changes its display name, which the menus and
	/// toolbars then show.
	/// </summary>
	internal sealed class DynamicUITestCommand : DynamicUICommand
	{
		private string initialDisplayName;

		private int count;

		internal DynamicUITestCommand()
		{
			this.OriginalName = "Test.DynamicUITestCommand";
		}

		protected override void OnExecute(object context, params object[] parameters)
		{
			if (this.initialDisplayName == null)
			{
				this.initialDisplayName = this.DisplayName;
			}

			this.count++;
			this.DisplayName = string.Format(CultureInfo.CurrentCulture, "{0} ({1})", this.initialDisplayName, this.count);
		}
	}
}
