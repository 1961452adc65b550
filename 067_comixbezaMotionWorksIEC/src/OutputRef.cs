/*
 * Holds one ushort ID for an output in a [Native]-marked struct, laid out the same way as
 * InputRef.
 */
using Solvador;

namespace com.ixbeza.MotionWorksIEC
{
	[Native]
	internal struct OutputRef
	{
		public ushort ID;
	}
}
