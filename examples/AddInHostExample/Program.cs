// Example: does the part of the engineering program that loads the add-in through COM. It creates
// the add-in by its ProgId (the type found by reflection), then makes the host's calls: connect,
// startup complete, a download, shutdown with another download, disconnect.
using System;
using System.Diagnostics;
using System.Reflection;
using SYRITIALib;

namespace AddInHostExample
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            Trace.Listeners.Add(new ConsoleTraceListener());
            string progId = args.Length > 0 ? args[0] : "JaldeTia.ProAddIn";
            Type type = Assembly.Load(progId.Substring(0, progId.IndexOf('.'))).GetType(progId, true);
            object addIn = Activator.CreateInstance(type);
            Array custom = new object[0];
            object host = new object();

            ISyritiaAddIn connection = (ISyritiaAddIn)addIn;
            connection.OnConnection(host, SyritiaConnectMode.syritiaCmStartup, addIn, ref custom);
            connection.OnStartupComplete(ref custom);
            bool allowed = Download((ISyritiaUpDownloadObserver)addIn);
            connection.OnBeginShutdown(ref custom);
            bool allowedInShutdown = Download((ISyritiaUpDownloadObserver)addIn);
            connection.OnDisconnection(SyritiaDisconnectMode.syritiaDmHostShutdown, ref custom);

            return allowed && !allowedInShutdown ? 0 : 1;
        }

        private static bool Download(ISyritiaUpDownloadObserver observer)
        {
            bool cancel = false;
            observer.BeforeLoad(SyritiaLoadDirection.syritiaLdDown, SyritiaUpDownloadType.syritiaUdtProject, null, ref cancel);
            Console.WriteLine(cancel ? "Download cancelled by the add-in" : "Download allowed by the add-in");
            return !cancel;
        }
    }
}
