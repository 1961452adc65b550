using System;

namespace Syritia.Fdt.Container
{
	/// <summary>
	/// Provides data for the 'WriteResponse'-event.
	/// </summary>
	public class WriteResponseEventArgs : EventArgs
	{
		#region Variables

		private string	response;

		#endregion

		#region Properties

		/// <summary>
		/// Gets the response of the writing operation of the declared device.
		/// </summary>
		public string Response
		{
			get { return response; }
		}

		#endregion

		/// <summary>
		/// Initializes a new instance of the 'WriteResponseEventArgs'-class with given parameters.
		/// </summary>
		/// <param name="writeResponse">The response of the writing operation of the declared device.</param>
		public WriteResponseEventArgs(string writeResponse)
		{
            // Null and empty responses are both rejected.
            if (writeResponse == null || writeResponse.Length <= 0 )
            {
                throw new ArgumentNullException("writeResponse");
            }
            response = writeResponse;
		}
	}
}
