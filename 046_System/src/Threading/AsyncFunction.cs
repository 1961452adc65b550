/*
 * Runs a two-argument function on a thread-pool thread using the Begin/End pattern. BeginInvoke
 * stores the arguments and a new AsyncResult in fields, queues RunOperationAsync and returns that
 * result. The worker then completes the result with the return value or with the caught exception.
 * EndInvoke accepts only that stored result, waits for it, and returns the value or rethrows. Each
 * BeginInvoke overwrites the stored fields, so an instance serves one call at a time.
 */
namespace System.Threading {
	internal class AsyncFunction<T1,T2,TResult>
	{
		private T1 arg1;
		private T2 arg2;
		private Func<T1,T2,TResult> operation;
		private AsyncResult<TResult> asyncResult;
		
		internal AsyncFunction(Func<T1,T2,TResult> operation) 
		{
			this.operation = operation;
		}

		internal static AsyncFunction<T1,T2,TResult> Create(Func<T1,T2,TResult> operation)
		{
			AsyncFunction<T1,T2,TResult> asyncFunction = new AsyncFunction<T1,T2,TResult>(operation);
			return asyncFunction;
		}

		internal AsyncResult<TResult> BeginInvoke(T1 arg1, T2 arg2, AsyncCallback callback, object state)
		{
			this.arg1 = arg1;
			this.arg2 = arg2;
			this.asyncResult = new AsyncResult<TResult>(callback, state);
			// The state passed here reaches RunOperationAsync, but that method does not read it;
			// the callback gets it through AsyncState.
			ThreadPool.QueueUserWorkItem(new WaitCallback(RunOperationAsync), state);
			return this.asyncResult;
		}

		internal TResult EndInvoke(IAsyncResult asyncResult)
		{
			if (asyncResult == null) {
				throw new ArgumentNullException();
			}
			
			// Compared by reference against the result this instance returned.
			if (this.asyncResult != asyncResult) {
				throw new ArgumentException();
			}
			
			// Blocks until SetComplete signals the handle. A thrown exception is recorded and
			// rethrown here.
			asyncResult.AsyncWaitHandle.WaitOne();
			if (this.asyncResult.Exception != null) {
				throw this.asyncResult.Exception;
			}
			return this.asyncResult.Data;
		}


		private void RunOperationAsync(object state)
		{
			try {
				// Reads the arguments from fields, not from the work item's state.
				TResult Result = operation(arg1, arg2);
				asyncResult.SetComplete(Result);
			}
			catch (Exception e) {
				asyncResult.SetComplete(e);
			}
		}

	}
}
