using System;

namespace Syritia.Fdt.Container
{
	/// <summary>
	/// Provides data for the 'SingleInstanceItemListChanged'-event.
	/// </summary>
	public class SingleInstanceItemListChangedEventArgs : EventArgs
	{
		#region Variables

		private IDtmProxy dtmProxy;

		#endregion

		#region Properties

		/// <summary>
		/// Gets the IDtmProxy for wich the instance item need to be changed.
		/// </summary>
		public IDtmProxy DtmProxy
		{
			get { return dtmProxy; }
		}

		#endregion

		/// <summary>
		/// Initializes a new instance of the 'SingleInstanceItemListChangedEventArgs'-class with given parameters.
		/// </summary>
		/// <param name="dtmProxy">The IDtmProxy for wich the instance item need to be changed.</param>
		public SingleInstanceItemListChangedEventArgs(IDtmProxy dtmProxy)
		{
			// A null proxy throws ArgumentNullException.
			if (dtmProxy == null)
			{
				throw new ArgumentNullException("dtmProxy");
			}
			this.dtmProxy = dtmProxy;
		}
	}
}
