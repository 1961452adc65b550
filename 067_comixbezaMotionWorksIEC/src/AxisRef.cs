/*
 * Wraps an axis number as the single ushort field of a [Native]-marked struct.
 */
using Solvador;

namespace com.ixbeza.MotionWorksIEC
{
	[Native]
	internal struct AxisRef
	{
		public ushort AxisNum;
	}
}
