namespace com.ixbeza.MotionWorksIEC
{
	// Y_ParameterType defines the data type to use when interpreting PLCopen parameters
	internal enum Y_ParameterType
	{
		// Use default parameters
		UseDefault = 0,
		// Tell mc type conversion to use UINT
		T_UINT = 1,
		// Tell mc type conversion to use UDINT
		T_UDINT = 2,
		// Tell mc type conversion to use SINT
		T_SINT = 3,
		// Tell mc type conversion to use USINT
		T_USINT = 4,
	}
}
