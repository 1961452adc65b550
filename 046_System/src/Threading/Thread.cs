/*
 * Wraps a runtime thread handle behind the public Thread API. Construction validates the delegate,
 * creates the handle and pushes the object onto a static list under a fast mutex. Unchain removes
 * it when StartBody finishes, even by exception, or on Abort, and the finalizer releases the
 * handle. Start, priority, state and sleep forward to ThreadInternal; m_state2 blocks a second
 * Start, while ThreadState re-reads the runtime on each call.
 */
using System;
using System.Runtime.CompilerServices;

namespace System.Threading 
{
	public sealed class Thread
	{
		/// <summary>
		/// Keeps the low nine bits of the runtime state, so a raw value of 0x208 becomes 0x008.
		/// </summary>
		private const int ThreadStateMask = 0x1ff;
		
		private ThreadState m_state = ThreadState.Unstarted;
		
		/// <summary>
		/// Managed start state kept apart from m_state: Start sets it to Running and Abort sets it
		/// to AbortRequested.
		/// </summary>
		private ThreadState m_state2 = ThreadState.Unstarted;
		
		private ThreadPriority m_prio = ThreadPriority.Normal;
		
		/// <summary>
		/// Head of a singly linked list of constructed threads chained through m_next;
		/// CreateInternal and Unchain change it only while holding the GC heap fast mutex.
		/// </summary>
		private static Thread s_threadsHead;
		
		private string m_name;
		
		private Thread m_next;
		
		private object m_start;
		
		private object m_arg;
		
		unsafe private void * m_threadInternal;
        
		
		public Thread(ThreadStart start)
		{
			CreateInternal(start, 0);
		}
		
		public Thread(ThreadStart start, int maxStackSize)
		{
			CreateInternal(start, maxStackSize);
		}
		
		public Thread(ParameterizedThreadStart start)
		{
			CreateInternal(start, 0);
		}
		
		public Thread(ParameterizedThreadStart start, int maxStackSize)
		{
			CreateInternal(start, maxStackSize);
		}
		
		unsafe ~Thread()
		{
			if (m_threadInternal != null) {
				ThreadInternal.Release(m_threadInternal);
				m_threadInternal = null;
			}
		}
		
		unsafe public ThreadPriority Priority 
		{
			
			get {
				return m_prio;
			}
			
			set {
				// Priority can change only when the numeric state is below AbortRequested and is
				// not exactly Stopped; the stored value is what SetPriority returns, not the value
				// requested.
				Int32 state = (int)ThreadState;
				if (state < (int)ThreadState.AbortRequested &&
					state != (int)ThreadState.Stopped) {
					m_prio = (ThreadPriority) ThreadInternal.SetPriority(m_threadInternal, (int) value);
				}
				else {
					throwThreadStateException();
				}
			}
		}
		
		unsafe public ThreadState ThreadState 
		{
			get {
				m_state = (ThreadState)(ThreadInternal.GetState(m_threadInternal) & Thread.ThreadStateMask);
				return m_state;
			}
		}
		
		public string Name 
		{
			set 
			{
				if (value == null) {
					throw new ArgumentNullException();
				}
				
				// Name can only be set once. 
  				if (  ! String.IsNullOrEmpty(m_name)) 
  				{ 
					// Only a non-empty name blocks this, so assigning "" leaves the name open: ""
					// then "a" both succeed, and a later "b" throws.
					throw new InvalidOperationException();
				}

				//  Only changes m_name once. 
				m_name = value;
			}
			get {
				return m_name;
			}
		}

		unsafe public int ManagedThreadId 
		{
			get 
			{
				return ThreadInternal.GetHandle(m_threadInternal);
			}
		}
		
		public System.Globalization.CultureInfo CurrentCulture 
		{
			get 
			{
				return System.Globalization.CultureInfo.CurrentCulture;
			}
			
			set 
			{
				if (value == null) {
					throw new ArgumentNullException();
				}
				// Only cultures carrying the SpecificCultures flag are accepted; the value
				// replaces CultureInfo.CurrentCulture, which the getter also reads.
				if ((value.CultureTypes & System.Globalization.CultureTypes.SpecificCultures) == 0) {
					throw new NotSupportedException();
				}
				System.Globalization.CultureInfo.CurrentCulture = value;
			}
		}
		
		public static Thread CurrentThread 
		{
			get 
			{
				Thread currentThread = null;
											
				currentThread = (Thread) ThreadInternal.GetCurrentThread();
				
				if (currentThread == null) {
					throw new InvalidOperationException();
				}				
				
				return currentThread;
			}
		}
		
		unsafe public void Start()
		{
			// m_state2 leaves Unstarted only once, so a second Start, or a Start after Abort,
			// throws ThreadStateException.
			if (m_state2 != ThreadState.Unstarted) {
				throwThreadStateException();
			}
			m_state2 = ThreadState.Running;
			ThreadInternal.Start(m_threadInternal);
		}
		
