using System;

namespace Syritia.Fdt.Container
{
	/// <summary>
	/// Provides data for the 'ErrorOccurredEventArgs'-event.
	/// </summary>
	public class ErrorOccurredEventArgs : EventArgs
	{
		#region Variables

		private IDtmProxy dtmProxy;
		private string errorMessage;

		#endregion

		#region Properties

		/// <summary>
		/// Gets the distinct DtmProxy reference.
		/// </summary>
		public IDtmProxy DtmProxy
		{
			get { return dtmProxy; }
		}

		/// <summary>
		/// Gets the error message.
		/// </summary>
		public string ErrorMessage
		{
			get { return errorMessage; }
		}

		#endregion

		/// <summary>
		/// Initializes a new instance of the 'ErrorOccurredEventArgs'-class with given parameters.
		/// </summary>
		/// <param name="dtmProxy">The distinct DtmProxy reference.</param>
		/// <param name="errorMessage">The error message.</param>
		public ErrorOccurredEventArgs(IDtmProxy dtmProxy,string errorMessage)
		{
			// Neither value is validated; both DtmProxy and ErrorMessage may be null.
			this.dtmProxy = dtmProxy;
			this.errorMessage = errorMessage;
		}
	}
}
