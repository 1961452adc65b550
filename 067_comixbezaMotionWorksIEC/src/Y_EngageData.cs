using Solvador;

namespace com.ixbeza.MotionWorksIEC
{
	// Y_EngageData contains the engage method and ramp parameters
	[Native]
	internal struct Y_EngageData
	{
		// Start mode (Y_EngageMethod ordinal as short)
		public short StartMode;

		/// <summary>
		/// These two bools sit between StartMode and RampIn in the native layout, so moving either
		/// one shifts every later field.
		/// </summary>
		public bool MasterRelative;

		public bool SlaveAbsolute;

		// Ramp in type
		public short RampIn;

		// Ramp in data 1
		public double RampInData1;

		// Ramp in data 2
		public double RampInData2;

		// Ramp in data 3
		public double RampInData3;

		// Ramp in data 4
		public double RampInData4;
	}
}
