/*
 * Static lock helpers that forward to MonitorInternal. A false result becomes
 * ArgumentNullException when the object is null and ExecutionEngineException otherwise.
 */
namespace System.Threading 
{
	public static class Monitor
	{
		public static void Enter(object o)
		{
			if (!MonitorInternal.Enter(o))
			{
				ErrorHandler(o);
			}
		}
		
		public static void Enter(object obj, ref bool lockTaken)
		{
			Enter(obj);
			// Set only after Enter returns without throwing.
			lockTaken = true;
		}
		
		public static void Exit(object o)
		{
			if (!MonitorInternal.Leave(o)) {
				ErrorHandler(o);
			}
		}
		
		
		private static void ErrorHandler(object o)
		{		
			if (o == null)
			{
				throw new ArgumentNullException();
			}
			throw new ExecutionEngineException();
		}

	}
}
