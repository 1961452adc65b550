using System;
using System.Diagnostics;
using System.Collections.Generic;

using System.Runtime.CompilerServices;

using System.Threading;



namespace Solvador.Pcos {
	/// <summary>
	/// Marks variable INV qualifier
	/// Variable can be read in online mode only
	/// ATTENTION: this attribute is static for the native code
	/// </summary>
	[PlcVisible(true)]
	[PragmaUsage(PragmaTargets.Variables, Hidden = true)]
	public class INVAttribute : Attribute {}

	/// <summary>
	/// Marks variable INV qualifier
	/// Variable can be read and modified in online mode
	/// ATTENTION: this attribute is static for the native code
	/// </summary>
	[PlcVisible(true)]
	[PragmaUsage(PragmaTargets.Variables, Hidden = true)]
	public class INVISIBLEAttribute : Attribute {}

	/// <summary>
	/// Marks variable REF qualifier
	/// Variable can be read and modified in online mode
	/// ATTENTION: this attribute is static for the native code
	/// </summary>
	[PlcVisible(true)]
	[PragmaUsage(PragmaTargets.Variables, Hidden = true)]
	public class REFAttribute : Attribute {}

	/// <summary>
	/// Marks variable to generate address to be visible in HMI address list
	/// ATTENTION: this attribute is static for the native code
	/// </summary>
	[PlcVisible(true)]
	[PragmaUsage(PragmaTargets.Variables)]
	public class HMIAttribute : Attribute {}

	/// <summary>
	/// Indicates a 'read only' variable.
	/// The variable is not parameter (e.g. function parameter),
	/// but no write operation exists in the application and in ILCODE.
	/// Visu tools are able to offer a clear view for the user, attribut and 
	/// 'xreadonly' combination indicate non-modifieble output variables and 
	/// the do not show these variables in 'write value' dialogs in visu tools
	/// ATTENTION: this attribute is static for the native code
	/// </summary>
	[PlcVisible(true)]
	[PragmaUsage(PragmaTargets.Variables, Hidden = true)]
	public class ReadOnlyAttribute : Attribute {}

	/// <summary>
	/// Text for digital display (true)
	/// </summary>
	[PlcVisible(true)]
	[PragmaUsage(PragmaTargets.Variables)]
	public class TrueLabelAttribute : Attribute {
		private string label;

		public string	Label
		{
			get
			{
				return label;
			}
		}

		/// <summary>
		/// Text for digital display (true)
		/// </summary>
		public TrueLabelAttribute(string label)
		{
			this.label = label;
		}
	}

	/// <summary>
	/// Text for digital display (false)
	/// </summary>
	[PlcVisible(true)]
	[PragmaUsage(PragmaTargets.Variables)]
	public class FalseLabelAttribute : Attribute {
		private string label;

		public string	Label
		{
			get
			{
				return label;
			}
		}

		/// <summary>
		/// Text for digital display (false)
		/// </summary>
		public FalseLabelAttribute(string label)
		{
			this.label = label;
		}
	}

	/// <summary>
	/// Physical units of the variable
	/// ATTENTION: this attribute is static for the native code
	/// </summary>
	[PlcVisible(true)]
	[PragmaUsage(PragmaTargets.Variables, Hidden = true)]
	public class UnitsAttribute : Attribute {
		private string unitsString;

		/// <summary>
		/// Return Physical units of the variable
		/// </summary>
		public string UnitsString 
		{
			get 
			{
				return unitsString;
			}
		}
		
		/// <summary>
		/// Physical units of the variable
		/// ATTENTION: this attribute is static for the native code
		/// </summary>
		public UnitsAttribute(string unitsString)
		{
			this.unitsString = unitsString;
		}
	}

	
	/// <summary>
	/// Variable Range
	/// ATTENTION: this attribute is static for the native code
	/// </summary>
	[PlcVisible(true)]
	[PragmaUsage(PragmaTargets.Variables, Hidden = true)]
	public class EURangeAttribute : Attribute {
		private float	minRange;
		private float	maxRange;

		/// <summary>
		/// Return Minimal allowed value of a variable
		/// </summary>
		public float	MinRange 
		{
			get 
			{
				return minRange;
			}
		}
		
		/// <summary>
		/// Return Maximal allowed value of a variable
		/// </summary>
		public float	MaxRange
		{
			get 
			{
				return maxRange;
			}
		}
		
		/// <summary>
		/// Variable Range
		/// ATTENTION: this attribute is static for the native code
		/// </summary>
		public EURangeAttribute(float minRange, float maxRange)
		{
			this.minRange = minRange;
			this.maxRange = maxRange;
		}
	}

