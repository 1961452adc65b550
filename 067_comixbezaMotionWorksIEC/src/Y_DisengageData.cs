using Solvador;

namespace com.ixbeza.MotionWorksIEC
{
	// Y_DisengageData contains the disengage method and ramp parameters
	[Native]
	internal struct Y_DisengageData
	{
		// End mode (Y_DisengageMethod ordinal as short)
		public short EndMode;

		// Ramp out type
		public short RampOut;

		// Ramp out data 1
		public double RampOutData1;

		// Ramp out data 2
		public double RampOutData2;

		// Ramp out data 3
		public double RampOutData3;

		// Ramp out data 4
		public double RampOutData4;
	}
}
