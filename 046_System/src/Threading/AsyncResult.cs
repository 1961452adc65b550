/*
 * IAsyncResult backed by a ManualResetEvent. SetComplete records the exception and flags, signals
 * the event, and then calls the callback on the completing thread. EndInvoke waits, closes the
 * event and rethrows any recorded exception. After the event is closed, both SetComplete and a
 * second EndInvoke throw ObjectDisposedException. The finalizer passes false to Dispose, so only
 * an explicit Dispose closes the event.
 */
namespace System.Threading 
{
    using System;
    using System.Threading;

	internal class AsyncResult : IAsyncResult, IDisposable
	{
		private bool isCompleted;
		private bool completedSynchronously;		
		private ManualResetEvent asyncWaitHandle;
		private AsyncCallback callback;
		private object state;
		private Exception exception;

		internal AsyncResult(AsyncCallback callback, object state) 
		{
			this.state = state;
			this.callback = callback;
			this.asyncWaitHandle = new ManualResetEvent(false);
		}

		~AsyncResult()
		{
			Dispose(false);
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual internal void Dispose(bool disposing)
		{
			if (disposing) 
			{
				CloseWaitHandle();
			}
		}

		public bool IsCompleted 
		{
			get { return this.isCompleted;}
		}
		
		public WaitHandle AsyncWaitHandle 
		{
			get { return this.asyncWaitHandle;}
		}

		public object AsyncState 
		{
			get { return this.state;}
		}
		
		
		public bool CompletedSynchronously 
		{
			get { return this.completedSynchronously;}
		}
		
		internal Exception Exception 
		{
			get { return exception;}
		}
		
		internal AsyncCallback Callback 
		{
			get { return callback;}
		}
		
		internal void SetComplete()
		{
			SetComplete(null, false);
		}
		
		internal void SetComplete(Exception e)
		{
			SetComplete(e, false);
		}
		
		internal void SetComplete(Exception e, Boolean completedSynced)
		{
			// A null handle means it was closed by EndInvoke or Dispose.
			if (asyncWaitHandle == null) {
				throw new ObjectDisposedException(ObjectFullName);
			}
			exception = e;
			this.completedSynchronously = completedSynced;
			this.isCompleted = true;
			// Signals before calling the callback, so a callback that calls EndInvoke does not
			// block.
			this.asyncWaitHandle.Set();
			
			if (null != callback) {
				callback(this);
			}
		}
				
		internal void EndInvoke()
		{
			if (asyncWaitHandle == null) {
				throw new ObjectDisposedException(ObjectFullName);
			}			
			asyncWaitHandle.WaitOne();
			// Closes the handle before rethrowing, so it is released on both the success path and
			// the failure path.
			CloseWaitHandle();			
			if (exception != null) {
				throw exception;
			}
		}

		private void CloseWaitHandle() 
		{
			if (asyncWaitHandle != null) 
			{
				asyncWaitHandle.Dispose();
				// Nulling the handle marks this object as closed for the checks above.
				asyncWaitHandle = null;
			}
		}
	}
}
