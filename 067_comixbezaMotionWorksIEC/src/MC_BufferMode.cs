/*
 * Lists eight buffer modes with explicit ordinals 0 to 7, from Aborting through NoBufferMode.
 */
namespace com.ixbeza.MotionWorksIEC
{
	internal enum MC_BufferMode
	{
		/// <summary>
		/// Being zero, Aborting is also the default value of an unset field of this type.
		/// </summary>
		Aborting = 0,
		Buffered = 1,
		BlendingLow = 2,
		BlendingPrevious = 3,
		BlendingNext = 4,
		BlendingHigh = 5,
		BlendingInterp = 6,
		NoBufferMode = 7,
	}
}
