namespace com.ixbeza.MotionWorksIEC
{
	// Y_TableType identifies the type of cam table
	internal enum Y_TableType
	{
		// Undefined table type
		Undefined = 0,
		// MasterSlaveArray: array of master/slave position pairs
		MasterSlaveArray = 1,
	}
}
