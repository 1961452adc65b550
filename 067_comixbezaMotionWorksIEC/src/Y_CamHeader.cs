using System;
using Solvador;

namespace com.ixbeza.MotionWorksIEC
{
	// Y_CamHeader is the header of a cam table, describing the table type and size
	[Native]
	internal struct Y_CamHeader
	{
		// Type of cam table (Y_TableType ordinal as short)
		public short TableType;

		// Reserved
		public ushort Reserved1;

		// Size of data
		public uint DataSize;
	}
}
