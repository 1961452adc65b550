namespace com.ixbeza.MotionWorksIEC
{
	// Y_DisengageMethod defines how the slave axis disengages from synchronized motion
	internal enum Y_DisengageMethod
	{
		/// <summary>
		/// Y_DisengageData.EndMode stores these ordinals as a short; keep the values fixed.
		/// </summary>
		AtPosition = 0,
		Immediate = 1,
		EndOfProfile = 2,
	}
}
