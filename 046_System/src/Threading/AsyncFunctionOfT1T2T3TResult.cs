/*
 * Runs a three-argument function on a thread-pool thread behind a Begin/End pair. BeginInvoke
 * keeps the three arguments and a fresh AsyncResult in instance fields, then queues
 * RunOperationAsync. The worker completes that result with either the return value or the
 * exception it caught. EndInvoke rejects any IAsyncResult other than the one it returned, blocks
 * on its handle, and then rethrows or returns Data.
 */
namespace System.Threading {
	internal class AsyncFunction<T1,T2,T3,TResult>
	{
		private T1 arg1;
		private T2 arg2;
		private T3 arg3;
		private Func<T1,T2,T3,TResult> operation;
		private AsyncResult<TResult> asyncResult;
		
		internal AsyncFunction(Func<T1,T2,T3,TResult> operation) 
		{
			this.operation = operation;
		}

		internal static AsyncFunction<T1,T2,T3,TResult> Create(Func<T1,T2,T3,TResult> operation)
		{
			AsyncFunction<T1,T2,T3,TResult> asyncFunction = new AsyncFunction<T1,T2,T3,TResult>(operation);
			return asyncFunction;
		}

		internal AsyncResult<TResult> BeginInvoke(T1 arg1, T2 arg2, T3 arg3, AsyncCallback callback, object state)
		{
			this.arg1 = arg1;
			this.arg2 = arg2;
			this.arg3 = arg3;
			this.asyncResult = new AsyncResult<TResult>(callback, state);
			// RunOperationAsync ignores this state; callers receive it through AsyncState.
			ThreadPool.QueueUserWorkItem(new WaitCallback(RunOperationAsync), state);
			return this.asyncResult;
		}

		internal TResult EndInvoke(IAsyncResult asyncResult)
		{
			if (asyncResult == null) {
				throw new ArgumentNullException();
			}
			
			// Only the exact result object from BeginInvoke is accepted.
			if (this.asyncResult != asyncResult) {
				throw new ArgumentException();
			}
			
			// Waits for completion and returns Data. An exception caught on the worker is
			// rethrown by this method.
			asyncResult.AsyncWaitHandle.WaitOne();
			if (this.asyncResult.Exception != null) {
				throw this.asyncResult.Exception;
			}
			return this.asyncResult.Data;
		}


		private void RunOperationAsync(object state)
		{
			try {
				// The arguments come from the fields set by BeginInvoke.
				TResult Result = operation(arg1, arg2, arg3);
				asyncResult.SetComplete(Result);
			}
			catch (Exception e) {
				asyncResult.SetComplete(e);
			}
		}

	}
}