	/// <summary>
	/// Instrument Range
	/// ATTENTION: this attribute is static for the native code
	/// </summary>
	[PlcVisible(true)]
	[PragmaUsage(PragmaTargets.Variables, Hidden = true)]
	public class InstrumentRangeAttribute : Attribute {
		private float	minRange;
		private float	maxRange;

		/// <summary>
		/// Возвращает Minimal range of an instrument to measure.
		/// </summary>
		public float	MinRange 
		{
			get 
			{
				return minRange;
			}
		}
		
		/// <summary>
		/// Возвращает Maximal range of an instrument to measure.
		/// </summary>
		public float	MaxRange
		{
			get 
			{
				return maxRange;
			}
		}

		/// <summary>
		/// Instrument Range
		/// ATTENTION: this attribute is static for the native code
		/// </summary>
		public InstrumentRangeAttribute(float minRange, float maxRange)
		{
			this.minRange = minRange;
			this.maxRange = maxRange;
		}
	}

	/// <summary>
	/// Alarm limits
	/// ATTENTION: this attribute is static for the native code
	/// </summary>
	[PlcVisible(true)]
	[PragmaUsage(PragmaTargets.Variables, Hidden = true)]
	public class AlarmLimitsAttribute : Attribute {
		/// <summary>
		/// Low alarm limit
		/// </summary>
		public float	Low
		{
			get;
			set;
		}
		
		/// <summary>
		/// High alarm limit
		/// </summary>
		public float	High
		{
			get;
			set;
		}
		
		/// <summary>
		/// Low Low alarm limit
		/// </summary>
		public float	LowLow
		{
			get;
			set;
		}

		/// <summary>
		/// High High alarm limit
		/// </summary>
		public float	HighHigh
		{
			get;
			set;
		}
	}

	/// <summary>
	/// Marks generated code
	/// </summary>
	[PlcVisible(true)]
	[PragmaUsage(PragmaTargets.Variables, Hidden = true)]
	public class AutogeneratedAttribute : Attribute {}
	

	/// <summary>
	/// Implements class Retain.
	/// Class for buffering retain variables between warm start
	/// </summary>
	[Native]
	public static class Retain
	{
		static public object RGetObject(UIntPtr dataType)
		{
		    return new char[128];
		}
		
		static public object RGetArray(UIntPtr dataType, IntPtr numOfElements)
		{
		    return new char[1024];
		}
		
		static public unsafe void* RGetValue(UIntPtr dataType)
		{
		    return null;
		}

		static public unsafe void* Alloc(int size, int align)
		{
		    return null;
		}
	}


	/// <summary>
	/// Service functions
	/// </summary>
	public class ServiceFB {
		public ServiceFB next;

		public ServiceFB() {
			ServiceThread.Initialize();
		}

		public virtual void __cb() {}
	}


	/// <summary>
	/// 'ServiceThread' is responsible for thread processing its
	/// functionality - ServiceFB block calls
	/// </summary>
	public class ServiceThread
	{
		/// <summary>
		/// First queued service block
		/// </summary>
		static private ServiceFB	top;

		/// <summary>
		/// The thread
		/// </summary>
		static private Task			task;

		public static	unsafe void Initialize()
		{
			if (null == task)
			{
				ThreadStart thr = new ThreadStart(Exec);
				ServiceThread.task = Resource.CreateTask("ServiceThread", TaskType.Background, 1, thr, null);
			}
		}


		/// <summary>
		/// Called from ServiceFB block, add him to execute
		/// </summary>
		public static void AnnounceService(ServiceFB service)
		{
			// Outside state 3 the callback runs at once on the caller's thread instead of being
			// queued.
			if (Resource.state != 3) {
				if (service != null) {
					service.__cb();
				}
			} else {
				// The task object serves as the queue lock. It is assigned by Initialize, which
				// every ServiceFB constructor calls, so it must exist before the first service is
				// announced in state 3.
				lock(ServiceThread.task) {
					if (null == ServiceThread.top) {
						ServiceThread.top = service;
					}
					else
					{
						bool contains = false;
						ServiceFB tmp;
						// Walk to the tail while checking for duplicates; the loop tests tmp.next,
						// so the head itself is never compared here and is checked separately
						// after the loop.
						for (tmp = ServiceThread.top; null != tmp.next; tmp = tmp.next) {
							if (tmp.next == service) {
								contains = true;
								break;
							}  
						}

						// A block already queued, whether at the head or further down, is not
						// linked a second time, so each block runs at most once per pass of Exec.
						if ( !contains && (tmp != service) && (ServiceThread.top != service) )
							tmp.next = service;						
					}
				}

				//User needs this service early then in 10ms
				if ( null != ServiceThread.task  )
					ServiceThread.task.periodRemain = 0;
			}
		}


