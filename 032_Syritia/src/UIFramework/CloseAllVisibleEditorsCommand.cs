/*
 * Command that closes the editor frames that are currently visible. It is Visible only while at
 * least one open frame has Visible set.
 */
namespace Syritia.UIFramework
{
	using Syritia.Components;
	using Syritia.UIFramework.Implementation;

	internal class CloseAllVisibleEditorsCommand : Command
	{
		#region Private Fields

		private Framework framework;

		#endregion Private Fields

		internal CloseAllVisibleEditorsCommand(Framework framework) :
			base()
		{
			this.framework = framework;

			OriginalName = "Window.CloseAllVisibleEditors";
		}

		#region Protected Methods

		/// <summary>
		/// CloseAllVisible is only on EditorFrameCollection, so this cast throws if Editors has any
		/// other type.
		/// </summary>
		protected override void OnExecute(object context, params object [] parameters)
		{
			((EditorFrameCollection) framework.Editors).CloseAllVisible();
		}

		#endregion Protected Methods

		public override CommandStates GetCommandState(object context, params object [] parameters)
		{
			CommandStates states = CommandStates.Unknown;

			// The loop stops at the first visible frame. With no editors, or none visible, the
			// state stays Unknown.
			foreach (EditorFrame editorFrame in framework.Editors)
			{
				if (editorFrame.Visible)
				{
					states = CommandStates.Visible;
					break;
				}
			}

			return states;
		}
	}
}
