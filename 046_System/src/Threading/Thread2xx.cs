/*
 * Runs queued callbacks on a small pool of worker threads, and builds Begin/End async wrappers on
 * top of that pool. QueueUserWorkItem hands a task to the first empty or idle slot and sets that
 * worker's auto-reset event. It queues the task instead when no slot is free or other tasks are
 * already waiting. Each worker runs its task, clears it to become idle, and then calls
 * ScheduleWaitingTasks to pass queued tasks to idle workers. The static slot array, task queue and
 * thread counts are shared, and they are changed under syncRoot. The async wrappers record
 * completion or the thrown exception in an AsyncResult, which EndInvoke waits on.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;


namespace System.Threading {
    internal class Thread2xx {
        private Thread m_next;
        private String m_name;
        private ushort m_state;
        private ushort m_prio;
        private ThreadStart m_start;

        ~Thread2xx() {
        }

        public ThreadPriority Priority {
            set {
            }
        }

        public void Start() {
        }

        public void Resume() {
        }

        public void Suspend() {
        }

        public void Abort() {
        }

        public static void Sleep(int ms) {
        }

        private bool create(ThreadStart worker) {
            return false;
        }

        private bool isCurrent() {
            return false;
        }
    }

    public class ThreadPool {
        /// <summary>
        /// One slot per allowed worker, indexed by worker id; a null slot has no worker yet and is
        /// filled on demand, and the array length follows maxThreadCount.
        /// </summary>
        private static WorkerThread[] workerThreadPool;
        /// <summary>
        /// Stays null until the first QueueUserWorkItem, and HasStarted treats a non-null queue as
        /// the pool being in use; tasks wait here in FIFO order when no worker is free.
        /// </summary>
        private static Queue taskQueue;
        /// <summary>
        /// Lock object for all pool-wide state: the slots, the queue and both counts.
        /// </summary>
        private static Object syncRoot;

        private const int minThreadCountDefault = 1;
        private const int maxThreadCountDefault = 5;

        private static int minThreadCount;
        private static int maxThreadCount;

        static ThreadPool() {
            syncRoot = new Object();

            minThreadCount = minThreadCountDefault;
            maxThreadCount = maxThreadCountDefault;

            // With the defaults the array has five slots and only slot 0 gets a worker up front;
            // constructing a WorkerThread starts its thread, which then blocks until it is
            // signalled.
            workerThreadPool = new WorkerThread[maxThreadCount];
            for (int i = 0; i < minThreadCount; ++i)
                workerThreadPool[i] = new WorkerThread(i);
        }

        public static void GetMaxThreads(out int workerThreads, out int completionPortThreads) {
            lock (syncRoot) {
                // There are no completion-port threads, so that count is always reported as 0.
                completionPortThreads = 0;
                workerThreads = maxThreadCount;
            }
        }

        public static void GetMinThreads(out int workerThreads, out int completionPortThreads) {
            lock (syncRoot) {
                completionPortThreads = 0;
                workerThreads = minThreadCount;
            }
        }

        public static void GetAvailableThreads(out int workerThreads, out int completionPortThreads) {
            lock (syncRoot) {
                completionPortThreads = 0;

                // A slot counts as busy only if it holds a worker with a task; empty slots count
                // as available, so five slots with two busy workers report 3.
                int threadsBusy = 0;
                for (int i = 0; i < workerThreadPool.Length; ++i) {
                    if (workerThreadPool[i] != null && workerThreadPool[i].IsWorking)
                        ++threadsBusy;
                }

                workerThreads = maxThreadCount - threadsBusy;
            }
        }

        public static bool SetMaxThreads(int workerThreads, int completionPortThreads) {
            // Validation runs before the lock is taken: the cap is 256, the new maximum may not
            // drop below the minimum, and shrinking is refused once the queue exists.
            if (completionPortThreads != 0)
                throw new NotSupportedException();

            if (workerThreads > 256)
                return false;

            if (workerThreads < minThreadCount)
                return false;

            if (workerThreads < maxThreadCount && HasStarted())
                throw new NotSupportedException("Decreasing number of max worker threads when thread pool is yet in use is not supported");

            // An unchanged value succeeds without rebuilding the array.
            if (workerThreads == maxThreadCount)
                return true;

            lock (syncRoot) {
                maxThreadCount = workerThreads;
                WorkerThread[] newWorkerThreadPool = new WorkerThread[maxThreadCount];

                // adjust new pool
                int MaxCount = Math.Min(maxThreadCount, workerThreadPool.Length);
                // Slots below the smaller of the two lengths carry over: shrinking 5 to 3 keeps
                // slots 0-2, and growing 5 to 8 keeps all five and leaves slots 5-7 null for lazy
                // creation.
                for (int i = 0; i < MaxCount; ++i)
                    newWorkerThreadPool[i] = workerThreadPool[i];

                // Workers in slots past the new length are told to stop, which ends their Work
                // loop once it wakes.
                for (int i = MaxCount; i < workerThreadPool.Length; ++i) {
                    if (workerThreadPool[i] != null) {
                        workerThreadPool[i].Stop();
                        workerThreadPool[i] = null;
                    }
                }

                workerThreadPool = newWorkerThreadPool;
            }

            // Growing a started pool may add empty slots, so queued tasks are offered to them;
            // ScheduleWaitingTasks takes the lock itself, which is why this runs after the lock is
            // released.
            if (HasStarted())
                ScheduleWaitingTasks();

            return true;
        }

        public static bool SetMinThreads(int workerThreads, int completionPortThreads) {
            if (completionPortThreads != 0)
                throw new NotSupportedException();

            // After the negative check, a lower value on a started pool throws before the equality
            // and maximum checks are reached.
            if (workerThreads < 0)
                return false;

            if (workerThreads < minThreadCount && HasStarted())
                throw new NotSupportedException("Decreasing number of min worker threads when thread pool is yet in use is not supported");

            if (workerThreads == minThreadCount)
                return true;

            // The minimum may not exceed the maximum, since the loops below index slots up to
            // minThreadCount - 1.
            if (workerThreads > maxThreadCount)
                return false;

            lock (syncRoot) {
                int OldMinThreadCount = minThreadCount;
                minThreadCount = workerThreads;

                // Raising 1 to 3 creates workers in slots 1 and 2 if they are empty; lowering,
                // allowed only before the pool starts, stops and clears the slots from the new
                // minimum up to the old one.
                if (OldMinThreadCount < minThreadCount) {
                    // init new threads threads
                    for (int i = OldMinThreadCount; i < minThreadCount; ++i)
                        if (workerThreadPool[i] == null)
                            workerThreadPool[i] = new WorkerThread(i);
                } else {
                    // stop old threads
                    for (int i = minThreadCount; i < OldMinThreadCount; ++i)
                        if (workerThreadPool[i] != null) {
                            workerThreadPool[i].Stop();
                            workerThreadPool[i] = null;
                        }
                }
            }

            return true;
        }

        public static bool QueueUserWorkItem(WaitCallback callBack) {
            return QueueUserWorkItem(callBack, null);
        }

        public static bool QueueUserWorkItem(WaitCallback callback, object state) {
            if (callback == null)
                throw new ArgumentNullException();

            // The task object is built outside the lock; a null callback is rejected before
            // anything is queued.
            TaskInfo newTask = new TaskInfo(callback, state);
            lock (syncRoot) {
                // The first queued item creates the queue, and from then on neither thread count
                // can be lowered.
                EnsureStarted();

                // If tasks are already waiting, the new one joins the end of the queue so it does
                // not overtake them.
                if (taskQueue.Count > 0) {
                    taskQueue.Enqueue(newTask);
                } else {
                    WorkerThread Thread = GetPendingWorkerThread();
                    if (Thread != null) {
                        // The task is stored before the event is set so the woken worker finds it;
                        // with no free slot the task waits in the queue.
                        Thread.TaskInfo = newTask;
                        Thread.Start();
                    } else {
                        taskQueue.Enqueue(newTask);
                    }
                }
            }

            // The result is always true; a call is rejected only by the null check throwing.
            return true;
        }

        // only call in locked regions
        private static bool HasStarted() {
            return (taskQueue != null);
        }

        // only call in locked regions
        private static void EnsureStarted() {
            if (taskQueue == null)
                taskQueue = new Queue();
        }

        /// <summary>
        /// Called by workers after each task and by SetMaxThreads: it pairs queued tasks with free
        /// workers until the queue empties or no worker is free, and returns whether at least one
        /// was started.
        /// </summary>
        private static bool ScheduleWaitingTasks() {
            bool threadStartAvailable = false;

            while (taskQueue.Count > 0) {
                WorkerThread pendingThread = null;
                lock (syncRoot) {
                    // The count is read again under the lock because another worker may have
                    // emptied the queue since the unlocked loop test.
                    if (taskQueue.Count > 0) {
                        pendingThread = GetPendingWorkerThread();
                        if (pendingThread != null)
                            pendingThread.TaskInfo = (TaskInfo)taskQueue.Dequeue();
                    }
                }

                if (pendingThread == null)
                    break;

                // Signalling happens outside the lock; the worker's non-null task already marks it
                // busy, so no other caller picks it.
                pendingThread.Start();
                threadStartAvailable = true;
            }

            return threadStartAvailable;
        }

        // only call in locked regions
        private static WorkerThread GetPendingWorkerThread() {
            WorkerThread pendingThread = null;

            // Scans from slot 0 and returns the first slot that is either empty, where a worker is
            // created and started, or whose worker has no task; for slots [busy, null, idle] it
            // returns a new worker in slot 1, and it returns null if every slot is busy.
            for (int i = 0; i < workerThreadPool.Length; ++i) {
                if (workerThreadPool[i] == null) {
                    workerThreadPool[i] = new WorkerThread(i);
                    pendingThread = workerThreadPool[i];
                }
                else if (workerThreadPool[i].IsWorking == false) {
                    pendingThread = workerThreadPool[i];
                }

                if (pendingThread != null)
                    break;
            }

            return pendingThread;
        }

        /// <summary>
        /// Owns one thread that loops waiting on an auto-reset event; a non-null taskInfo marks the
        /// worker busy, and the pool sets taskInfo before signalling.
        /// </summary>
        internal class WorkerThread {
            int threadId;
            TaskInfo taskInfo;

            Thread workerThread;
            AutoResetEvent startEvent;

            /// <summary>
            /// Stop sets this before it signals the event, so the woken loop exits instead of
            /// running a task.
            /// </summary>
            bool stop;

            internal WorkerThread(int threadId) {
                this.threadId = threadId;

                startEvent = new AutoResetEvent(false);
                workerThread = new Thread(new ThreadStart(Work));

                // The thread is started at once and blocks in Wait until Start or Stop sets the
                // event.
                Run();
            }

            internal int ThreadId {
                get {
                    return threadId;
                }
            }

            internal bool IsWorking {
                get {
                    return (taskInfo != null);
                }
            }

            internal TaskInfo TaskInfo {
                get {
                    return taskInfo;
                }
                set {
                    taskInfo = value;
                }
            }

            internal void Stop() {
                stop = true;
                // If the worker is still running a task, the event stays signalled until its next
                // Wait, which then returns at once and sees the flag.
                startEvent.Set();
            }

            internal void Start() {
                startEvent.Set();
            }

            internal void Wait() {
                startEvent.WaitOne();
            }

            void Run() {
                workerThread.Start();
            }

            void Work() {
                bool proceed = true;

                while (proceed) {
                    Wait();

                    if (stop == false) {
                        // ExecuteTask returns false only after a ThreadAbortException; taskInfo is
                        // still cleared and waiting tasks are still scheduled before the loop
                        // ends.
                        proceed = ExecuteTask();

                        // taskInfo is cleared before scheduling so GetPendingWorkerThread can hand
                        // this same worker the next queued task; that Start sets its event, so the
                        // next Wait returns immediately.
                        taskInfo = null;
                        ThreadPool.ScheduleWaitingTasks();
                    }
                    else
                        proceed = false;
                }
            }

            /// <summary>
            /// Any other exception from the callback is swallowed, so one failing task does not end
            /// the worker.
            /// </summary>
            private bool ExecuteTask() {
                bool proceed = true;

                // only catch up until there was no thread abort
                // i.e. an exception had been caught already
                try {
                    taskInfo.ExecuteTask();
                } catch (ThreadAbortException) {
                    // we don't proceed from this point onwards
                    proceed = false;
                } catch (Exception) {
                }

                return proceed;
            }
        }

        /// <summary>
        /// Pairs a callback with its state object so a worker can invoke it later.
        /// </summary>
        internal class TaskInfo {
            WaitCallback callback;
            object state;

            internal TaskInfo(WaitCallback callback, object state) {
                this.callback = callback;
                this.state = state;
            }

            internal WaitCallback Callback {
                get {
                    return callback;
                }
            }

            internal object State {
                get {
                    return state;
                }
            }

            internal void ExecuteTask() {
                callback(state);
            }
        }
    }

    /// <summary>
    /// Runs an Action on the pool once per BeginInvoke; each call replaces the stored AsyncResult,
    /// so EndInvoke accepts only the most recent one.
    /// </summary>
    internal class AsyncAction {
        private Action operation;
        private AsyncResult asyncResult;

        internal AsyncAction(Action operation) {
            this.operation = operation;
        }

        internal static AsyncAction Create(Action operation) {
            return new AsyncAction(operation);
        }

        internal AsyncResult BeginInvoke(AsyncCallback callback, Object state) {
            // The result is created before queueing because the worker may run the operation and
            // complete it at any time after QueueUserWorkItem.
            asyncResult = new AsyncResult(callback, state);
            // state is passed to the pool but RunOperationAsync does not use it; the caller gets
            // it back through the AsyncResult.
            ThreadPool.QueueUserWorkItem(new WaitCallback(RunOperationAsync), state);
            return asyncResult;
        }

        internal void EndInvoke(IAsyncResult asyncResult) {
            if (asyncResult == null)
                throw new ArgumentNullException();

            // The comparison is by reference, against the result this instance last handed out.
            if (this.asyncResult != asyncResult)
                throw new ArgumentException();

            // Blocks until the operation completes. An exception from the operation is recorded in
            // the result and rethrown here.
            asyncResult.AsyncWaitHandle.WaitOne();
            if (this.asyncResult.Exception != null)
                throw this.asyncResult.Exception;
        }

        void RunOperationAsync(Object state) {
            try {
                operation();
                asyncResult.SetComplete();
            } catch (Exception exception) {
                // The exception is recorded instead of escaping to the pool worker, where
                // ExecuteTask would swallow it, and EndInvoke rethrows it.
                asyncResult.SetComplete(exception);
            }
        }
    }

    internal class AsyncAction<T1> {
        private T1 arg1;
        private Action<T1> operation;
        private AsyncResult asyncResult;

        internal AsyncAction(Action<T1> operation) {
            this.operation = operation;
        }

        internal static AsyncAction<T1> Create(Action<T1> operation) {
            return new AsyncAction<T1>(operation);
        }

        internal AsyncResult BeginInvoke(T1 arg1, AsyncCallback callback, Object state) {
            // The argument is held in a field that RunOperationAsync reads when the worker runs
            // the task.
            this.arg1 = arg1;
            asyncResult = new AsyncResult(callback, state);
            ThreadPool.QueueUserWorkItem(new WaitCallback(RunOperationAsync), state);
            return asyncResult;
        }

        internal void EndInvoke(IAsyncResult asyncResult) {
            if (asyncResult == null)
                throw new ArgumentNullException();

            if (this.asyncResult != asyncResult)
                throw new ArgumentException();

            asyncResult.AsyncWaitHandle.WaitOne();
            if (this.asyncResult.Exception != null)
                throw this.asyncResult.Exception;
        }

        void RunOperationAsync(Object state) {
            try {
                operation(arg1);
                asyncResult.SetComplete();
            } catch (Exception exception) {
                asyncResult.SetComplete(exception);
            }
        }
    }

    /// <summary>
    /// Same pattern, with two arguments held in fields until the worker runs.
    /// </summary>
    internal class AsyncAction<T1, T2> {
        private T1 arg1;
        private T2 arg2;
        private Action<T1, T2> operation;
        private AsyncResult asyncResult;

        internal AsyncAction(Action<T1, T2> operation) {
            this.operation = operation;
        }

        internal static AsyncAction<T1, T2> Create(Action<T1, T2> operation) {
            return new AsyncAction<T1, T2>(operation);
        }

        internal AsyncResult BeginInvoke(T1 arg1, T2 arg2, AsyncCallback callback, Object state) {
            this.arg1 = arg1;
            this.arg2 = arg2;
            asyncResult = new AsyncResult(callback, state);
            ThreadPool.QueueUserWorkItem(new WaitCallback(RunOperationAsync), state);
            return asyncResult;
        }

        internal void EndInvoke(IAsyncResult asyncResult) {
            if (asyncResult == null)
                throw new ArgumentNullException();

            if (this.asyncResult != asyncResult)
                throw new ArgumentException();

            asyncResult.AsyncWaitHandle.WaitOne();
            if (this.asyncResult.Exception != null)
                throw this.asyncResult.Exception;
        }

        void RunOperationAsync(Object state) {
            try {
                operation(arg1, arg2);
                asyncResult.SetComplete();
            } catch (Exception exception) {
                asyncResult.SetComplete(exception);
            }
        }
    }

    /// <summary>
    /// Same pattern, with three arguments.
    /// </summary>
    internal class AsyncAction<T1, T2, T3> {
        private T1 arg1;
        private T2 arg2;
        private T3 arg3;
        private Action<T1, T2, T3> operation;
        private AsyncResult asyncResult;

        internal AsyncAction(Action<T1, T2, T3> operation) {
            this.operation = operation;
        }

        internal static AsyncAction<T1, T2, T3> Create(Action<T1, T2, T3> operation) {
            return new AsyncAction<T1, T2, T3>(operation);
        }

        internal AsyncResult BeginInvoke(T1 arg1, T2 arg2, T3 arg3, AsyncCallback callback, Object state) {
            this.arg1 = arg1;
            this.arg2 = arg2;
            this.arg3 = arg3;
            asyncResult = new AsyncResult(callback, state);
            ThreadPool.QueueUserWorkItem(new WaitCallback(RunOperationAsync), state);
            return asyncResult;
        }

        internal void EndInvoke(IAsyncResult asyncResult) {
            if (asyncResult == null)
                throw new ArgumentNullException();

            if (this.asyncResult != asyncResult)
                throw new ArgumentException();

            asyncResult.AsyncWaitHandle.WaitOne();
            if (this.asyncResult.Exception != null)
                throw this.asyncResult.Exception;
        }

        void RunOperationAsync(Object state) {
            try {
                operation(arg1, arg2, arg3);
                asyncResult.SetComplete();
            } catch (Exception exception) {
                asyncResult.SetComplete(exception);
            }
        }
    }

    internal class AsyncFunction {
    }

    /// <summary>
    /// Like AsyncAction, but the operation's return value is stored through SetComplete(data), and
    /// EndInvoke returns Data after waiting.
    /// </summary>
    internal class AsyncFunction<TResult> {
        private Func<TResult> operation;
		private AsyncResult<TResult> asyncResult;

		internal AsyncFunction(Func<TResult> operation) {
			this.operation = operation;
		}

		internal static AsyncFunction<TResult> Create(Func<TResult> operation) {
			return new AsyncFunction<TResult>(operation);
		}

		internal AsyncResult<TResult> BeginInvoke(AsyncCallback callback, Object state) {
			asyncResult = new AsyncResult<TResult>(callback, state); 
			ThreadPool.QueueUserWorkItem(new WaitCallback(RunOperationAsync), state);
			return asyncResult;
		}

		internal TResult EndInvoke(IAsyncResult asyncResult) {
			if (asyncResult == null)
				throw new ArgumentNullException();

			if (this.asyncResult != asyncResult)
				throw new ArgumentException();

            asyncResult.AsyncWaitHandle.WaitOne();
			// A recorded exception takes precedence; Data is returned only when the operation
			// completed normally.
			if (this.asyncResult.Exception != null)
				throw this.asyncResult.Exception;
			return this.asyncResult.Data;
		}

		void RunOperationAsync(Object state) {
			// On failure the cast makes the call bind to AsyncResult's SetComplete overload, the
			// one AsyncAction uses for exceptions, rather than an overload taking a TResult.
			try {
				TResult data = operation();
                asyncResult.SetComplete(data);
			} catch (Exception exception) {
				((AsyncResult)asyncResult).SetComplete(exception);
			}
		}
    }

    /// <summary>
    /// One-argument form; arg1 is stored in a field at BeginInvoke and passed to the function on
    /// the worker.
    /// </summary>
    internal class AsyncFunction<T1, TResult> {
        private T1 arg1;
        private Func<T1, TResult> operation;
		private AsyncResult<TResult> asyncResult;

		internal AsyncFunction(Func<T1, TResult> operation) {
			this.operation = operation;
		}

		internal static AsyncFunction<T1, TResult> Create(Func<T1, TResult> operation) {
			return new AsyncFunction<T1, TResult>(operation);
		}

		internal AsyncResult<TResult> BeginInvoke(T1 arg1, AsyncCallback callback, Object state) {
            this.arg1 = arg1;
            asyncResult = new AsyncResult<TResult>(callback, state);
			ThreadPool.QueueUserWorkItem(new WaitCallback(RunOperationAsync), state);
			return asyncResult;
		}

		internal TResult EndInvoke(IAsyncResult asyncResult) {
			if (asyncResult == null)
				throw new ArgumentNullException();

			if (this.asyncResult != asyncResult)
				throw new ArgumentException();

			asyncResult.AsyncWaitHandle.WaitOne();
			if (this.asyncResult.Exception != null)
				throw this.asyncResult.Exception;
			return this.asyncResult.Data;
		}

		void RunOperationAsync(Object state) {
			try {
				TResult data = operation(arg1);
                asyncResult.SetComplete(data);
			} catch (Exception exception) {
				((AsyncResult)asyncResult).SetComplete(exception);
			}
		}
    }
}