		/// <summary>
		/// Run a service blocks before statement exists
		/// </summary>
		private static void Exec()
		{
			// The queue is counted once before any callback runs, so blocks appended during this
			// pass wait for the next run. For example, with 3 queued blocks, exactly 3 callbacks
			// run even if a callback announces a 4th.
			if (ServiceThread.top != null) {

				int cnt = 1; //min 1 to execute
				for (ServiceFB s = ServiceThread.top.next; s != null; s = s.next)
					cnt++;
				while (ServiceThread.top != null && cnt != 0) {
					// The callback runs outside the lock so that AnnounceService can append while
					// it executes. The head is unlinked only after the callback returns.
					ServiceThread.top.__cb();

					//remove ServiceFB
					lock (ServiceThread.task) {
						ServiceFB service = ServiceThread.top;
						ServiceThread.top = ServiceThread.top.next;
						// The next link is cleared so that the block can be queued again later
						// without dragging its old successors along.
						service.next = null;
					}
					cnt--;
				} // while
			} //if (top != null)
		}
	}




	/**==================RTH data path===============**/
	[Native]
	static public class TypeInfo
	{
		static public bool	IsIecString(UIntPtr rthndl)
		{
		    return false;
		}
		
		static public bool	IsArray(UIntPtr rthndl)
		{
		    return false;
		}

		static public bool	IsIecArray(UIntPtr rtthndl)
		{
		    return false;
		}
		

		static public bool GetIecArrayProperty(UIntPtr rtthArray, out UIntPtr rtthElem, out int length, out int loBounds)
		{
		    rtthElem = UIntPtr.Zero;
		    length = 0;
		    loBounds = 0;
		    return false;
		}
	}
	
	
	/// <summary>
	/// Some Resource handling
	/// </summary>
	public static class Resource 
	{

		#region Global Variables
		/// <summary>
		/// Logical System Events list
		/// </summary>
		public static Event[]			SysEvtLst;

		/// <summary>
		/// The event to bind code to beginning of its execution
		/// </summary>
		private static ThreadStart startEvent;

		/// <summary>
		/// Millisecond counter determines interval to calculate the load
		/// </summary>
		public static uint Tm2MaxLoadCalc;
		
		/// <summary>
		/// Counter to store current load
		/// </summary>
		public static uint LoadCount;
		
		/// <summary>
		/// Millisecond counter indicator
		/// </summary>
		public static uint MaxLoadCount;
		
		/// <summary>
		/// Counter to store default (background) cycle millisecond counter
		/// </summary>
		public static uint DefaultCycle;

		/// <summary>
		/// Counter to store CPU load
		/// </summary>
		private static uint cpuLoadCounter;

		/// <summary>
		/// Number of cpu cores
		/// </summary>
		private static int cpuCores;

		/// <summary>
		/// Counter to store CPU load per CPU core
		/// </summary>
		private static uint[] cpuLoadCounters;

		/// <summary>
		/// Counter to store task event counter mark
		/// </summary>
		private static bool[] cpuFlags;

		/// <summary>
		/// Task ids counter
		/// </summary>
		private static int plcTaskIdCounter;

		/// <summary>
		/// Current millisecond load counter
		/// </summary>
		private static int currentCpuLoadTm;

		public static uint MinFreeTick;
		public static uint MinLdTm;
		
		/// <summary>
		/// Cpu load limit in Mikroseconds
		/// </summary>
		public static uint MaxLoadTm;
    
		public static uint fullCycFakt;
		
		public static uint usedFakt;

		public static uint LastTime;

		/// <summary>
		/// Current PLC state
		/// </summary>
		public static ushort state;

		/// <summary>
		/// Period between calling Schedule in us. If the value is 0 then QueryPerformanceCounter will be used
		/// </summary>
		public static ushort SchedPeriod;

		/// <summary>
		/// 1 if step mode in simulation is enabled
		/// </summary>
		public static byte EsmSupport;

		#endregion

		#region Methods

