/*
 * Lets the user pick a file in a dialog, opens it as a document through the framework and shows it
 * in an editor frame. The lower-cased file extension serves as the document type. The first editor
 * system name configured for the opened document's type picks the editor. The new frame is
 * captioned with the file name and attached to the framework.
 */
namespace Syritia.Internal.UIFramework
{
    using System;
    using System.Windows.Forms;
    using Syritia.Components;
    using Syritia.UIFramework;
    using SysPath = System.IO.Path;

    /// <summary>
    /// Wrapper command implementation to execute the open file command.
    /// </summary>
    public class OpenFileCommand : Command
    {
        /// <summary>
        /// Framework used to open the document, look up editors, and create and attach the frame.
        /// </summary>
        private IUIFramework framework;

        /// <summary>
        /// Initializes a new instance of the <see cref="OpenFileCommand"/> class.
        /// </summary>
        /// <param name="framework">The framework instance.</param>
        internal OpenFileCommand(IUIFramework framework)
        {
            this.framework = framework;
            this.OriginalName = "File.OpenFile";
        }

        /// <summary>
        /// Performs actions associated with executing the command.
        /// </summary>
        /// <param name="context">The current context.</param>
        /// <param name="parameters">The parameters associated with execution.</param>
        protected override void OnExecute(object context, params object[] parameters)
        {
            // The using block disposes the dialog once the method leaves it, even when an
            // exception is thrown.
            using (OpenFileDialog openFileDialog = new OpenFileDialog())
            {
                if (openFileDialog.ShowDialog() == DialogResult.OK)
                {
                    Uri uri = new Uri(openFileDialog.FileName);
                    // The extension keeps its leading dot and is lower-cased, so
                    // "C:\Data\Plant.XML" gives ".xml".
                    string documentType = SysPath.GetExtension(uri.LocalPath).ToLowerInvariant();
                    Syritia.Documents.IDocument2 document = this.framework.OpenDocument(documentType, uri, false);
                    // A null document ends the command without creating any frame.
                    if (document != null)
                    {
                        EditorFrameDescription frameDescription = new EditorFrameDescription();
                        string[] editorSystemNames = this.framework.GetConfiguredDocumentEditorSystemNames(document.DocumentType);
                        // Only the first configured name is taken; an empty array leaves the
                        // description as constructed, and the check below then decides.
                        foreach (string editorSystemName in editorSystemNames)
                        {
                            frameDescription.EditorSystemName = editorSystemName;
                            break;
                        }

                        if (!string.IsNullOrEmpty(frameDescription.EditorSystemName))
                        {
                            frameDescription.Document = document;
                            IEditorFrame editorFrame = this.framework.CreateEditorFrame(frameDescription);
                            if (editorFrame != null)
                            {
                                // The caption keeps the file name's own casing, e.g. "Plant.XML".
                                editorFrame.Caption = SysPath.GetFileName(openFileDialog.FileName);
                                this.framework.AttachEditorFrame(editorFrame);
                            }
                        }                        
                    }
                }
            }
        }
    }
}