		public void Start(object parameter)
		{
			if (!(m_start is ParameterizedThreadStart)) {
				throw new InvalidOperationException();
			}
			
			// The argument is stored before Start so the parameterized delegate receives it when
			// StartBody runs.
			m_arg = parameter;
			Start();
		}
		
		unsafe public void Interrupt()
		{
			ThreadInternal.Interrupt(m_threadInternal);
		}
		
		unsafe internal void Abort()
		{
			// The state is marked and the object is removed from the list before the runtime abort
			// is requested.
			m_state2 = ThreadState.AbortRequested;
			Unchain();
			ThreadInternal.Abort(m_threadInternal);
		}
		
		[Obsolete("This operation is obsolete as is in .NET")]
		unsafe internal void Suspend()
		{
			ThreadInternal.Suspend(m_threadInternal);
		}
		
		[Obsolete("This operation is obsolete as is in .NET")]
		unsafe internal void Resume()
		{
			ThreadInternal.Resume(m_threadInternal);
		}
		
		
		public static void Sleep(int ms)
		{
			// A true result means the sleep was interrupted, and it is reported as
			// ThreadInterruptedException.
			bool interrupted = ThreadInternal.Sleep(ms);
			if (interrupted) 
			{
				throwThreadInterruptedException();
			}
		}
		
		unsafe private void CreateInternal(object start, int maxStackSize)
		{
			if (start == null) 
			{
				throw new ArgumentNullException();
			}
			
			if (maxStackSize < 0) 
			{
				throw new ArgumentOutOfRangeException();
			}
			StartBody();
			m_start = start;
			m_threadInternal = ThreadInternal.Create(this, m_start, maxStackSize);
			// A null handle means the runtime could not create the thread; finalization is
			// suppressed because there is no handle to release.
			if (m_threadInternal == null) 
			{
				GC.SuppressFinalize(this);
				throw new NotSupportedException();
			}
			
			// Don't allow constructed objects to have null names.
			m_name = "";

			// New threads are pushed at the head of s_threadsHead, so the list runs newest first.
			void * mutex = AppDomain.GCHeapHandle;
			MonitorInternal.FastMutexEnter(mutex);
			
			// Link in thread object.
			
			m_next = s_threadsHead;
			s_threadsHead = this;
			
			MonitorInternal.FastMutexLeave(mutex);
			
		}
		
		private void StartBody()
		{
			// m_start is null before CreateInternal assigns it and after Unchain clears it; in
			// both cases there is nothing to run.
			if (m_start == null)
			{
				return;
			}
			try
			{
				// The delegate type decides the call, so Start() or Start(null) on a
				// parameterized delegate passes a null argument.
				if (m_start is ThreadStart)
				{
				((ThreadStart)m_start)();
				}
				else
				{
				((ParameterizedThreadStart)m_start)(m_arg);
				}
			}
			finally
			{
				// The finally block removes the thread from the list even when the delegate
				// throws.
				Unchain();
			}			
		}
		
		unsafe private void Unchain()
		{
			int count = 0;
			void * mutex = AppDomain.GCHeapHandle;
			MonitorInternal.FastMutexEnter(mutex);
			
			// prev starts equal to cur, which lets the loop tell a head match (relink
			// s_threadsHead) from an interior one; for A->B->C, unchaining B sets A.m_next to C.
			Thread cur = s_threadsHead;
			Thread prev = cur;
			
			while (cur != null) 
			{
				if (cur == this) 
				{
					if (((object)this) != ((object)prev))
					{
						prev.m_next = m_next;
					}
					else
					{
						s_threadsHead = m_next;
					}
					// Clearing m_start marks the object as unlinked; if the object is not found,
					// the list and m_start stay unchanged.
					m_start = null;
					break;
				}
				// The walk stops only if the node count would overflow.
				if (count == int.MaxValue)
				{
					break;
				}
				count++;
				prev = cur;
				cur = cur.m_next;
			}
			
			MonitorInternal.FastMutexLeave(mutex);
		}
		
		private static void throwThreadInterruptedException()
		{
			throw new ThreadInterruptedException();
		}

		private static void throwThreadStateException()
		{
			throw new ThreadStateException();
		}		

		
		unsafe private static void PrintThreadListNames()
		{
			Thread currentThread = (Thread) ThreadInternal.GetCurrentThread();		
			Thread cur = s_threadsHead;
			while (cur != null) 
			{
				uint threadID = (uint) cur.m_threadInternal;
				Console.WriteLine("ThreadList: name={0}, ThreadID={1:X8}, CurrentThreadID={2:X8}", cur.Name, threadID, (uint) currentThread.m_threadInternal);
				cur = cur.m_next;
			}
		}
	}

}
