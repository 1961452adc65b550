/*
 * A RichTextBox that loads an RTF file into its document whenever the RtfFile dependency property
 * changes. The static constructor registers the property with a change callback. That callback
 * reads the file, if it exists, into a range spanning the whole document, replacing the previous
 * content.
 */
using System.IO;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Controls;

namespace BootstrapperApplication.UI
{
    public class RichTextBoxExt : RichTextBox
    {
        public static DependencyProperty RtfFileProperty;

        static RichTextBoxExt()
        {
            RtfFileProperty = DependencyProperty.Register("RtfFile", typeof(string), typeof(RichTextBoxExt), new PropertyMetadata(OnRtfFileChanged));
        }

        public string RtfFile
        {
            get { return (string)GetValue(RtfFileProperty); }
            set { SetValue(RtfFileProperty, value); }
        }

        private static void OnRtfFileChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            RichTextBoxExt dataObject = dependencyObject as RichTextBoxExt;
            if (dependencyObject != null)
            {
                ReadFile(dataObject.RtfFile, dataObject.Document);
            }
        }

        private static void ReadFile(string inFilename, FlowDocument inFlowDocument)
        {
            // A null or missing path leaves the current content as it is.
            if (File.Exists(inFilename))
            {
                TextRange range = new TextRange(inFlowDocument.ContentStart, inFlowDocument.ContentEnd);
                // Opened read-only with read sharing, so other readers of the file are not blocked
                // while it loads.
                FileStream fStream = new FileStream(inFilename, FileMode.Open, FileAccess.Read, FileShare.Read);
                range.Load(fStream, System.Windows.DataFormats.Rtf);
                fStream.Close();
            }
        }
        
    }
}
