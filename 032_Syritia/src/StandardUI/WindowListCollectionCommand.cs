/*
 * Builds the Window menu's list of visible editors, with one show-window entry each, numbered in
 * order. The whole group is hidden while no editor is visible.
 */
using System.Collections;
using System.Windows.Forms;
using Syritia.Components;
using Syritia.UIFramework;
using Syritia.UIFramework.Implementation;

namespace Syritia.StandardUI
{
	internal class WindowListCollectionCommand : CollectionCommand
	{
		StandardUIFramework framework;

		public WindowListCollectionCommand( StandardUIFramework framework )
		{
			OriginalName = "Window.WindowListCollection";
            this.framework = framework;
		}

		public override IList SubCommandInfos
		{
			get
			{
                // Rebuilt on every read, so the list follows editors being shown or hidden.
                ArrayList ret = new ArrayList();

				int hotkey = 1;
                foreach (EditorFrame editor in framework.Editors)
				{
					if ( editor.Visible )
					{
						Command command = new ShowWindowCommand(editor);

						CommandInfo ci = new CommandInfo();
						// Only 1 to 9 get an access-key prefix. With editors A, a hidden B and C,
						// the entries are "&1 A" and "&2 C". A tenth visible editor shows just its
						// caption.
						if ( hotkey < 10 )
							ci.DisplayName = string.Format( "&{0} {1}", hotkey, editor.Caption );
						else
							ci.DisplayName = editor.Caption;
						// The system name follows the count of visible editors, not the editor's
						// position in Editors.
						ci.SystemName = "Window.Show.Window" + hotkey.ToString();			
						ci.Command = command;

						ret.Add(ci);
						hotkey++;
					}
				}

                if (ret.Count > 0)
				{
					// One separator object is placed at both ends, and only when there is at least
					// one entry.
					CommandInfo seperator = new CommandInfo();
					seperator.DisplayName = "-";
					ret.Insert( 0, seperator );
					ret.Add( seperator );
				}

				return ret;
			}
		}

		protected override void OnExecute(object context, params object[] parameters)
		{
            // always 'enabled'; sub commands hold the 'real' commands
		}

		public override CommandStates GetCommandState(object context, params object[] parameters)
		{
			// Stays Invisible unless some editor is visible.
			CommandStates ret = CommandStates.Invisible;

            foreach (EditorFrame editor in framework.Editors)
			{
				if (editor.Visible)
				{
					ret = CommandStates.Enabled;
					break;
				}
			}

			return ret;
		}
	}
}
