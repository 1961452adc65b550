/*
 * Adds a typed result to AsyncResult. The SetComplete overloads store the data before the base
 * signals, so a waiter woken by the signal sees the value. EndInvoke waits through the base, which
 * rethrows any recorded exception before the data is returned.
 */
namespace System.Threading {
	internal class AsyncResult<T>:AsyncResult
	{
		private T data;
		
		internal AsyncResult(AsyncCallback callback, object state) : base(callback, state) { }

		internal AsyncResult(AsyncCallback callback, object state, T data): base(callback, state)
		{
			this.data = data;
		}
		
		internal T Data {
			get {
				return data;
			}
			set {
				data = value;
			}
		}
		
		internal void SetComplete(T data)
		{
			SetComplete(data, null, false);
		}
		
		internal void SetComplete(T data, Exception e)
		{
			SetComplete(data, e, false);
		}
		
		internal void SetComplete(T data, Exception e, Boolean completedSynced)
		{
			// Must come before the base call, because the base signal and the callback expose the
			// result.
			this.data = data;
			SetComplete(e, completedSynced);
		}

		internal T EndInvoke()
		{
		    base.EndInvoke();
		    return this.data;
		}
	}
}
