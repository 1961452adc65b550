/*
 * Abstract base for wait handles. WaitOne returns false unless overridden, and Close and Dispose
 * both reach the virtual Dispose(bool) with true and suppress finalization.
 */
namespace System.Threading {

	public abstract class WaitHandle : IDisposable
	{
		
		public virtual bool WaitOne ()
		{
			return false;
		}
		
		public virtual void Close ()
		{
			Dispose();
		}
		
		public void Dispose ()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		
		protected virtual void Dispose (bool explicitDisposing)
		{}
		
		protected WaitHandle ()
		{}
	}
}
