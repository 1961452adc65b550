namespace Syritia.Internal.Remoting
{
	/// <summary>
	/// Type tags of object values on the wire. The numbers are the runtime's element types; 19, 26
	/// and 30 stand for the strings of older peers, which carry their encoding in the tag.
	/// </summary>
	internal enum CorElementType : byte
	{
		Void = 0x01,
		Boolean = 0x02,
		Char = 0x03,
		I1 = 0x04,
		U1 = 0x05,
		I2 = 0x06,
		U2 = 0x07,
		I4 = 0x08,
		U4 = 0x09,
		I8 = 0x0A,
		U8 = 0x0B,
		R4 = 0x0C,
		R8 = 0x0D,
		String = 0x0E,
		UTF16StringKWOldStyle = 0x13,
		Array = 0x14,
		UTF8StringKWOldStyle = 0x1A,
		AnsiStringKWOldStyle = 0x1E,
	}
}
