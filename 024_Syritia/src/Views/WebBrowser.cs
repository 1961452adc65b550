using System.ComponentModel;

namespace Syritia.Views
{
	/// <summary>
	/// The control of the HTML editor: a web browser that shows a page from its address, or from a
	/// text that is handed to it.
	/// </summary>
	public class WebBrowser : System.Windows.Forms.WebBrowser
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="WebBrowser"/> class for the component that
		/// creates the editor.
		/// </summary>
		public WebBrowser(ISite site)
		{
			this.AllowWebBrowserDrop = false;
		}

		/// <summary>Shows an HTML text.</summary>
		public void SetEditorContent(string content)
		{
			this.DocumentText = content;
		}
	}
}