		/// <param name="maxSysEvNum">Maximal system event number</param>
		public static unsafe void Init(ushort maxSysEvNum) 
		{
			// The array has one more entry than maxSysEvNum so that the highest event number
			// itself can be used as an index.
			SysEvtLst = new Event[maxSysEvNum+1];
			SysMem2* smptr = ((SysMem2*)M1_2.GetMemPtr());
			if((UIntPtr)smptr != (UIntPtr)0) 
			{
				// If any of the three limits is 0, all four values, including LdCalcTm, are
				// replaced with the defaults.
				if ((*smptr).MinFrTm==0 || (*smptr).MinLdTm==0 || (*smptr).MaxLdTm==0) 
				{ 
					(*smptr).MinFrTm=4000;
					(*smptr).MinLdTm=300000;
					(*smptr).MaxLdTm=800000;
					(*smptr).LdCalcTm=1000000;
				}
				MinFreeTick=(*smptr).MinFrTm;
				MinLdTm=(*smptr).MinLdTm;
				Tm2MaxLoadCalc=(*smptr).LdCalcTm;
				MaxLoadCount=Tm2MaxLoadCalc;
				MaxLoadTm=(*smptr).MaxLdTm;
				SchedPeriod = (*smptr).ScheduleInterval;
				EsmSupport = (*smptr).EsmSupport;
			}
			// Divided by 10000: for example, the default 1000000 gives fullCycFakt 100, and
			// MinLdTm 300000 gives usedFakt 30. Without system memory both stay 0, because the
			// statics are still 0.
			fullCycFakt = Tm2MaxLoadCalc / 10000;
			usedFakt    = MinLdTm / 10000;

		}

        /// <summary>
        /// Will be called before all process cycles
        /// </summary>
		public static void PreCycle() 
		{
			PcosDomain.PreCycle();
		}

		/// <summary>
		/// Will be called at the end of all cycles
		/// </summary>
		public static void PostCycle() 
		{
			PcosDomain.PostCycle();
		}

		/// <summary>
		/// Will be called for creating a task. This is a special case internel call
		/// </summary>
		public static void OnTimedEvent(Object o)
		{
			Schedule();
		}

		/// <summary>
		/// Wraps code to work with domain. Called from PCOS
		/// </summary>
		public static unsafe Task CreateTask(string threadName, TaskType threadType, ushort priority, ThreadStart taskBody, TInfo* pTinfo)
		{
			return CreateTask(threadName, threadType, priority, taskBody, pTinfo, 0);
		}

		/// <summary>
		/// Wraps code to work with domain. Called from PCOS
		/// </summary>
		public static unsafe Task CreateTask(string threadName, TaskType threadType, ushort priority,
			   ThreadStart taskBody, TInfo* pTinfo, int maxStackSize)
		{
			Task t = null;
			// Returns null without counting a task when the body is missing, so callers must check
			// the result.
			if (taskBody == null) return null;   // System error. Do not try to create a thread
			M1_1.m1_1.usedTasks++;
			t = new Task(threadName, threadType, priority, pTinfo, maxStackSize);     
        
			t.Proc = taskBody;
			return t;
		}

		/// <summary>
		/// Wraps code to work with domain. Called from PCOS
		/// </summary>
		public static Event SubscribeEvent(string eventName, ushort sysEvent, ThreadStart eventDelegate) 
		{
			Event e = new Event();
			e.Name = eventName;
			e.EventProcess = eventDelegate;
        
			// No bounds check is made here, so sysEvent must not exceed the maxSysEvNum given to
			// Init. A second subscription to the same event replaces the first.
			SysEvtLst[sysEvent] = e;
			return e;
		}

		/// <summary>
		/// Directly register a start event to be called at the beginning of the first cycle
		/// </summary>
		public static void AddStartEvent(ThreadStart startEvent) 
		{
			Resource.startEvent = (ThreadStart)Delegate.Combine(Resource.startEvent, startEvent);
		}

		/// <summary>
		/// Removes the start event.
		/// </summary>
		/// <param name="startEvent">Start event.</param>
		public static void RemoveStartEvent(ThreadStart startEvent) 
		{
			Resource.startEvent = (ThreadStart)Delegate.Remove(Resource.startEvent, startEvent);
		}

        
		/// <summary>
		/// Called by the solvaDor function
		/// </summary>
		public static int GetNORDETRACounter() 
		{
			return PcosDomain.GetNORDETRACounter();
		}

