using System;

namespace Syritia.Fdt.Container
{
	/// <summary>
	/// Provides data for the 'ItemListResponse'-event.
	/// </summary>
	public class ItemListResponseEventArgs : EventArgs
	{
		#region Variables

		private string response;

		#endregion

		#region Properties

		/// <summary>
		/// Gets the response of the reading operation of the complete Item tree.
		/// </summary>
		public string Response
		{
			get { return response; }
		}

		#endregion

		/// <summary>
		/// Initializes a new instance of the 'ItemListResponseEventArgs'-class with given parameters.
		/// </summary>
		/// <param name="itemListResponse">The response of the reading operation of the complete Item tree.</param>
		public ItemListResponseEventArgs(string itemListResponse)
		{
            // Null and empty responses are both rejected with ArgumentNullException.
            if (itemListResponse == null || itemListResponse.Length <= 0)
            {
                throw new ArgumentNullException("itemListResponse");
            }
			response = itemListResponse;
		}
	}
}
