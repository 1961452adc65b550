/*
 * Runs calls handed in by other threads on two dedicated worker threads, each fed by its own queue
 * of MethodExecutionQueryEntry items. InitializeThreadHandling must run first: it creates the
 * events and starts worker 1, while worker 2 is started by the first AddMethodQuery2.
 * AddMethodQuery blocks its caller in a Monitor wait on the entry until worker 1 has invoked the
 * entry and pulsed it; worker 1 waits on its events while pumping window messages. AddMethodQuery2
 * instead polls the entry's ReturnValue while pumping messages on the caller's thread, and worker
 * 2 polls its queue until AbortAllOperations2 sets the abort flag.
 */
using Syritia.Fdt.Container;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Resources;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

namespace Syritia.Internal.Fdt.Container.Manager
{
    /// <summary>
    /// </summary>
    public class MethodExecutionManager : IDisposable
    {
        /// <summary>
        /// Very fast, dynamic method invoker
        /// </summary>
        public delegate object FastInvokeHandler(object target, object[] paramters);

        #region Infrastructure

        private static readonly TraceSource traceSource = new TraceSource("Syritia.Fdt.Container.Manager.MethodExecutionManager", SourceLevels.Error);

        #endregion

        #region Win32 API - P/Invokes, structs, constants

        // constants
        internal class NativeMethods
        {
            /// <summary>
            /// Zero is the index of the first handle: a wait result of WAIT_OBJECT_0 + n means
            /// handle n was signalled, and WAIT_OBJECT_0 + nCount means window messages are
            /// waiting.
            /// </summary>
            public const int WAIT_OBJECT_0 = 0;
            public const int WAIT_FAILED = -1;
            /// <summary>
            /// -1 is passed as the unsigned Win32 wait time 0xFFFFFFFF, so the wait never times
            /// out.
            /// </summary>
            public const int INFINITE = -1;
            public const int WM_USER = 1024;
            public const int QS_ALLEVENTS = 0x00BF;

            // Remove message flags
            public const int PM_NOREMOVE = 0;
            /// <summary>
            /// Makes PeekMessage take the message off the queue, so each message is dispatched
            /// once.
            /// </summary>
            public const int PM_REMOVE = 1;

            // wrappers
            [DllImport("user32.dll", CharSet = CharSet.Auto, ExactSpelling = true)]
            public static extern int MsgWaitForMultipleObjects([In] int nCount, [In, MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0)] IntPtr[] pHandles, [In] bool fWaitAll, [In] int dwMilliseconds, [In] int dwWakeMask);

            /// <summary>
            /// Waits for one of the events or a window message; where there is no Win32 message
            /// queue (Mono on Linux) it waits for the events alone.
            /// </summary>
            public static int MsgWaitForMultipleObjectsEx(int nCount, IntPtr[] pHandles, int dwMilliseconds, int dwWakeMask, int dwFlags)
            {
                // On Windows NT the native call also wakes for window input of the kinds in
                // dwWakeMask.
                if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                {
                    return MsgWaitForMultipleObjectsExNative(nCount, pHandles, dwMilliseconds, dwWakeMask, dwFlags);
                }
                // Elsewhere only the event handles are waited on. dwWakeMask and dwFlags are
                // ignored, so this path never reports queued messages.
                WaitHandle[] waitHandles = new WaitHandle[nCount];
                for (int i = 0; i < nCount; i++)
                {
                    waitHandles[i] = new BorrowedWaitHandle(pHandles[i]);
                }
                // WaitAny returns the lowest index among the signalled handles, e.g. 0 when both
                // the work event and the exit event are set.
                int index = WaitHandle.WaitAny(waitHandles, dwMilliseconds);
                // A timeout comes back as 258; any other result is the handle index.
                return index == WaitHandle.WaitTimeout ? 258 : index;
            }

            /// <summary>
            /// Waits on a handle that an event owns, without closing it.
            /// </summary>
            private sealed class BorrowedWaitHandle : WaitHandle
            {
                public BorrowedWaitHandle(IntPtr handle)
                {
                    // ownsHandle is false, so releasing this wrapper leaves the handle open for
                    // the event object that owns it.
                    SafeWaitHandle = new Microsoft.Win32.SafeHandles.SafeWaitHandle(handle, false);
                }
            }