		/// <summary>
		/// Starts the process for a cold start or warm start
		/// </summary>
		public static void StartProcess() 
		{
			int maxCpuId = 0;
			for (Task it = Task.Anchor; null != it; it = it.Next)
			{
				if (it.coreId > maxCpuId)
				{
					maxCpuId = it.coreId;
				}
			}
			// The per-core arrays are sized by the highest coreId in use, not by the number of
			// tasks. Unused cores keep their slots, which simply stay false.
			int coresNumber = maxCpuId + 1;
			cpuLoadCounters = new uint[coresNumber];
			cpuFlags = new bool[coresNumber];

			for (Task it = Task.Anchor; null != it;  it = it.Next) 
			{
				cpuFlags[it.coreId] = true;
				// Task ids start at 1 and keep increasing across repeated starts, because the
				// counter is never reset.
				plcTaskIdCounter++;
				it.TaskId = plcTaskIdCounter;
				it.Start();
			}

			// calculate amount used cpu cores
			cpuCores = 0;
			for (int i = 0; i < cpuFlags.Length; i++)
			{
				if (cpuFlags[i])
				{
					cpuCores++;
				}
				// The flags are cleared after counting so that Schedule can reuse them as per-tick
				// activity marks.
				cpuFlags[i] = false;
			}
			
			// Guards against having no tasks, so that the load average in Schedule never divides
			// by zero.
			if( cpuCores == 0 ) cpuCores = 1;

			state = 1;
			PcosDomain.Start();
		}
		
		/// <summary>
		/// Stop the process
		/// </summary>
		public static void StopProcess() 
		{
			PcosDomain.Stop();
		}
		
		/// <summary>
		/// Restarts the process
		/// </summary>
		public static void RestartProcess(ProgramStartMode mode) 
		{
			PcosDomain.Restart((ushort)mode);
		}

		//private wrapper functions (can be called from Entry point)

		/// <summary>
		/// solvaDor aborts the process
		/// </summary>
		/// <param name="ev">PCOS event</param>
		private static void AbortProcess(int ev) 
		{
			state = 2; //Stop is sufficient as commuincation is down
			M1_1.m1_1.modeRUN  = 0;
			M1_1.m1_1.modeSTOP = 1;
			PcosDomain.Abort((ushort)ev);
		}

		/// <summary>
		/// Called to stop the running tasks
		/// </summary>
		[Export, SkipLocalRoot]
		private static void TerminateTasks()
		{
		    for (Task t = Task.Anchor; null != t; t = t.Next)
				t.TerminateRequest();
		}
		
		/// <summary>
		/// Called to get the number of running tasks
		/// </summary>
		[Export, SkipLocalRoot]
		private static int GetActiveTasksAmount()
		{
			int retVal = 0;
			// Outside state 3 this always reports 0, even if tasks are still running.
			if (state == 3) 
			{
				for (Task t = Task.Anchor; null != t; t = t.Next)
				{
					if (t.Active)
					{
						++retVal;
					}
				}
			}
			return retVal;
		}

		/// <summary>
		/// Initialize
		/// </summary>
		[Export, SkipLocalRoot]
		private static void WatchdogInit()
		{
			LoadCount = 0;
			DefaultCycle = 0;
			cpuLoadCounter = 0;
			currentCpuLoadTm = (int)Tm2MaxLoadCalc;

			for (Task t = Task.Anchor; null != t; t = t.Next)
			{
				t.watchdogRemain = (int)t.Watchdog;
			}
		}
		
		/// <summary>
		/// solvaDor stops the process
		/// </summary>
        [Export]
		private static void Stop()
		{
			state = 2;//Stop is sufficient as commuincation is down
			M1_1.m1_1.modeRUN  = 0;
			M1_1.m1_1.modeSTOP = 1;
			M1_1.m1_1.modeHALT = 0;
			LoadCount = 0;
			DefaultCycle = 0;
			ClockPulse.Stop();
		}
		
		
		/// <summary>
		/// solvaDor halts the process
		/// </summary>
		[Export, SkipLocalRoot]
		private static void Halt()
		{
			M1_1.m1_1.modeRUN  = 0;
			M1_1.m1_1.modeSTOP = 0;
			M1_1.m1_1.modeHALT = 1;
			LoadCount = 0;
			DefaultCycle = 0;
			for (Task t = Task.Anchor; null != t; t = t.Next) t.Halt();
		}
		
