namespace com.ixbeza.MotionWorksIEC
{
	// Y_AdjustMode defines how the cam table should be adjusted
	internal enum Y_AdjustMode
	{
		/// <summary>
		/// Explicit ordinals; keep them stable wherever this mode is passed as a number.
		/// </summary>
		MasterDistance = 0,
		ElapsedTime = 1,
		WithinRange = 2,
	}
}
