// Stand-in for the PLC device's loader, which is not part of this repository. It does the loader's
// part and no more: it loads the application assembly named on its command line, finds the resource,
// its tasks and their programs by their attributes, creates them, runs __DataAreas, ResGlobalVars and
// each task's __Init, and has Resource.CreateTask and StartProcess schedule each task's __Process.
// It prints the globals it is asked for and takes commands on its standard input.
//
// mono PlcLoader.exe <application.dll> [-cycles:N] [-every:K] [-task:NAME=period_ms[,priority[,watchdog_ms]]]
//                    [-in:OFFSET=VALUE] [NAME ...]
//   -cycles:N  stop after the first task has run N cycles (without it: run until "quit")
//   -every:K   print every K-th cycle of the first task (default 1)
//   -task      period (default 100 ms), priority (default 5) and watchdog (default 500 ms) of a task
//   -in        preset a byte of the simulation's input image (group 0)
//   NAME       a global (Level), a path from a task (T_100ms.PRG_Motor.Motor_Count.CV), a field of the
//              system memory (plcTick, modeRUN, ClockPulse1s ...) or a byte/word of the simulation's
//              image (%IB0, %QB0, %QW4)
// Commands: in OFFSET VALUE | set GLOBAL VALUE | stop | halt | run | warm | cold | print | quit
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Iec61131Lib;
using System.Reflection;
using System.Text;
using System.Threading;
using Solvador.Pcos;

namespace PlcLoader
{
    public static unsafe class Program
    {
        const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;

        static Assembly app;
        static Type resource;
        static Type globals;
        static readonly List<FieldInfo> taskFields = new List<FieldInfo>();
        static readonly List<object> drivers = new List<object>();
        static SimulationIO sim;
        static TInfo* first;
        static readonly List<string> names = new List<string>();
        static volatile bool stopRequested;
        static volatile bool quit;

        public static int Main(string[] args)
        {
            int cycles = -1, every = 1;
            var settings = new Dictionary<string, uint[]>();
            var inputs = new Dictionary<int, byte>();
            foreach (string arg in args)
            {
                if (arg.StartsWith("-cycles:")) cycles = int.Parse(arg.Substring(8));
                else if (arg.StartsWith("-every:")) every = Math.Max(1, int.Parse(arg.Substring(7)));
                else if (arg.StartsWith("-task:"))
                {
                    string[] kv = arg.Substring(6).Split('=');
                    settings[kv[0]] = Array.ConvertAll(kv[1].Split(','), uint.Parse);
                }
                else if (arg.StartsWith("-in:"))
                {
                    string[] kv = arg.Substring(4).Split('=');
                    inputs[int.Parse(kv[0])] = byte.Parse(kv[1]);
                }
                else if (app == null) app = Assembly.LoadFrom(arg);
                else names.Add(arg);
            }
            if (app == null)
            {
                Console.Error.WriteLine("usage: PlcLoader <application.dll> [-cycles:N] [-every:K] [-task:NAME=ms[,prio[,watchdog ms]]] [-in:OFFSET=VALUE] [NAME ...]");
                return 2;
            }

            foreach (Type t in app.GetTypes())
            {
                if (t.IsDefined(typeof(RESOURCE), false)) resource = t;
                if (t.IsDefined(typeof(ResGlobalVars), false)) globals = t;
            }
            foreach (FieldInfo f in resource.GetFields(All))
            {
                if (f.IsDefined(typeof(TASKAttribute), false)) taskFields.Add(f);
            }

            Resource.Init(32);
            Load();
            CreateDrivers(inputs);
            for (int i = 0; i < taskFields.Count; i++)
            {
                FieldInfo f = taskFields[i];
                uint[] s;
                if (!settings.TryGetValue(f.Name, out s)) s = new uint[0];
                TInfo* ti = (TInfo*)Pointer.Unbox(app.GetType(resource.Namespace + ".__TInfo" + i).GetMethod("GetMemPtr").Invoke(null, null));
                ti->Period = (s.Length > 0 ? s[0] : 100) * 1000;
                ti->Watchdog = (s.Length > 2 ? s[2] : 500) * 1000;
                if (i == 0) first = ti;
                var body = (ThreadStart)Delegate.CreateDelegate(typeof(ThreadStart), resource.GetMethod("__Process_" + f.Name, All));
                Task task = Resource.CreateTask(f.Name, TaskType.Cyclic, (ushort)(s.Length > 1 ? s[1] : 5), body, ti);
                f.FieldType.GetField("__SolvadorObj").SetValue(null, task);
            }
            Export("WatchdogInit");
            new Thread(Resource.StartProcess) { IsBackground = true }.Start();
            new Thread(ReadCommands) { IsBackground = true }.Start();

            uint seen = 0;
            while (!quit && (cycles < 0 || seen < cycles))
            {
                Thread.Sleep(2);
                if (Resource.state == 2 && !stopRequested)
                {
                    Console.WriteLine("resource stopped by the runtime (abort) after {0} cycles", first->Cycles);
                    return 1;
                }
                uint now = first->Cycles;
                for (; seen < now && (cycles < 0 || seen < cycles); seen++)
                {
                    if ((seen + 1) % every == 0) Print("cycle " + (seen + 1));
                }
            }
            Export("Stop");
            foreach (object d in drivers) Call(d, "Close");
            Console.WriteLine("stopped after {0} cycles", first->Cycles);
            return 0;
        }

