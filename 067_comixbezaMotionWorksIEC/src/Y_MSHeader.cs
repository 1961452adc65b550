using Solvador;

namespace com.ixbeza.MotionWorksIEC
{
	// Y_MSHeader is the header for masterSlaveArray arrays
	[Native]
	internal struct Y_MSHeader
	{
		/// <summary>
		/// Field order and the reserved padding define the native layout; insert nothing here.
		/// </summary>
		public bool SlaveIncremental;

		public bool MasterIncremental;

		// Reserved
		public ushort Reserved1;

		// Reserved
		public ushort Reserved2;

		// Reserved
		public ushort Reserved3;
	}
}
