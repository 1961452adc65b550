namespace Syritia.Tests.UI
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using System.Windows.Forms;
    using Syritia.Components;
    using Syritia.StandardUI;
    using Syritia.UIFramework;
    using Xunit;

    /// <summary>
    /// The main program itself, started as its users start it: its Main, beside its .exe.config in the
    /// output folder. The user's data go to a temporary folder. In the window collection, so that no
    /// other window test runs meanwhile.
    /// </summary>
    [Collection("MainWindow")]
    public class ProgramTests
    {
        private static readonly string Exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ALROTRA.SensorStudio.exe");

        [Fact]
        public void SetupMergesTheConfigFilesAndExitsWithoutAWindow()
        {
            string home = Path.Combine(Path.GetTempPath(), "setup" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(home);
            try
            {
                // With a window the program would run until someone closed it.
                Run("mono", "\"" + Exe + "\" /Setup", home, null);
            }
            finally
            {
                Directory.Delete(home, true);
            }
        }

        [Fact]
        public void TheProgramShowsItsSplashAndMainWindowAndFileExitEndsItKeepingTheLayout()
        {
            // The program's folder, linked file by file, with an add-on config that adds the user.
            string folder = Path.Combine(Path.GetTempPath(), "program" + Guid.NewGuid().ToString("N"));
            string home = Path.Combine(folder, "home");
            Directory.CreateDirectory(home);
            try
            {
                Run("cp", "-rs \"" + AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/') + "/.\" \"" + folder + "\"", home, null);
                File.WriteAllText(
                    Path.Combine(folder, "ALROTRA.SensorStudio.exe.ProgramUser.config"),
                    "<?xml version=\"1.0\" encoding=\"utf-8\"?><configuration><Syritia.SyritiaComponentFramework.Components type=\"Syritia.Components.ComponentReferenceConfiguration, Syritia.Components\">"
                    + "<Component Type=\"Syritia.Tests.UI.ProgramUser, Syritia.Tests\" /></Syritia.SyritiaComponentFramework.Components></configuration>");
                string exe = "\"" + Path.Combine(folder, "ALROTRA.SensorStudio.exe") + "\"";
                string output = Run("mono", exe, home, "View>Output|File>Exit");
                Assert.Contains("Seen ALROTRA.SplashScreen.SplashScreen+SplashForm", output);
                Assert.Contains("Seen ALROTRA.Wizard.WizardForm", output);
                Assert.Contains("Seen Syritia.StandardUI.StandardUIForm", output);
                Assert.Contains("Output window shown: True", output);
                Assert.Contains("Clicking File>Exit", output);
                Assert.NotEmpty(Directory.GetFiles(home, "*.Workspace.bin", SearchOption.AllDirectories));

                // The next start shows the layout that the user left.
                output = Run("mono", exe, home, "View>Output|File>Exit");
                Assert.Contains("Output window shown: False", output);
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        /// <summary>
        /// Runs a program with its user's data in home, and the menu items that the user clicks; it
        /// must end with exit code 0 within two minutes.
        /// </summary>
        private static string Run(string program, string arguments, string home, string clicks)
        {
            var start = new ProcessStartInfo(program, arguments) { UseShellExecute = false, RedirectStandardOutput = true, WorkingDirectory = home };
            start.EnvironmentVariables["HOME"] = home;
            start.EnvironmentVariables["XDG_CONFIG_HOME"] = home;
            start.EnvironmentVariables["XDG_DATA_HOME"] = home;
            start.EnvironmentVariables["PROGRAM_USER_CLICKS"] = clicks;
            using (Process process = Process.Start(start))
            {
                var output = new System.Text.StringBuilder();
                process.OutputDataReceived += (sender, e) => { lock (output) { output.AppendLine(e.Data); } };
                process.BeginOutputReadLine();
                if (!process.WaitForExit(120000))
                {
                    process.Kill();
                    Assert.True(false, program + " did not end: " + output);
                }

                process.WaitForExit();
                Assert.Equal(0, process.ExitCode);
                return output.ToString();
            }
        }
    }

    /// <summary>
    /// The user of the program, a component in its process: writes which forms it sees until the
    /// main window shows; once the main window has shown (with the layout of its workspace), writes
    /// whether the output window is shown, then clicks the menu items that PROGRAM_USER_CLICKS lists,
    /// for example "View>Output|File>Exit".
    /// </summary>
    public sealed class ProgramUser : SyritiaComponent
    {
        public override void Initialize()
        {
            Form main = StandardUIFramework.GetMainForm();
            main.Shown += delegate { main.BeginInvoke(new MethodInvoker(() => this.Use(main))); };
            new Thread(this.Watch) { IsBackground = true }.Start();
        }

        private void Use(Form main)
        {
            var ui = (IUIFramework2)this.ComponentFramework.GetService(typeof(IUIFramework2));
            Console.WriteLine("Output window shown: " + ui.ControlBarFrameDictionary["OutputWindow"].Visible);
            foreach (string click in Environment.GetEnvironmentVariable("PROGRAM_USER_CLICKS").Split('|'))
            {
                Console.WriteLine("Clicking " + click);
                MainWindow.ClickMenu(main, click.Split('>'));
            }
        }

        private void Watch()
        {
            var seen = new List<string>();
            while (!seen.Contains("Syritia.StandardUI.StandardUIForm"))
            {
                try
                {
                    foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Visible && !seen.Contains(f.GetType().FullName)).ToArray())
                    {
                        seen.Add(form.GetType().FullName);
                        Console.WriteLine("Seen " + form.GetType().FullName);

                        // The start action of the shipped configuration is the wizard: the user cancels it.
                        Control cancel = form.Controls.Find("cancelButton", true).FirstOrDefault();
                        if (form.GetType().FullName == "ALROTRA.Wizard.WizardForm" && cancel != null)
                        {
                            form.BeginInvoke(new MethodInvoker(((Button)cancel).PerformClick));
                        }
                    }
                }
                catch (InvalidOperationException)
                {
                }

                Thread.Sleep(50);
            }
        }
    }
}
