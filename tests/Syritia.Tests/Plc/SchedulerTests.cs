/*
 * Drives the scheduler tick by tick from the test thread instead of from a timer. Each test resets
 * the static task list and the resource, creates cyclic tasks from zeroed TInfo blocks, starts
 * them and calls Resource.Schedule once per 1000 µs tick. Dispose asks every task to terminate,
 * clears the state and turns the watchdog back on, so the next test starts clean. Private Halt and
 * Stop are reached through reflection. The collection definition keeps all users of this static
 * state from running in parallel.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using Solvador.Pcos;
using Xunit;

namespace Syritia.Tests.Plc
{
    /// <summary>
    /// The tests that use the runtime's static state run one after the other.
    /// </summary>
    [CollectionDefinition("Plc runtime", DisableParallelization = true)]
    public class PlcRuntimeCollection
    {
    }

    /// <summary>
    /// Resource.Schedule driven tick by tick, each tick counting 1 ms.
    /// </summary>
    [Collection("Plc runtime")]
    public unsafe class SchedulerTests : IDisposable
    {
        public SchedulerTests()
        {
            Task.Anchor = null;
            Resource.Init(8);
            Resource.SchedPeriod = 1000;
        }

        public void Dispose()
        {
            for (Task t = Task.Anchor; t != null; t = t.Next) t.TerminateRequest();
            Task.Anchor = null;
            Resource.state = 0;
            ((SysMem2*)M1_2.GetMemPtr())->WatchdogDisabled = 0;
        }

        private static Task Create(string name, ushort priority, uint periodUs, uint watchdogUs, ThreadStart body)
        {
            // AllocHGlobal memory is not initialised, so the block is zeroed before Period and
            // Watchdog are set in microseconds; for example a 5000 period at 1000 per tick runs
            // every fifth tick.
            TInfo* ti = (TInfo*)Marshal.AllocHGlobal(sizeof(TInfo));
            *ti = default(TInfo);
            ti->Period = periodUs;
            ti->Watchdog = watchdogUs;
            return Resource.CreateTask(name, TaskType.Cyclic, priority, body, ti);
        }

        private static void StartAndRun()
        {
            for (Task t = Task.Anchor; t != null; t = t.Next) t.Start();
            Resource.state = 1;
            Resource.Run();
        }

        private static void Tick(int count)
        {
            for (int i = 0; i < count; i++)
            {
                // After each tick the loop waits until no task is active, so task bodies finish
                // before the next tick and the run counts are exact.
                Resource.Schedule();
                for (Task t = Task.Anchor; t != null; t = t.Next)
                {
                    while (t.Active) Thread.Sleep(1);
                }
            }
        }

        [Fact]
        public void TaskRunsOncePerPeriodAndNotWhileStoppedOrHalted()
        {
            int runs = 0;
            Create("T5", 5, 5000, 100000, () => runs++);
            StartAndRun();
            // 20 ticks at one run per 5 ticks give 5 runs; 4 more ticks (24 in all) give none, and
            // the 25th gives the sixth.
            Tick(20);
            Assert.Equal(5, runs);
            Tick(4);
            Assert.Equal(5, runs);
            Tick(1);
            Assert.Equal(6, runs);

            // Neither halted nor stopped runs the task; Run between the two calls leaves the halt
            // before Stop is tried, and Stop also sets modeSTOP.
            typeof(Resource).GetMethod("Halt", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
            Tick(10);
            Assert.Equal(6, runs);
            Resource.Run();
            typeof(Resource).GetMethod("Stop", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
            Tick(10);
            Assert.Equal(6, runs);
            Assert.Equal(1, M1_1.m1_1.modeSTOP);
        }

        [Fact]
        public void WatchdogAbortsTheProcessUnlessDisabled()
        {
            var release = new ManualResetEvent(false);
            // The body blocks until released, so it overruns its 3000 µs watchdog and stays
            // active; Schedule is therefore called directly instead of through Tick.
            Task task = Create("Slow", 5, 100000, 3000, () => release.WaitOne());
            StartAndRun();
            ((SysMem2*)M1_2.GetMemPtr())->WatchdogDisabled = 1;
            for (int i = 0; i < 10; i++) Resource.Schedule();
            Assert.Equal(3, Resource.state);

            ((SysMem2*)M1_2.GetMemPtr())->WatchdogDisabled = 0;
            // With 3000 µs left and 1000 taken per tick, three ticks reach zero with state still
            // 3; the fourth tick aborts, setting state 2 and clearing modeRUN.
            task.watchdogRemain = 3000;
            for (int i = 0; i < 3; i++) Resource.Schedule();
            Assert.Equal(3, Resource.state);
            Resource.Schedule();
            Assert.Equal(2, Resource.state);
            Assert.Equal(0, M1_1.m1_1.modeRUN);
            // Releasing the event lets the blocked body end, so Dispose can terminate the task.
            release.Set();
        }

        [Fact]
        public void TasksAreKeptInPriorityOrder()
        {
            // Tasks are kept in descending priority, and equal priorities keep their creation
            // order, so HighFirst becomes the head.
            Create("Low", 2, 10000, 10000, () => { });
            Create("HighFirst", 7, 10000, 10000, () => { });
            Create("Middle", 5, 10000, 10000, () => { });
            Create("HighSecond", 7, 10000, 10000, () => { });
            var properties = new StaticTaskProperties[4];
            Assert.Equal(4, Resource.GetStaticTaskProperties(properties));
            Assert.Equal(new ushort[] { 7, 7, 5, 2 }, Array.ConvertAll(properties, p => p.Priority));
            Assert.Equal("HighFirst", Task.Anchor.Name);
        }

        [Fact]
        public void AServiceAnnouncedAgainAtTheHeadIsNotQueuedTwice()
        {
            // The private queue head is cleared through reflection before and after, so no state
            // leaks between tests.
            FieldInfo top = typeof(ServiceThread).GetField("top", BindingFlags.NonPublic | BindingFlags.Static);
            top.SetValue(null, null);
            var first = new ServiceFB();
            var second = new ServiceFB();
            Resource.state = 3;
            ServiceThread.AnnounceService(first);
            ServiceThread.AnnounceService(second);
            ServiceThread.AnnounceService(first);
            // Announcing first again while it already heads the queue must not link it in a second
            // time; second.next stays null.
            Assert.Null(second.next);
            top.SetValue(null, null);
        }
    }
}