            [DllImport("user32.dll", EntryPoint = "MsgWaitForMultipleObjectsEx", CharSet = CharSet.Auto, ExactSpelling = true)]
            private static extern int MsgWaitForMultipleObjectsExNative(
                [In] int nCount,
                [In, MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0)] IntPtr[] pHandles,
                [In] int dwMilliseconds,
                [In] int dwWakeMask,
                [In] int dwFlags);

            [DllImport("user32.dll", CharSet = CharSet.Auto)]
            public static extern int DispatchMessage([In] ref MSG lpMsg);

            [DllImport("user32.dll", CharSet = CharSet.Auto)]
            public static extern bool PeekMessage([In, Out] ref MSG lpMsg, [In] IntPtr hWnd, [In] int wMsgFilterMin, [In] int wMsgFilterMax, [In] int wRemoveMsg);

            [DllImport("user32.dll", CharSet = CharSet.Auto)]
            public static extern bool GetMessage([In, Out] ref MSG lpMsg, [In] IntPtr hWnd, [In] int wMsgFilterMin, [In] int wMsgFilterMax);

            [DllImport("user32.dll", CharSet = CharSet.Auto)]
            public static extern bool TranslateMessage([In] ref MSG lpMsg);

            /// <summary>
            /// The fields follow the layout of the Win32 MSG structure, with its POINT split into
            /// pt_x and pt_y. Their order must not change, since the struct is marshalled by
            /// reference.
            /// </summary>
            public struct MSG
            {
                public IntPtr hwnd;
                public int message;
                public IntPtr wParam;
                public IntPtr lParam;
                public int time;
                public int pt_x;
                public int pt_y;
            }

        }

        #endregion

        #region Members

        private const int MaxThreadShutDownTime = 3000;

        /// <summary>
        /// Queue 1 feeds worker 1. Entries stay in it while they run and are dequeued afterwards.
        /// </summary>
        private readonly Queue<MethodExecutionQueryEntry> methodExecutionQueue1;
        /// <summary>
        /// Queue 2 feeds worker 2, which polls it. As with queue 1, an entry stays at the head
        /// until its call returns.
        /// </summary>
        private readonly Queue<MethodExecutionQueryEntry> methodExecutionQueue2;
        private readonly ResourceManager resourceManager;
        private readonly SyritiaFdtContainer syritiaFdtContainer;

        /// <summary>
        /// AddMethodQuery sets this to wake worker 1. Because it is auto-reset, several Sets before
        /// worker 1 wakes count as one, which is why worker 1 drains the whole queue on each
        /// wake-up.
        /// </summary>
        private AutoResetEvent autoResetEvent1;
        /// <summary>
        /// AddMethodQuery2 sets this to cut short worker 2's 5 ms idle wait.
        /// </summary>
        private AutoResetEvent autoResetEvent2;
        /// <summary>
        /// Once Dispose sets it, it stays set, so every later wait of worker 1 returns index 1 and
        /// the loop exits.
        /// </summary>
        private ManualResetEvent manualrevExit1;
        private ManualResetEvent manualrevExit2;

        private Thread executionThread1;
        private Thread executionThread2;


        /// <summary>
        /// Read from the container once, in InitializeThreadHandling.
        /// </summary>
        private ThreadUsage fdtOperationsThreadUsage;
        private ThreadUsage onlineOperationsThreadUsage;

        private int uiThreadId;

        /// <summary>
        /// Each worker records its id when it starts, so the properties can tell whether the caller
        /// is that worker.
        /// </summary>
        private int executionThreadId1;
        private int executionThreadId2;

        /// <summary>
        /// Set to true in the constructor. Worker 2's loop keeps going while this is true or while
        /// queue 2 still holds entries.
        /// </summary>
        private bool running;

        /// <summary>
        /// AbortAllOperations2 sets this to end worker 2's loop, and ResetStatus2 clears it.
        /// </summary>
        private bool abort2;
        /// <summary>
        /// Changed only through the Blocked property and reset by InitializeThreadHandling.
        /// InvokeRequired returns true only while it is set.
        /// </summary>
        private bool blocked;

        public bool Blocked
        {
            get { return blocked; }
            set { blocked = value; }
        }
        public bool InvokeRequired
        {
            get
            {
                bool result = false;


                // All four conditions must hold for a true result: FDT thread usage Off, queue 1
                // empty, the caller not worker 1, and blocked set. E.g. with blocked false the
                // result is false whatever the other values are.
                if (this.fdtOperationsThreadUsage == ThreadUsage.Off && this.methodExecutionQueue1.Count == 0 && this.executionThreadId1 != Thread.CurrentThread.ManagedThreadId)
                {
                    if (blocked)
                        result = true;

                }
                else
                {
                    result = false;
                }
                return result;
            }
        }


        public bool InvokeRequired2
        {
            get
            {
                bool result = false;
                if (this.onlineOperationsThreadUsage == ThreadUsage.Off && this.methodExecutionQueue2.Count == 0 && this.executionThreadId2 != Thread.CurrentThread.ManagedThreadId)
                {
                    result = false;
                }
                else
                {
                    result = false;
                }
                return result;
            }
        }

        #endregion


        #region Construction and initialization

        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <param name="defaultQueueSize">default queue size</param>
        public MethodExecutionManager(ResourceManager resourceManager, SyritiaFdtContainer syritiaFdtContainer, int defaultQueueSize)
        {
            this.resourceManager = resourceManager;

            TraceWrapper.WriteMessageToLogDebug(
                traceSource, this.resourceManager, "MethodExecutionManager.MethodExecutionManager", TraceEventType.Verbose);

            this.syritiaFdtContainer = syritiaFdtContainer;
            // The container is stored before the check, but a null container still throws before
            // the queues are created.
            if (this.syritiaFdtContainer == null)
            {
                // display error
                TraceWrapper.WriteMessageToLog(
                    traceSource, this.resourceManager, "ArgumentNullException.SyritiaFdtContainer", TraceEventType.Error);

                // throw Exception
                throw new ArgumentNullException("syritiaFdtContainer");
            }

            // defaultQueueSize is only the initial capacity, and the queues grow as needed. Events
            // and threads are not created until InitializeThreadHandling.
            this.methodExecutionQueue1 = new Queue<MethodExecutionQueryEntry>(defaultQueueSize);
            this.methodExecutionQueue2 = new Queue<MethodExecutionQueryEntry>(defaultQueueSize);
            this.running = true;
        }

        #endregion

        #region System.IDisposable
        /// <summary>
        /// Dispose all resources including the query thread, when it is still running.
        /// </summary> 
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1816:CallGCSuppressFinalizeCorrectly", Justification = "Is this necessary??")]
        public void Dispose()
        {
            this.Dispose(true);
        }

        ///<summary>
        ///Guidelines: Method: internal like this to be overridden by derived class
        ///</summary>
        protected virtual void Dispose(bool disposing)
        {
            // Setting the exit event makes worker 1 return at its next wait; the threads are not
            // joined here.
            if (disposing)
            {
                //Dispose your stuff
                this.manualrevExit1.Set();
                this.executionThread1 = null; ;
                this.executionThread2 = null;

            }
        }

        #endregion

        #region Thread handling

        /// <summary>
        /// Instantiate the value query thread.
        /// </summary> 
        public void InitializeThreadHandling()
        {
            TraceWrapper.WriteMessageToLogDebug(
                traceSource, this.resourceManager, "MethodExecutionManager.InitializeThreadHandling", TraceEventType.Verbose);

            try
            {
                this.blocked = false;

                // These values are used afterwards by InvokeRequired and InvokeRequired2.
                fdtOperationsThreadUsage = syritiaFdtContainer.FdtOperationsThreadUsage;
                onlineOperationsThreadUsage = syritiaFdtContainer.OnlineOperationsThreadUsage;

                this.autoResetEvent1 = new AutoResetEvent(false);
                this.manualrevExit1 = new ManualResetEvent(false);

                this.executionThread1 = new Thread(this.ManageMethodQueries1);
                this.executionThread1.Name = "FDT-Container_Thread";
                this.executionThread1.IsBackground = true;
                // The apartment state has to be set before Start; on a thread that has already
                // started, SetApartmentState throws the ThreadStateException caught below.
                this.executionThread1.SetApartmentState(this.syritiaFdtContainer.ThreadApartmentState);
                // Worker 1 starts waiting right away, so AddMethodQuery can be used as soon as
                // this method returns.
                this.executionThread1.Start();        // Start thread.

                this.autoResetEvent2 = new AutoResetEvent(false);
                this.manualrevExit2 = new ManualResetEvent(false);

                // Thread 2 is created here but started by the first AddMethodQuery2, since its
                // loop pumps messages for as long as it runs.
                this.executionThread2 = this.NewExecutionThread2();
                // Records the thread that ran initialisation.
                this.uiThreadId = Thread.CurrentThread.ManagedThreadId;
            }
            catch (System.Threading.ThreadStateException ex)
            {
                // display error
                TraceWrapper.WriteMessageToLog(
                    traceSource, this.resourceManager, "MethodExecutionManager.ThreadStateException", ex.Message, TraceEventType.Error);
            }
        }

        public object AddMethodQuery(MethodExecutionCall methodExecutionCall, object[] parameters)
        {
            TraceWrapper.WriteMessageToLogDebug(traceSource, this.resourceManager, "MethodExecutionManager.AddMethodQuery", TraceEventType.Verbose);
            var item = new MethodExecutionQueryEntry(methodExecutionCall, parameters);
            // Queue 1 is guarded by a lock on itself; the caller enqueues and worker 1 peeks and
            // dequeues.

            lock (item)
            {
                lock (this.methodExecutionQueue1)
                {
                    this.methodExecutionQueue1.Enqueue(item);
                }
                // Worker 1 locks the entry before invoking it, and this thread keeps that lock
                // until Monitor.Wait releases it. So the worker's Pulse can't arrive before the
                // wait starts and be lost.
                this.autoResetEvent1.Set();
                // Waits with no timeout. It returns after worker 1 has run the entry or after
                // AbortAllOperations has pulsed it.
                Monitor.Wait(item);
            }

            // A ReturnValue still equal to the string "Exec" is reported as null.
            if (item.ReturnValue != null && item.ReturnValue.Equals("Exec"))
            {
                item.ReturnValue = null;
            }

            return item.ReturnValue; // which is a ReferenceKey or Reference or a out parameter
        }

        public object AddMethodQuery2(MethodExecutionCall methodExecutionCall, object[] parameters)
        {
            TraceWrapper.WriteMessageToLogDebug(traceSource, this.resourceManager, "MethodExecutionManager.AddMethodQuery2", TraceEventType.Verbose);
            var item = new MethodExecutionQueryEntry(methodExecutionCall, parameters);
            this.methodExecutionQueue2.Enqueue(item);
            lock (this.methodExecutionQueue2)
            {
                // Starting under the queue lock stops two callers from both seeing Unstarted and
                // calling Start twice, which would throw.
                if ((this.executionThread2.ThreadState & System.Threading.ThreadState.Unstarted) != 0)
                {
                    this.executionThread2.Start();
                }
            }

            this.autoResetEvent2.Set();
            // Polls every 5 ms while pumping this thread's messages. It stops once ReturnValue no
            // longer equals "Exec" or worker 2 is no longer alive, e.g. after AbortAllOperations2
            // ended its loop.
            while (item.ReturnValue != null && item.ReturnValue.Equals("Exec") && this.executionThread2.IsAlive)
            {
                Application.DoEvents();
                Thread.Sleep(5);
            }

            if (item.ReturnValue != null && item.ReturnValue.Equals("Exec"))
            {
                item.ReturnValue = null;
            }

            return item.ReturnValue; // which is a ReferenceKey or Reference or a out parameter
        }



        /// <summary>
        /// Deletes all queries of the queue
        /// </summary>
        public void AbortAllOperations()
        {
            TraceWrapper.WriteMessageToLogDebug(
                traceSource, this.resourceManager, "MethodExecutionManager.AbortAllOperations", TraceEventType.Verbose);

            MethodExecutionQueryEntry[] entries;
            lock (this.methodExecutionQueue1)
            {
                // The queue is copied and cleared under its lock, and the entries are pulsed only
                // after the lock is released.
                entries = this.methodExecutionQueue1.ToArray();
                this.methodExecutionQueue1.Clear();
            }

            foreach (MethodExecutionQueryEntry entry in entries)
            {
                // For the entry worker 1 is running, this lock waits until its call finishes. The
                // pulse releases the AddMethodQuery caller waiting on the entry, whether or not
                // the entry was run.
                lock (entry)
                {
                    Monitor.Pulse(entry);
                }
            }
        }

        public void AbortAllOperations2()
        {
            TraceWrapper.WriteMessageToLogDebug(
                traceSource, this.resourceManager, "MethodExecutionManager.AbortAllOperations2", TraceEventType.Verbose);

            // Worker 2 checks this flag between entries, so the entry it is running finishes first
            // and then the thread ends.
            this.abort2 = true;

            this.methodExecutionQueue2.Clear();
        }

        public void ResetStatus()
        {
            TraceWrapper.WriteMessageToLogDebug(
                traceSource, this.resourceManager, "MethodExecutionManager.ResetStatus", TraceEventType.Verbose);
        }

        public void ResetStatus2()
        {
            TraceWrapper.WriteMessageToLogDebug(
                traceSource, this.resourceManager, "MethodExecutionManager.ResetStatus2", TraceEventType.Verbose);

            // Clearing the abort flag lets a new worker 2 keep running.
            this.abort2 = false;

            // A Thread cannot be started twice, so a worker 2 that has run and ended is replaced.
            // One that was never started is left for AddMethodQuery2 to start.
            if (this.executionThread2 != null && !this.executionThread2.IsAlive
                && (this.executionThread2.ThreadState & System.Threading.ThreadState.Unstarted) == 0)
            {
                this.executionThread2 = this.NewExecutionThread2();
                this.executionThread2.Start();
            }
        }

        private Thread NewExecutionThread2()
        {
            Thread thread = new Thread(this.ManageMethodQueries2);
            thread.Name = "FDT-Container_Online_Thread";
            thread.IsBackground = true;
            thread.SetApartmentState(this.syritiaFdtContainer.ThreadApartmentState);
            return thread;
        }

        /// <summary>
        /// Asynchronous value query method.
        /// </summary>
        private void ManageMethodQueries1()
        {
            TraceWrapper.WriteMessageToLogDebug(
                traceSource, this.resourceManager, "MethodExecutionManager.ManageMethodQueries1", TraceEventType.Verbose);

            // Recorded for InvokeRequired, which compares it with the calling thread.
            this.executionThreadId1 = Thread.CurrentThread.ManagedThreadId;
            // The worker takes the container's cultures, so code run on it formats values and
            // looks up resources by those cultures.
            Thread.CurrentThread.CurrentCulture = this.syritiaFdtContainer.CurrentCultureInfo;
            Thread.CurrentThread.CurrentUICulture = this.syritiaFdtContainer.CurrentUICultureInfo;
            while (true)
            {

                // Index 0 is the work event and index 1 the exit event; this order fixes the
                // meaning of eventIndex below.
                IntPtr[] handles = new IntPtr[2] { this.autoResetEvent1.Handle, this.manualrevExit1.Handle };
                int eventIndex = NativeMethods.MsgWaitForMultipleObjectsEx(handles.Length, handles, NativeMethods.INFINITE, NativeMethods.QS_ALLEVENTS, 0);//https://msdn.microsoft.com/en-us/library/windows/desktop/ms684245(v=vs.85).aspx

                // When both events are set the lower index wins, so queued work is drained first
                // and the exit is noticed at the next wait.
                if (eventIndex == NativeMethods.WAIT_OBJECT_0 + 0)
                {
                    while (true)
                    {
                        // invoke method immediately within this thread context
                        MethodExecutionQueryEntry queueEntry;
                        lock (this.methodExecutionQueue1)
                        {
                            if (this.methodExecutionQueue1.Count == 0)
                            {
                                break;
                            }
                            // Peek keeps the entry queued while it runs, so queue 1's Count stays
                            // above zero for InvokeRequired.
                            queueEntry = this.methodExecutionQueue1.Peek();
                        }
                        // Taking the entry lock waits until the AddMethodQuery caller is inside
                        // Monitor.Wait.
                        lock (queueEntry)
                        {
                            try
                            {
                                queueEntry.Invoke();
                            }
                            catch (Exception ex)
                            {
                                // Exceptions are logged and not rethrown, so worker 1 keeps
                                // serving. The caller is still pulsed and returns whatever
                                // ReturnValue holds.
                                TraceWrapper.WriteMessageToLog(
                                    traceSource, this.resourceManager, "MethodExecutionManager.ManageMethodQueries1", ex.Message, TraceEventType.Error);
                            }
                            finally
                            {
                                Monitor.Pulse(queueEntry);
                                lock (this.methodExecutionQueue1)
                                {
                                    // AbortAllOperations may have cleared the queue while the
                                    // entry ran, so the entry is dequeued only if it is still at
                                    // the head.
                                    if (this.methodExecutionQueue1.Count > 0 && object.ReferenceEquals(this.methodExecutionQueue1.Peek(), queueEntry))
                                    {
                                        this.methodExecutionQueue1.Dequeue();
                                    }
                                }
                            }
                        }
                    }
                }

                // Exit logic when the exit event is set
                if (eventIndex == NativeMethods.WAIT_OBJECT_0 + 1)
                {
                    // container disposed
                    return;
                }
                else
                {
                    if (eventIndex >= NativeMethods.WAIT_OBJECT_0 + handles.Length)
                    {
                        // there are messages in the queue, but they were not triggered by any of the handles.
                        // This will translate and dispatch them, otherwise, MsgWaitForMultipleObjects would return immediately because the
                        // queue isn't empty and eventually the app would consume 100% cpu.
                        //
                        // we're in the context of the thread that created the window, so doing this is safe
                        NativeMethods.MSG msg = new NativeMethods.MSG();
                        // All queued messages are handled per wake-up.
                        while (NativeMethods.PeekMessage(ref msg, IntPtr.Zero, 0, 0, NativeMethods.PM_REMOVE))
                        {
                            // TranslateMessage turns key messages into character messages before
                            // DispatchMessage passes each one to its window procedure.
                            NativeMethods.TranslateMessage(ref msg);
                            NativeMethods.DispatchMessage(ref msg);
                        }

                    }
                }
            }
        }


        /// <summary>
        /// Asynchronous value query method.
        /// </summary>
        private void ManageMethodQueries2()
        {
            TraceWrapper.WriteMessageToLog(
                traceSource, this.resourceManager, "MethodExecutionManager.ManageMethodQueries2", TraceEventType.Information);

            // Recorded for InvokeRequired2.
            this.executionThreadId2 = Thread.CurrentThread.ManagedThreadId;

            System.Threading.Thread.CurrentThread.CurrentCulture = this.syritiaFdtContainer.CurrentCultureInfo;
            System.Threading.Thread.CurrentThread.CurrentUICulture = this.syritiaFdtContainer.CurrentUICultureInfo;

            // The condition reduces to (running or queue 2 not empty) and not abort2. E.g. with
            // abort2 set the loop ends even if entries remain.
            while (((this.running || (!this.running && this.methodExecutionQueue2.Count > 0)) && !this.abort2))    // runs until AbortAllOperations2 is called
            {
                if (this.methodExecutionQueue2.Count > 0)
                {
                    // The entry is peeked and stays at the head while it runs, and is dequeued
                    // only after Invoke returns. Exceptions from Invoke are not caught here.
                    MethodExecutionQueryEntry queueEntry = methodExecutionQueue2.Peek();
                    if (queueEntry != null)
                    {
                        queueEntry.Invoke();
                    }
                    else
                    {
                        System.Diagnostics.Debug.Assert(false);
                    }

                    this.methodExecutionQueue2.Dequeue();
                }
                else
                {
                    // With nothing queued, the thread pumps its messages and waits up to 5 ms; a
                    // Set from AddMethodQuery2 ends the wait early.
                    Application.DoEvents();
                    autoResetEvent2.WaitOne(5, false);

                }
            }
        }
        #endregion


    }
}
