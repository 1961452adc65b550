/*
 * Lets the user pick a file in a standard open dialog and opens it in an editor frame. The frame
 * gets the file name as its caption before EndInit is called.
 */
namespace Syritia.UIFramework
{
    using System;
    using System.ComponentModel;
    using System.IO;
    using System.Windows.Forms;
    using Syritia.Components;
    using Syritia.UIFramework.Implementation;

    [EditorBrowsable(EditorBrowsableState.Never)]
    internal class OpenFileCommand : Command
    {
        private Framework framework;

        internal OpenFileCommand(Framework framework) 
            : base()
        {
            this.framework = framework;

            OriginalName = "File.OpenFile";
        }

        protected override void OnExecute(object context, params object[] parameters)
        {
            // The using block disposes the dialog whether or not a file was chosen.
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                if (DialogResult.OK == dialog.ShowDialog())
                {
                    // The chosen path becomes a Uri for OpenEditor.
                    EditorFrame editorFrame = framework.OpenEditor(new Uri(dialog.FileName));
                    // Only the file name part is used as the caption, so "C:\docs\a.txt" gives
                    // "a.txt". It is set before EndInit finishes the frame.
                    editorFrame.Caption = Path.GetFileName(dialog.FileName);
                    editorFrame.EndInit();
                }
            }
        }
    }
}
