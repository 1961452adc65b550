/*
 * Enumerates six switch modes with ordinals 0 to 5, the plain On and Off states before the four
 * edge modes.
 */
namespace com.ixbeza.MotionWorksIEC
{
	internal enum MC_SwitchMode
	{
		On = 0,
		Off = 1,
		EdgeOn = 2,
		EdgeOff = 3,
		EdgeSwitchPositive = 4,
		EdgeSwitchNegative = 5,
	}
}
