using Solvador;

namespace com.ixbeza.MotionWorksIEC
{
	/// <summary>
	/// Native layout; Pattern is a short holding an MC_Detection_Pattern ordinal, not the enum.
	/// </summary>
	[Native]
	internal struct TriggerRef
	{
		// Input value to check
		public InputRef Input;

		// Bit to check
		public ushort Bit;

		// Pattern to watch for (MC_Detection_Pattern)
		public short Pattern;

		// Trigger reference ID
		public ushort ID;
	}
}
