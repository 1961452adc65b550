/*
 * Base for file commands. It holds the framework and supplies one shared routine that saves a
 * single editor frame. The routine skips frames whose editor control is missing or unmodified. It
 * lets the factory for the document type update the document, then saves through the frame's
 * document if there is one, or else through a persistence service, and finally notifies the
 * control.
 */
namespace Syritia.UIFramework
{
    using System;
    using Syritia.Components;
    using Syritia.UIFramework.Implementation;

    public abstract class FileCommand : Command
    {
        #region Private Fields

        private Framework uiFramework;

        #endregion Private Fields

        protected FileCommand(Framework uiFramework) 
        {
            this.uiFramework = uiFramework;
        }

		#region Protected Properties

		protected Framework UiFramework
		{
			get { return uiFramework; }
		}

		#endregion Protected Properties

        protected void SaveEditorFrame(EditorFrame frame)
        {
            IEditorControl editorControl = frame.GetService(typeof(IEditorControl)) as IEditorControl;

            // A frame with no IEditorControl service, or one not modified, is left untouched, so
            // callers may pass every frame.
            if (editorControl == null || !editorControl.IsModified)
            {
                return;
            }

            IEditorFactory2 factory;
            IEditorFrame2 editorFrame = frame as IEditorFrame2;
            // The factory update runs before Save. If the frame is not an IEditorFrame2 or no
            // factory exists for its document type, this step is skipped.
            if (editorFrame != null && uiFramework.TryGetEditorFactory(editorFrame.DocumentType, out factory))
            {
                factory.UpdateDocument(editorFrame);
            }

            if (editorFrame != null && editorFrame.Document != null)
            {
                editorFrame.Document.Save();
            }
            else
            {
                // This is the fallback for frames without an IEditorFrame2 document; if the
                // service is absent, nothing is written.
                IEditorControlPersistence persistence = frame.GetService(typeof(IEditorControlPersistence)) as IEditorControlPersistence;
                if (persistence != null)
                {
                    persistence.Save();
                }
            }

            // The control is notified on every path past the modified check.
            editorControl.NotifyContentPersistent();
        }

    }
}
