using Solvador;

namespace com.ixbeza.MotionWorksIEC
{
	// Native type for TAPair struct - time/acceleration pair
	[Native]
	internal struct MC_TAPair
	{
		/// <summary>
		/// Native layout of two doubles; field order must not change.
		/// </summary>
		public double RelTime;      // Relative time
		public double Acceleration; // Acceleration value
	}
}
