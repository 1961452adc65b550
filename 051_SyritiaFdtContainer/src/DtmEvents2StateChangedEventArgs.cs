using System;

namespace Syritia.Fdt.Container
{
	/// <summary>
	/// Provides data for the 'DtmEvents2StateChanged'-event.
	/// </summary>
	public class DtmEvents2StateChangedEventArgs : EventArgs
	{
		#region Variables

		private IDtmProxy dtmProxy;
		private string xmldoc;

		#endregion

		#region Properties

		/// <summary>
		/// Gets the DtmProxy for wich the State has changed.
		/// </summary>
		public IDtmProxy DtmProxy
		{
			get { return dtmProxy; }
		}

		/// <summary>
		/// Gets the canged State.
		/// </summary>
		public string XmlDoc
		{
			get { return xmldoc; }
		}

		#endregion

		/// <summary>
		/// Initializes a new instance of the 'DtmEvents2StateChangedEventArgs'-class with given parameters.
		/// </summary>
		/// <param name="dtmProxy">The DtmProxy for wich the State has changed.</param>
		/// <param name="xmldoc">The canged State.</param>
		public DtmEvents2StateChangedEventArgs(IDtmProxy dtmProxy, string xmldoc)
		{
			// Only the proxy is required; XmlDoc may be null or empty.
			if (dtmProxy == null)
			{
				throw new ArgumentNullException("dtmProxy");
			}

			this.dtmProxy = dtmProxy;
			this.xmldoc = xmldoc;
		}
	}
}