        /// <summary>
        /// Creates the application's objects and runs its initialisation, as a cold start does.
        /// </summary>
        static void Load()
        {
            Call(app.GetType(resource.Namespace + ".__DataAreas"), "ctor");
            Call(globals, "ctor");
            Call(globals, "__Init");
            foreach (FieldInfo f in taskFields)
            {
                object task = Create(f.FieldType);
                f.SetValue(null, task);
                Call(task, "__Init");
            }
            // The application takes raw pointers to strings inside its objects, as on the device, where
            // memory does not move: a collection now moves the new objects out of mono's nursery.
            GC.Collect();
        }

        /// <summary>
        /// Creates an object and, inside it, the programs and function blocks that it declares and
        /// leaves null, static or not.
        /// </summary>
        static object Create(Type type)
        {
            object o = Activator.CreateInstance(type);
            foreach (FieldInfo f in type.GetFields(All))
            {
                bool pou = f.IsDefined(typeof(PROGRAM), false) || f.IsDefined(typeof(FUNCTION_BLOCK), false);
                if (pou && f.FieldType.IsClass && (f.IsStatic || f.GetValue(o) == null))
                {
                    f.SetValue(f.IsStatic ? null : o, Create(f.FieldType));
                }
            }
            return o;
        }

        static void CreateDrivers(Dictionary<int, byte> inputs)
        {
            Call(resource, "__PreInitializeIOs");
            foreach (FieldInfo f in resource.GetFields(All))
            {
                if (!f.FieldType.IsDefined(typeof(IODriverAttribute), false)) continue;
                object d = Activator.CreateInstance(f.FieldType);
                IOGroup[] groups = { new IOGroup { Size = 256 } };
                Call(d, "Init", groups, new IOGroup[] { new IOGroup { Size = 256 } });
                Call(d, "Open");
                f.SetValue(null, d);
                drivers.Add(d);
                if (d is SimulationIO) sim = (SimulationIO)d;
            }
            foreach (var kv in inputs) sim.Inputs[0][kv.Key] = kv.Value;
        }

