/*
 * Native environment hooks whose shown bodies return fixed values, a tick count of 0 and a culture
 * ID of 127, and write nothing to the console.
 */
namespace System
{
	using Solvador.Internal;

	[Native]
	internal static class EnvironmentInternal
	{
		public static UInt32 GetTickCount()
		{
			return 0;
		}

		internal static int GetCurrentCultureID()
		{
			return 127; // invariant culture
		}

		internal static void ConsoleWrite(String str)
		{
		}

		internal static void ConsoleWriteLine(String str)
		{
		}
	}
}
