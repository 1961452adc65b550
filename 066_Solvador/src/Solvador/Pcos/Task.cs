using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace Solvador.Pcos
{
	public enum TaskType : ushort
	{
		Cyclic,
		TaskEvent,
		Background
	}

	/// <summary>
	/// Task information block, 128 bytes in M1 (the application's __TInfo blocks). The loader
	/// writes the configuration, times in microseconds; the task writes back its run times.
	/// </summary>
	[StructLayout(LayoutKind.Explicit, Size = 128)]
	public struct TInfo
	{
		[FieldOffset(0)] public uint Period;
		[FieldOffset(4)] public uint Watchdog;
		[FieldOffset(8)] public ushort EventId;
		[FieldOffset(10)] public ushort CoreId;
		[FieldOffset(12)] public uint Duration;
		[FieldOffset(16)] public uint MaxDuration;
		[FieldOffset(20)] public uint Cycles;
	}

	/// <summary>
	/// What a task is, as the online tools ask for it.
	/// </summary>
	public struct StaticTaskProperties
	{
		public int TaskId;
		public TaskType Type;
		public ushort Priority;
		public uint Period;
		public uint Watchdog;
		public ushort EventId;
	}

	/// <summary>
	/// A PLC task. Tasks form a list from Anchor, highest priority (Prio) first, in which Schedule
	/// visits them; tasks of equal priority keep the order of their creation. Each task runs its
	/// body on a thread of its own: Invoke starts a run, Process is the run itself.
	/// </summary>
	public class Task
	{
		public static Task Anchor;
		public Task Next;

		public string Name;
		public TaskType Type;
		public ushort Prio;
		/// <summary>
		/// Period and watchdog time in microseconds.
		/// </summary>
		public uint Period;
		public uint Watchdog;
		public ushort EventId;
		public int coreId;
		public int TaskId;

		public ThreadStart Proc;
		public ThreadStart ProcIn;
		public ThreadStart ProcOut;

		public int periodRemain;
		public int watchdogRemain;
		public bool startRequested;
		public uint tActivated;
		public uint iterativeDuration;
		public volatile bool Active;
		/// <summary>
		/// Set at the end of each run of an event task.
		/// </summary>
		public AutoResetEvent AreEnd;
		public Thread Thread;

		private unsafe TInfo* tinfo;
		private int maxStackSize;
		private AutoResetEvent areStart;
		private volatile bool terminate;

		/// <summary>
		/// Without a task information block (service tasks) the task runs every 10 ms and has no
		/// watchdog.
		/// </summary>
		public unsafe Task(string name, TaskType type, ushort priority, TInfo* pTinfo, int maxStackSize)
		{
			Name = name;
			Type = type;
			Prio = priority;
			tinfo = pTinfo;
			this.maxStackSize = maxStackSize;
			Period = 10000;
			Watchdog = int.MaxValue;
			if (pTinfo != null)
			{
				Period = pTinfo->Period;
				Watchdog = pTinfo->Watchdog;
				EventId = pTinfo->EventId;
				coreId = pTinfo->CoreId;
			}
			if (type == TaskType.TaskEvent)
			{
				AreEnd = new AutoResetEvent(false);
			}

			Task prev = null;
			Task t = Anchor;
			while (t != null && t.Prio >= priority)
			{
				prev = t;
				t = t.Next;
			}
			Next = t;
			if (prev == null) Anchor = this; else prev.Next = this;
		}

		/// <summary>
		/// Readies the task for a start of the process: it is due at the first Schedule.
		/// </summary>
		public void Start()
		{
			periodRemain = 0;
			watchdogRemain = (int)Watchdog;
			if (Thread == null)
			{
				areStart = new AutoResetEvent(false);
				Thread = new Thread(Run, maxStackSize);
				Thread.Name = Name;
				Thread.IsBackground = true;
				Thread.Start();
			}
		}

		/// <summary>
		/// Starts a run on the task's thread, while the resource runs and the task is idle; an event
		/// task runs only when its event has been raised. The next run falls due one period after
		/// this one was due, so the period does not drift; after an overrun of more than a period
		/// the missed runs are dropped.
		/// </summary>
		public void Invoke()
		{
			if (Resource.state != 3 || M1_1.m1_1.modeRUN == 0 || Active || areStart == null) return;
			if (Type == TaskType.TaskEvent && !startRequested) return;
			periodRemain += (int)Period;
			if (periodRemain <= 0) periodRemain = (int)Period;
			watchdogRemain = (int)Watchdog;
			tActivated = Environment.GetMicroTickCount();
			Active = true;
			areStart.Set();
		}

		/// <summary>
		/// One run of the task: inputs, body, outputs.
		/// </summary>
		public void Process()
		{
			Active = true;
			uint start = Environment.GetMicroTickCount();
			PcosDomain.ProcessBegin(this);
			if (ProcIn != null) ProcIn();
			Proc();
			if (ProcOut != null) ProcOut();
			SetDuration(Environment.GetMicroTickCount() - start);
			startRequested = false;
			Active = false;
			if (AreEnd != null) AreEnd.Set();
		}

		private void Run()
		{
			while (true)
			{
				areStart.WaitOne();
				if (terminate) return;
				try
				{
					Process();
				}
				catch (ThreadInterruptedException)
				{
					// The resource stopped while the run waited (Helper.CheckState).
					Active = false;
				}
			}
		}

		public unsafe void SetDuration(uint duration)
		{
			if (tinfo != null)
			{
				tinfo->Duration = duration;
				if (duration > tinfo->MaxDuration) tinfo->MaxDuration = duration;
				tinfo->Cycles++;
			}
		}

		/// <summary>
		/// The task is not invoked while the resource is halted (Invoke checks the mode); a raised
		/// event that has not started yet is dropped.
		/// </summary>
		public void Halt()
		{
			startRequested = false;
		}

		/// <summary>
		/// Ends the task's thread once its current run is over.
		/// </summary>
		public void TerminateRequest()
		{
			terminate = true;
			if (areStart != null) areStart.Set();
		}

		public void WatchdogElapsed()
		{
			ErrorLog.SetError(32768, 4, PcosDomain.GetHandle());
		}

		public void GetProperties(ref StaticTaskProperties properties)
		{
			properties.TaskId = TaskId;
			properties.Type = Type;
			properties.Priority = Prio;
			properties.Period = Period;
			properties.Watchdog = Watchdog;
			properties.EventId = EventId;
		}
	}
}
