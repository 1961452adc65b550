using System;

namespace Syritia.Fdt.Container
{
	/// <summary>
	/// Provides data for the 'DtmInstanceLimitReachedEventArgs'-event.
	/// </summary>
	public class DtmInstanceLimitReachedEventArgs : EventArgs
	{
		#region Variables

		/// <summary>
		/// Stored unchecked; zero or negative values are passed through as given.
		/// </summary>
		private int maxCountDtmInstances;

		#endregion

		#region Properties

		/// <summary>
		/// Gets the maximum number of allowed DTM instances.
		/// </summary>
		public int MaxCountDtmInstances
		{
			get { return maxCountDtmInstances; }
		}

		#endregion

		/// <summary>
		/// Initializes a new instance of the 'DtmInstanceLimitReachedEventArgs'-class with given parameters.
		/// </summary>
		/// <param name="maxCountDtmInstances">The maximum number of allowed DTM instances.</param>
		public DtmInstanceLimitReachedEventArgs(int maxCountDtmInstances)
		{
			// No range check is made on the limit.
			this.maxCountDtmInstances = maxCountDtmInstances;
		}
	}
}
