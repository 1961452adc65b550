/*
 * Enumerates five direction choices with explicit ordinals 0 to 4, with noDirection last.
 */
namespace com.ixbeza.MotionWorksIEC
{
	internal enum MC_Direction
	{
		positive_direction = 0,
		shortest_way = 1,
		negative_direction = 2,
		current_direction = 3,
		noDirection = 4,
	}
}