		/// <summary>
		/// solvaDor runs the processes
		/// </summary>
        [Export]
		public static void Run() 
		{
			// Start events fire only on the transition from the started state (1) to run, not when
			// resuming from stop.
			if (startEvent != null && state == 1) 
			{
				startEvent();
			}
			// The clock is restarted only from state 1 or 2; Halt does not change state, so
			// resuming from halt skips this.
			if (state == 2 || state == 1) 
			{
				ClockPulse.Start();
			}
			// LastTime is reset so that the first measured interval in Schedule does not include
			// the time spent outside run.
			LastTime = Environment.GetMicroTickCount();
			LoadCount = 0;
			DefaultCycle = 0;
			M1_1.m1_1.modeRUN = 1; 
			M1_1.m1_1.modeSTOP = 0;
			M1_1.m1_1.modeHALT = 0;
			state = 3;
		}
        
        public static UInt32 GetTimeStamp()
        {
            return Environment.GetMicroTickCount();        
        }


		/// <summary>
		/// solvaDor processing loop
		/// When SYSIEC_M1_1 (ppv->plcTick=m1_1.plcTick) (~1ms) in process
		/// event loop calls this routine
		/// </summary>
        [Export]
		[SkipLocalRoot]
		unsafe public static void Schedule()
		{
			M1_1.m1_1.plcTick++;

			uint timestamp; 
			// With a fixed SchedPeriod every call counts as that many microseconds. Only when it
			// is 0 is the real time measured since the previous call.
			uint elapsed = SchedPeriod;
			if (elapsed == 0)
			{
				timestamp   = Environment.GetMicroTickCount();
				// Unsigned subtraction keeps the interval correct across a wraparound of the micro
				// tick counter.
				elapsed     = timestamp - LastTime;
				LastTime = timestamp;
			}

			ClockPulse.Maintain(elapsed);

			bool usedByAnyTask = false;

			// In simulation step mode the clock pulses are still maintained, but no task is
			// invoked, timed or checked by the watchdog.
			if (EsmSupport != 0) return;

			for (Task task = Task.Anchor; null != task; task = task.Next)
			{
				// periodRemain keeps counting down while a task is active, so an overrun shows up
				// as a negative value when the task is next checked.
				task.periodRemain -= (int)elapsed;							
				if (!task.Active)
				{
					if (task.periodRemain <= 0)
				    {
						task.Invoke();
					}							
				}
				else
				{
					// Only tasks with Prio 2 or higher count as processor load.
					if (task.Prio >= 2)
					{
						// On several cores, load is tracked per core through cpuFlags. On one
						// core, a single flag is enough.
						if (cpuCores > 1)
						{
							cpuFlags[task.coreId] = true;
						}
						else
						{
							usedByAnyTask = true;
						}
					}

					task.watchdogRemain -= (int)elapsed;

					if (task.watchdogRemain < 0)
					{
						//Check for watchdog disabled in SYSMEMOFS2S.WatchdogDisabled
						SysMem2* smptr = ((SysMem2*)M1_2.GetMemPtr());
						if ((*smptr).WatchdogDisabled == 0)
						{   
							task.WatchdogElapsed();
							AbortProcess(4);
							// Once the process has been aborted, the remaining tasks are not
							// checked in this tick.
							break;
						}
						else
						{
							// With the watchdog disabled, the countdown restarts instead of
							// aborting, so it does not stay negative.
							task.watchdogRemain = (int)task.Watchdog;
						}
					}
				}
			}
			if (cpuCores > 1) {
				for (int i = 0; i < cpuFlags.Length; i++)
				{
					if (cpuFlags[i])
					{
						cpuLoadCounters[i] += elapsed;
					}
					cpuFlags[i] = false;
				}
			} else if (usedByAnyTask)
			{
				cpuLoadCounter += elapsed;
			}
			
			// Load is evaluated once per Tm2MaxLoadCalc microseconds, 1000000 with the defaults
			// from Init, and then the window restarts.
			currentCpuLoadTm -= (int)elapsed;
			if (currentCpuLoadTm < 0)
			{
				LoadCount = cpuLoadCounter;
				if (cpuCores > 1) {
					int avg = 0;
					for (int i = 0; i < cpuLoadCounters.Length; i++)
					{
						avg += (int)cpuLoadCounters[i];
						cpuLoadCounters[i] = 0;
					}
					// On several cores the reported load is the average of the per-core counters,
					// divided by the number of cores in use rather than the length of the array.
					LoadCount = (uint)(avg/cpuCores);
				}
				// The abort threshold compares only the single-core counter. In multi-core mode
				// that counter is never incremented, so it does not grow there.
				if (cpuLoadCounter > MaxLoadTm)
				{
					//Check for watchdog disabled in SYSMEMOFS2S.WatchdogDisabled
					SysMem2* smptr = ((SysMem2*)M1_2.GetMemPtr());
					if ((*smptr).WatchdogDisabled == 0)
					{
						ErrorLog.SetError(32768, 2, PcosDomain.GetHandle());
						AbortProcess(5);
					}
				}
				cpuLoadCounter = 0;
				currentCpuLoadTm = (int)Tm2MaxLoadCalc;
			}
		}

