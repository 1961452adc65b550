namespace Syritia
{
	using System;

	/// <summary>
	/// Turns binary data into text and back, for data kept in text form.
	/// </summary>
	internal static class Converter
	{
		public static string ToBase64String(byte[] data)
		{
			return Convert.ToBase64String(data);
		}

		public static byte[] FromBase64String(string text)
		{
			return Convert.FromBase64String(text);
		}
	}
}
