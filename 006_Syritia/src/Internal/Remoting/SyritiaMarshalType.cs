namespace Syritia.Internal.Remoting
{
	/// <summary>
	/// How a string (or a string inside an object) is encoded on the wire. The packed formatter
	/// sends the value as one byte, so the numbers must stay below 256.
	/// </summary>
	public enum SyritiaMarshalType
	{
		/// <summary>
		/// No marshalling given: strings go as UTF-16.
		/// </summary>
		None = 0,
		AnsiString = 1,
		Utf8String = 2,
		Utf16String = 3,

		/// <summary>
		/// The names used by the service contracts.
		/// </summary>
		Ansi = AnsiString,
		ByteString = AnsiString,
		String = Utf8String,
		Unicode = Utf16String,
	}
}
