/*
 * Runs the sample application in a separate mono process through the loader, passing the options
 * and the names of the variables to print. The output and error lines arrive on asynchronous
 * callbacks and are queued. Next waits on that queue for a line with a given prefix and parses its
 * name=value pairs. Commands written to standard input (stop, print, warm, cold, quit) drive the
 * runtime while the test reads the printed values.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Solvador.Pcos;
using Xunit;

namespace Syritia.Tests.Plc
{
    /// <summary>
    /// The sample application as the stand-in loader runs it on the runtime, in a process of its own.
    /// </summary>
    public class PlcApplicationTests
    {
        private sealed class Loader : IDisposable
        {
            private readonly Process process;
            /// <summary>
            /// Both output streams feed this single queue, so Next can wait for a line from either
            /// one.
            /// </summary>
            private readonly BlockingCollection<string> lines = new BlockingCollection<string>();

            public Loader(string arguments)
            {
                string bin = AppDomain.CurrentDomain.BaseDirectory;
                var info = new ProcessStartInfo("mono", "\"" + Path.Combine(bin, "PlcLoader.exe") + "\" \"" + Path.Combine(bin, "ProConOS_solvaDor.dll") + "\" " + arguments)
                {
                    UseShellExecute = false,
                    RedirectStandardInput = true,
                    RedirectStandardOutput = true,
                    RedirectStandardError = true,
                };
                process = Process.Start(info);
                // e.Data is null once a stream closes, so no null is ever queued.
                process.OutputDataReceived += (s, e) => { if (e.Data != null) lines.Add(e.Data); };
                process.ErrorDataReceived += (s, e) => { if (e.Data != null) lines.Add(e.Data); };
                process.BeginOutputReadLine();
                process.BeginErrorReadLine();
            }

            public void Send(string command)
            {
                process.StandardInput.WriteLine(command);
            }

            /// <summary>
            /// The values of the next output line that starts with the prefix.
            /// </summary>
            public ILookup<string, string> Next(string prefix)
            {
                // Lines without the prefix are discarded; each wait lasts at most 30 s and fails
                // the test if nothing arrives.
                string line;
                do
                {
                    Assert.True(lines.TryTake(out line, 30000), "no line starting with " + prefix);
                }
                while (!line.StartsWith(prefix));
                // The text after the first colon is split on spaces, and only tokens with exactly
                // one '=' are kept; for example "cycle 20: Level=3 Temp=7" yields Level→"3" and
                // Temp→"7". A lookup keeps every value of a repeated name.
                return line.Substring(line.IndexOf(':') + 1).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)
                    .Select(v => v.Split('=')).Where(v => v.Length == 2).ToLookup(v => v[0], v => v[1]);
            }

            public void Dispose()
            {
                // The loader gets 10 s to exit on its own, after quit or its cycle limit, before
                // it is killed.
                if (!process.WaitForExit(10000)) process.Kill();
            }
        }

        private static int Int(ILookup<string, string> values, string name)
        {
            // Single throws if the name is missing or appears more than once, so that also fails
            // the test.
            return int.Parse(values[name].Single());
        }

        [Fact]
        public void ApplicationCyclesAndItsGlobalsChange()
        {
            // The test expects printed lines at cycles 20 and 40 and then a stop message after 40
            // cycles.
            using (var loader = new Loader("-cycles:40 -every:20 Level Temp Drain_Q COUNTER_1 R_X_1 PLC_SYS_TICK_CNT T_100ms.Logic_Analyzer_1.dCounter T_100ms.PRG_SFC.Out Values_of_container"))
            {
                var first = loader.Next("cycle 20:");
                var second = loader.Next("cycle 40:");
                loader.Next("stopped after 40 cycles");
                foreach (string name in new[] { "Level", "Temp", "COUNTER_1", "R_X_1", "PLC_SYS_TICK_CNT", "T_100ms.Logic_Analyzer_1.dCounter", "T_100ms.PRG_SFC.Out" })
                {
                    Assert.True(Int(second, name) > Int(first, name), name);
                }
                // This value is not an integer, so it is checked by its prefix instead of by Int.
                Assert.StartsWith("Level:", second["Values_of_container"].Single());
            }
        }

        [Fact]
        public void StopRunAndRestartsKeepOrResetTheValues()
        {
            using (var loader = new Loader("-every:10 COUNTER_1 T_100ms.Logic_Analyzer_1.dCounter PLCMODE_STOP"))
            {
                loader.Next("cycle 10:");
                loader.Send("stop");
                // Waits for the loader's echo of the command, so the following print sees the
                // stopped state.
                loader.Next("> stop");
                loader.Send("print");
                var stopped = loader.Next("print:");
                // A second print half a second later must show the same counter, which proves no
                // cycles ran while stopped.
                System.Threading.Thread.Sleep(500);
                loader.Send("print");
                Assert.Equal(stopped["T_100ms.Logic_Analyzer_1.dCounter"].Single(), loader.Next("print:")["T_100ms.Logic_Analyzer_1.dCounter"].Single());
                Assert.Equal("True", stopped["PLCMODE_STOP"].Single());

                // After a warm restart the counters continue above their stopped values; the cold
                // restart below must bring the timer counter back below the warm value.
                loader.Send("warm");
                var warm = loader.Next("cycle ");
                Assert.True(Int(warm, "T_100ms.Logic_Analyzer_1.dCounter") > Int(stopped, "T_100ms.Logic_Analyzer_1.dCounter"));
                Assert.True(Int(warm, "COUNTER_1") > Int(stopped, "COUNTER_1"));

                loader.Send("cold");
                loader.Next("> cold");
                loader.Send("print");
                Assert.True(Int(loader.Next("print:"), "T_100ms.Logic_Analyzer_1.dCounter") < Int(warm, "T_100ms.Logic_Analyzer_1.dCounter"));
                // quit lets the loader exit, so Dispose usually only waits instead of killing it.
                loader.Send("quit");
            }
        }
    }
}
