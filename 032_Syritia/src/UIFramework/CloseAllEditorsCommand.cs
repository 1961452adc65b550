/*
 * Command that closes all open editor frames at once. It reports itself Visible only while the
 * framework holds at least one editor.
 */
namespace Syritia.UIFramework
{
	using Syritia.Components;
	using Syritia.UIFramework.Implementation;

	internal class CloseAllEditorsCommand : Command
	{
		#region Private Fields

		private Framework framework;

		#endregion Private Fields

		internal CloseAllEditorsCommand(Framework framework) :
			base()
		{
			this.framework = framework;

			OriginalName = "Window.CloseAllEditors";
		}

		#region Protected Methods

		/// <summary>
		/// The cast is needed because CloseAll belongs to EditorFrameCollection; it throws if
		/// Editors is some other collection type.
		/// </summary>
		protected override void OnExecute(object context, params object [] parameters)
		{
			((EditorFrameCollection) framework.Editors).CloseAll();
		}

		#endregion Protected Methods

		public override CommandStates GetCommandState(object context, params object [] parameters)
		{
			// With zero editors the state is Unknown.
			return framework.Editors.Count > 0 ? CommandStates.Visible : CommandStates.Unknown;
		}
	}
}
