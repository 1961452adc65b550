using System;

namespace Syritia.Fdt.Container
{
	/// <summary>
	/// Provides data for the 'ReadResponse'-event.
	/// </summary>
	public class ReadResponseEventArgs : EventArgs
	{
		#region Variables

		private string response;

		#endregion

		#region Properties

		/// <summary>
		/// Gets the response of the reading operation of the declared device.
		/// </summary>
		public string Response
		{
			get { return response; }
		}

		#endregion

		/// <summary>
		/// Initializes a new instance of the 'ReadResponseEventArgs'-class with given parameters.
		/// </summary>
		/// <param name="readResponse">The response of the reading operation of the declared device.</param>
		public ReadResponseEventArgs(string readResponse)
		{
            // Null and empty responses are both rejected.
            if (readResponse == null || readResponse.Length <= 0 )
            {
                throw new ArgumentNullException("readResponse");
            }
			response = readResponse;
		}
	}
}
