// Stand-in for MelneNoMain.ProjectAddIn, the shared add-in that the product wrappers (JaldeTia.ProAddIn)
// forward the host's add-in calls to. The real one is not in the repo: this one keeps the connection
// state, logs each call in Calls and to the trace, and cancels an up- or download unless it is
// connected, started up and not shutting down. The host's enums (SYRITIALib, declared in the wrapper)
// arrive as Enum.
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace MelneNoMain
{
    public class ProjectAddIn
    {
        public static readonly List<string> Calls = new List<string>();

        private object application;
        private string startedBy;
        private bool shuttingDown;

        public void OnConnection(object Application, Enum ConnectMode, object AddInInst, ref Array Custom)
        {
            application = Application;
            shuttingDown = false;
            Log("OnConnection " + ConnectMode);
        }

        public void OnDisconnection(Enum RemoveMode, ref Array Custom)
        {
            application = null;
            startedBy = null;
            Log("OnDisconnection " + RemoveMode);
        }

        public void OnAddInsUpdate(ref Array Custom)
        {
            Log("OnAddInsUpdate");
        }

        public void OnStartupComplete(ref Array Custom, string addInName)
        {
            startedBy = addInName;
            Log("OnStartupComplete " + addInName);
        }

        public void OnBeginShutdown(ref Array Custom)
        {
            shuttingDown = true;
            Log("OnBeginShutdown");
        }

        public void BeforeLoadImpl(Enum Direction, Enum DownloadType, object NewObject, ref bool Cancel)
        {
            Cancel = application == null || startedBy == null || shuttingDown;
            Log("BeforeLoad " + Direction + " " + DownloadType + (Cancel ? " cancelled" : " allowed"));
        }

        private static void Log(string call)
        {
            Calls.Add(call);
            Trace.WriteLine(call, "ProjectAddIn");
        }
    }
}
