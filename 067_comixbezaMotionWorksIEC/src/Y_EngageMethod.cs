namespace com.ixbeza.MotionWorksIEC
{
	// Y_EngageMethod defines how the slave axis engages with synchronized motion
	internal enum Y_EngageMethod
	{
		/// <summary>
		/// Y_EngageData.StartMode stores these ordinals as a short; keep the values fixed.
		/// </summary>
		AtPosition = 0,
		Immediate = 1,
		Linked = 2,
	}
}
