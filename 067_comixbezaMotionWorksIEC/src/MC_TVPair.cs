using Solvador;

namespace com.ixbeza.MotionWorksIEC
{
	// Native type for TVPair struct - time/velocity pair
	[Native]
	internal struct MC_TVPair
	{
		/// <summary>
		/// Native layout of two doubles; field order must not change.
		/// </summary>
		public double RelTime;  // Relative time
		public double Velocity; // Velocity value
	}
}
