namespace System
{
	using System;
	using Solvador.Internal;

	public static class Environment
	{
		public static int TickCount
		{
			get
			{
				return (int)EnvironmentInternal.GetTickCount();
			}
		}

		public static string NewLine
		{
			get { return "\r\n"; }
		}

		/// <summary>
		/// The host reports the length first; a buffer of that many spaces is then filled in place.
		/// </summary>
		public static string CurrentDirectory
		{
			get
			{
				// Get the buffer size needed
				int bufferSize = System.IO.FileStreamInternal.GetCurrentDirectoryLength();
				if (bufferSize <= 0) throw new NotSupportedException();

				// Create a buffer and retrieve the string
				String buffer = new String(' ', bufferSize);
				int length = System.IO.FileStreamInternal.GetCurrentDirectory(buffer);

				// throw if the length returned differs from the buffer size
				if (length != bufferSize) throw new System.IO.IOException();

				// Otherwise return the string
				return buffer;
			}
		}
	}
}
