/*
 * Names the two edges to detect, rising as 0 and falling as 1.
 */
namespace com.ixbeza.MotionWorksIEC
{
	internal enum MC_Detection_Pattern
	{
		Rising_Edge = 0,
		Falling_Edge = 1,
	}
}
