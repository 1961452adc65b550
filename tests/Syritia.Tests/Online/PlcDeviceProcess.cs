namespace Syritia.Tests.Online
{
    using System;
    using System.Diagnostics;
    using System.IO;

    /// <summary>The PLC stand-in as its own process on a free loopback port.</summary>
    internal sealed class PlcDeviceProcess : IDisposable
    {
        private readonly Process process;

        public PlcDeviceProcess(string password = null)
        {
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PlcDevice.exe");
            ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + exe + "\" 0" + (password == null ? "" : " " + password));
            start.UseShellExecute = false;
            start.RedirectStandardOutput = true;
            this.process = Process.Start(start);
            string line = this.process.StandardOutput.ReadLine();
            this.Port = int.Parse(line.Substring(line.LastIndexOf(':') + 1));
        }

        public int Port { get; private set; }

        /// <summary>
        /// By host name: the library then connects at once; for an address it waits for the connect
        /// on the thread pool at most 2 s, which a busy parallel test run can exceed.
        /// </summary>
        public string Binding
        {
            get { return "DLL SOCOMM.DLL -iplocalhost -p" + this.Port + " -to5000"; }
        }

        /// <summary>Ends the device; a second call does nothing.</summary>
        public void Dispose()
        {
            if (!this.process.HasExited)
            {
                this.process.Kill();
                this.process.WaitForExit();
            }
        }
    }
}