        /// <summary>
        /// Warm start keeps the values and runs rctor and __RInit; cold start builds everything anew.
        /// </summary>
        static void Restart(ProgramStartMode mode)
        {
            stopRequested = true;
            Export("Stop");
            for (Task t = Task.Anchor; t != null; t = t.Next)
            {
                while (t.Active) Thread.Sleep(1);
            }
            Resource.RestartProcess(mode);
            if (mode == ProgramStartMode.Cold)
            {
                foreach (FieldInfo f in globals.GetFields(BindingFlags.Public | BindingFlags.Static))
                {
                    if (!f.FieldType.IsPointer) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
                }
                Load();
            }
            else
            {
                Call(globals, "rctor");
                Call(globals, "__RInit");
                foreach (FieldInfo f in taskFields)
                {
                    Call(f.GetValue(null), "rctor");
                    Call(f.GetValue(null), "__RInit");
                }
            }
            Export("Run");
            stopRequested = false;
        }

        static void ReadCommands()
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                string[] w = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (w.Length == 0) continue;
                switch (w[0])
                {
                    case "in": sim.Inputs[0][int.Parse(w[1])] = byte.Parse(w[2]); break;
                    case "set": Set(globals.GetField(w[1]), w[2]); break;
                    case "stop": stopRequested = true; Export("Stop"); break;
                    case "halt": Export("Halt"); break;
                    case "run": Export("Run"); stopRequested = false; break;
                    case "warm": Restart(ProgramStartMode.Warm); break;
                    case "cold": Restart(ProgramStartMode.Cold); break;
                    case "print": Print(w[0]); break;
                    case "quit": quit = true; break;
                    default: Console.WriteLine("unknown command: " + line); break;
                }
                Console.WriteLine("> " + line.Trim() + " (state " + Resource.state + ")");
            }
        }

        static void Set(FieldInfo f, string value)
        {
            f.SetValue(null, f.FieldType == typeof(bool) ? value == "1" || value == "True" : Convert.ChangeType(value, f.FieldType, CultureInfo.InvariantCulture));
        }

        static void Print(string label)
        {
            var sb = new StringBuilder(label).Append(':');
            foreach (string name in names) sb.Append(' ').Append(name).Append('=').Append(Value(name));
            Console.WriteLine(sb.ToString());
        }

        static string Value(string name)
        {
            try
            {
                if (name.StartsWith("%"))
                {
                    byte[] image = name[1] == 'I' ? sim.Inputs[0] : sim.Outputs[0];
                    int offset = int.Parse(name.Substring(3));
                    return name[2] == 'W' ? BitConverter.ToInt16(image, offset).ToString() : image[offset].ToString();
                }
                FieldInfo sys = typeof(SysMem1).GetField(name) ?? typeof(SysMem5).GetField(name);
                if (sys != null) return sys.GetValue(sys.DeclaringType == typeof(SysMem1) ? M1_1.m1_1 : M1_5.m1_5).ToString();

                string[] path = name.Split('.');
                object o = null;
                FieldInfo f = globals.GetField(path[0], All) ?? resource.GetField(path[0], All);
                for (int i = 1; i < path.Length; i++)
                {
                    o = f.GetValue(f.IsStatic ? null : o);
                    f = f.FieldType.GetField(path[i], All);
                }
                if (f.FieldType.IsPointer)
                {
                    // A pointer into M1 is read at its location (AT %M...).
                    AT at = (AT)f.GetCustomAttributes(typeof(AT), false)[0];
                    byte* p = (byte*)M1_1.GetMemPtr() + at.ByteOffset;
                    Type e = f.FieldType.GetElementType();
                    if (e == typeof(bool)) return (*p != 0).ToString();
                    if (e == typeof(short)) return (*(short*)p).ToString();
                    return (*(int*)p).ToString();
                }
                return Convert.ToString(f.GetValue(f.IsStatic ? null : o), CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                return "?";
            }
        }

        static object Call(object target, string method, params object[] args)
        {
            Type type = target as Type ?? target.GetType();
            MethodInfo m = type.GetMethod(method, All);
            return m == null ? null : m.Invoke(target is Type ? null : target, args);
        }

        static void Export(string method)
        {
            typeof(Resource).GetMethod(method, All).Invoke(null, null);
        }
    }
}
