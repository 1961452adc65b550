using System;

namespace Syritia.Fdt.Container
{
	/// <summary>
	/// Provides data for the 'PrintOccurred'-event.
	/// </summary>
	public class PrintOccurredEventArgs : EventArgs
	{
		#region Variables

		private IDtmProxy dtmProxy;
		private string document;

		#endregion

		#region Properties

		/// <summary>
		/// Gets the IDtmProxy of the printed document.
		/// </summary>
		public IDtmProxy DtmProxy
		{
			get { return dtmProxy; }
		}

		/// <summary>
		/// Gets the data for the printed document.
		/// </summary>
		public string Document
		{
			get { return document; }
		}

		#endregion

		/// <summary>
		/// Initializes a new instance of the 'PrintOccurredEventArgs'-class with given parameters.
		/// </summary>
		/// <param name="dtmProxy">The IDtmProxy of the printed document.</param>
		/// <param name="document">The data for the printed document.</param>
		public PrintOccurredEventArgs(IDtmProxy dtmProxy, string document)
		{
			// Neither value is validated; both may be null.
			this.dtmProxy = dtmProxy;
			this.document = document;
		}
	}
}
