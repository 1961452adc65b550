namespace System.Threading
{
	// This a dummy class that is used to support builing the System BCl
	// against a 2.0m Mono Corlib which does not support the
	// newer managed synchronization implementation.
	
	internal static class Monitor2xx
	{
		/// <summary>
		/// Enter and Exit do nothing, so callers get no mutual exclusion.
		/// </summary>
		public static void Enter(object o)
		{

		}

		public static void Exit(object o)
		{

		}
	}
}
