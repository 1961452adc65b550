using System;

namespace Syritia.Fdt.Container
{
	/// <summary>
	/// Provides data for the 'PartialTopologyScanResult'-event.
	/// </summary>
	public class PartialTopologyScanResultEventArgs : EventArgs
	{
		#region Variables

		private IScanDtm scanResult;

		#endregion

		#region Properties

		/// <summary>
		/// Gets the scan result of the GatewayDtmProxy.
		/// </summary>
		public IScanDtm ScanResult
		{
			get { return scanResult; }
		}

		#endregion

		/// <summary>
		/// Initializes a new instance of the 'PartialTopologyScanResultEventArgs'-class with given parameters.
		/// </summary>
		/// <param name="scanResult">The scan result of the GatewayDtmProxy.</param>
		public PartialTopologyScanResultEventArgs(IScanDtm scanResult)
		{
			// Stored as given and may be null.
			this.scanResult = scanResult;
		}
	}
}
