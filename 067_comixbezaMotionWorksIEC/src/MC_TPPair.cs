using Solvador;

namespace com.ixbeza.MotionWorksIEC
{
	// Native type for TPPair struct - time/position pair
	[Native]
	internal struct MC_TPPair
	{
		/// <summary>
		/// Native layout of two doubles; field order must not change.
		/// </summary>
		public double RelTime; // Relative time
		public double RelPos;  // Relative position
	}
}