		public static void RaiseTaskEvent(ushort eventId)
		{
			BeginInvokeTaskEvent(eventId);
		} 

		/// <summary>
		/// solvaDor starts the task event
		/// </summary>
		[Export, SkipLocalRoot]
		public static void BeginInvokeTaskEvent(ushort eventId)
		{
		    Task t = GetTaskEvent(eventId);
			if (null != t)
			{
				// AreEnd is reset before the invoke so that a following EndInvokeTaskEvent waits
				// for this run rather than returning on an earlier signal.
				if (t.AreEnd != null) t.AreEnd.Reset();
				t.startRequested = true;
				t.tActivated = Environment.GetMicroTickCount();
				t.Invoke();
			}
		}
        
		/// <summary>
		/// solvaDor starts the task event and blocks until it has ended
		/// </summary>
		[Export, SkipLocalRoot]
		public static void EndInvokeTaskEvent(ushort eventId)
		{
		    Task t = GetTaskEvent(eventId);
			if (null != t)
			{
				if (t.AreEnd != null) 
					t.AreEnd.WaitOne();
				else
					while (t.Active) 
					{
						/* Is execution stopped? */
						Helper.CheckState();
						// Without an AreEnd event, the loop polls every millisecond, and
						// Helper.CheckState gives a chance to leave if execution stops.
						Thread.Sleep(1);
					}
			}
		}
        
        [Export]
		[SkipLocalRoot]
		public static void ProcessTaskEvent(ushort eventId) 
		{
		    Task t = GetTaskEvent(eventId);
			if (null != t) 
			{
				t.startRequested = true;
				t.watchdogRemain = (int)t.Watchdog;
				t.periodRemain   = (int)t.Period;
				t.tActivated = Environment.GetMicroTickCount();
				t.Process();
			}
		}

		const int TE_INPUT_PROC  = 1;
		const int TE_PROG_PROC   = 2;
		const int TE_OUTPUT_PROC = 4;
		const int TASK_FIRST_CALL = 256;
		const int TASK_MEASURE_RUNTIME = 512;
		[Export, SkipLocalRoot]
		public static void ProcessTaskEvent2(ushort eventId, int flags)
		{
			uint s = Environment.GetMicroTickCount();
			Task t = GetTaskEvent(eventId);
			if (null != t)
			{
				// iterativeDuration accumulates over several calls until a call carrying
				// TASK_MEASURE_RUNTIME reports the sum. TASK_FIRST_CALL starts a new sum.
				if ((flags & TASK_FIRST_CALL) == TASK_FIRST_CALL)
					t.iterativeDuration = 0;
				
				t.startRequested = true;
				t.watchdogRemain = (int)t.Watchdog;
				t.periodRemain   = (int)t.Period;

				if ((flags & TE_INPUT_PROC) == TE_INPUT_PROC)
    				if (t.ProcIn != null)
						t.ProcIn();

				// Proc is called without a null check; CreateTask never builds a task whose body
				// is null.
				if ((flags & TE_PROG_PROC) == TE_PROG_PROC)
					t.Proc();

				if ((flags & TE_OUTPUT_PROC) == TE_OUTPUT_PROC)
					if (t.ProcOut != null)
						t.ProcOut();

				// Micro tick counts are unsigned, so the duration stays correct across a counter
				// wraparound.
				t.iterativeDuration += Environment.GetMicroTickCount() - s;
				if ((flags & TASK_MEASURE_RUNTIME) == TASK_MEASURE_RUNTIME)
					t.SetDuration(t.iterativeDuration);
			}
		}

		/// <summary>
		/// solvaDor gets the task associated with a given event
		/// </summary>
		[Export, SkipLocalRoot]
		public static Task GetTaskEvent(ushort eventId) 
		{
			for (Task t = Task.Anchor ; t != null ; t = t.Next){
				// Only event tasks match, and the first one in the list with that id wins.
				if (t.Type == TaskType.TaskEvent && t.EventId == eventId){
					return t;
				}
			}
			return null;
		}

		/// <summary>
		/// solvaDor calls the System Event Callback function
		/// </summary>
		[Export, SkipLocalRoot]
		private static void CallSystemEventCB(ushort sysEvent) 
        {
			//If subscribed call event
			if (sysEvent < SysEvtLst.Length) 
			{
				Event e = SysEvtLst[sysEvent];
				if (null != e) e.Invoke();
			}            
		}
		
