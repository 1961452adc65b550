using System;

namespace Syritia.Fdt.Container
{
	/// <summary>
	/// Provides data for the 'DtmInstanceLimitReaching'-event.
	/// </summary>
	public class DtmInstanceLimitReachingEventArgs : EventArgs
	{
		#region Variables

		private int maxCountDtmInstances;
		/// <summary>
		/// Not checked against the maximum; a remaining count above the maximum or below zero is
		/// accepted.
		/// </summary>
		private int remainingDtmInstances;

		#endregion

		#region Properties

		/// <summary>
		/// Gets the maximum number of allowed DTM instances.
		/// </summary>
		public int MaxCountDtmInstances
		{
			get { return maxCountDtmInstances; }
		}

		/// <summary>
		/// Gets the remaining number of allowed DTM instances.
		/// </summary>
		public int RemainingDtmInstances
		{
			get { return remainingDtmInstances; }
		}

		#endregion

		/// <summary>
		/// Initializes a new instance of the 'DtmInstanceLimitReachingEventArgs'-class with given parameters.
		/// </summary>
		/// <param name="remainingDtmInstances">The remaining number of allowed DTM instances.</param>
		/// <param name="maxCountDtmInstances">The maximum number of allowed DTM instances.</param>
		public DtmInstanceLimitReachingEventArgs(int remainingDtmInstances,int maxCountDtmInstances)
		{
			// The remaining count comes first in the parameter list, before the maximum; swapping
			// the arguments still compiles.
			this.remainingDtmInstances = remainingDtmInstances;
			this.maxCountDtmInstances = maxCountDtmInstances;
		}
	}
}