		/// <summary>
		/// Method can be called to run an system event callback. E.g. to reset
		/// retain vars.
		/// Be careful with using! 
		/// </summary>
		public static void InvokeSystemEvent(SystemEvents ev) 
		{
			CallSystemEventCB((ushort)ev);
		}

		[Export, SkipLocalRoot]
		private static unsafe int GetTaskTimerRegister(int* values, int amount)
    	{
			int i=0;
			// At most amount values are written, in Task.Anchor list order. The return value is
			// the number actually copied, which can be fewer when there are fewer tasks.
			for (Task t = Task.Anchor; null != t && i < amount; i++, t = t.Next)
			{
				values[i] = t.periodRemain;
			}
			return i;
		}
		
		[Export, SkipLocalRoot]
		private static unsafe int SetTaskTimerRegister(int* values, int amount)
		{
			int i=0;
			// Values are applied in list order, so the array must come from GetTaskTimerRegister
			// with the same task list.
			for (Task t = Task.Anchor; null != t && i < amount; i++, t = t.Next)
			{
				t.periodRemain = values[i];
			}
			return i;
		}

		[Export, SkipLocalRoot]
		private static bool GetStaticTaskProperties(Object thread, ref StaticTaskProperties taskProperties) 
		{
			bool ret = false;
			for (Task t = Task.Anchor; null != t; t = t.Next)
			{
				if (t.Thread == thread)
				{
					t.GetProperties(ref taskProperties);
					ret = true;
					break;
				}
			}
			return ret;
		}



		[Export]
		private static bool GetStaticTaskProperties2(Object plcTask, ref StaticTaskProperties taskProperties)
		{
			((Task)plcTask).GetProperties(ref taskProperties);
			return true;
		}

		public static int GetStaticTaskProperties(StaticTaskProperties[] taskProperties) 
		{
			int i=0, len = taskProperties.Length;
			for (Task t = Task.Anchor; null != t && i < len; i++, t = t.Next)
			{
				t.GetProperties(ref taskProperties[i]);
			}
			return i;
		}

		public static Task GetTask(string taskName)
		{
			for (Task t = Task.Anchor; null != t; t = t.Next)
			{
				if (t.Name == taskName)
				{
					return t;
				}
			}
			return null;
		}

		public static Task GetTask(int taskId)
		{
			for (Task t = Task.Anchor; null != t; t = t.Next)
			{
				if (t.TaskId == taskId)
				{
					return t;
				}
			}
			return null;
		}

		/// <summary>
		/// Gets the runtime tzpe of the global variable root class.
		/// </summary>
		public static System.Type GetGlobalRootType() 
		{
			System.Type type = typeof(object);			
			UIntPtr handle = Solvador.TypeInfo.GetTypeAnsi("ProConOS_solvaDor.ResGlobalVars");
			type = Solvador.TypeInfo.GetTypeFromHandle(handle);
        
			return type;
		}

		/// <summary>
		/// Gets the runtime tzpe of the program task root class.
		/// </summary>
		public static System.Type GetProgramTaskRootType() 
		{
			System.Type type = typeof(object);
			UIntPtr handle = Solvador.TypeInfo.GetMainEntryType();            
			type = Solvador.TypeInfo.GetTypeFromHandle(handle);
        
			return type;
		}

		/// <summary>
		/// check if rth represents a TASK
		/// </summary>
		public static bool FieldIsIECTask(UIntPtr rtfHndl)
		{
			int retval;
			//check for TASK attribute
			if (FieldInfo.HasAttributeAnsi(rtfHndl, "TASK", out retval)) 
			{
				return true;
			}

			//check for TaskAttribute attribute
			if (FieldInfo.HasAttributeAnsi(rtfHndl, "TaskAttribute", out retval)) 
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// check if rth represents a PROGRAM
		/// </summary>
		public static bool FieldIsIECProgram(UIntPtr rtfHndl)
		{
			int retval;
			//check for PROGRAM attribute
			if (FieldInfo.HasAttributeAnsi(rtfHndl, "PROGRAM", out retval)) 
			{
				return true;
			}

			//check for ProgramInstanceAttribute attribute
			if (FieldInfo.HasAttributeAnsi(rtfHndl, "ProgramInstanceAttribute", out retval)) 
			{
				return true;
			}
			return false;
		}
		#endregion
	}

}
