/*
 * Drives the main program's start-up wizard through the shared MainWindow fixture, finding
 * controls by name and clicking them as a user would, or executes the "Wizard.Start" command
 * directly with a TCI device type. Each test then checks the resulting project: its DTMs,
 * flattened into communication DTMs each followed by their children, the active workspace and the
 * stored wizard configuration. Reads of container and project state go to the UI thread through
 * window.Ui, and WaitFor pumps that thread's messages while asynchronous DTM work completes. All
 * tests share one window and project, so state a test leaves behind reaches the next one.
 */
namespace Syritia.Tests.Wizard
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using System.Windows.Forms;
    using ALROTRA.Wizard;
    using Syritia.Components;
    using Syritia.Fdt.Container;
    using Syritia.Fdt.Mediator;
    using Syritia.Tests.UI;
    using Syritia.UIFramework;
    using Xunit;

    /// <summary>
    /// The start-up wizard in the main program, run from its menu as a user runs it, and the
    /// commands that the program's start (a TCI call) and the Device menu give it.
    /// </summary>
    [Collection("MainWindow")]
    public class WizardTests
    {
        /// <summary>
        /// Shared by every test of the "MainWindow" collection and passed in by xUnit.
        /// </summary>
        private readonly MainWindow window;

        public WizardTests(MainWindow window)
        {
            this.window = window;
            // A project that a test left changed would make the wizard's new project ask to save it.
            this.window.Ui(() => this.Mediator.InteractiveMode = false);
        }

        /// <summary>
        /// Resolved from the window on each access rather than stored.
        /// </summary>
        private IFdtMediator2 Mediator
        {
            get { return this.window.Service<IFdtMediator2>(); }
        }

        private IDtmProxy[] ProjectDtms()
        {
            return this.window.Ui(() =>
            {
                IProject project = this.window.Service<ISyritiaFdtContainer>().Project;
                // Flattens one level: each top-level DTM of the project, then its DtmChildren. A
                // communication DTM with one device yields [comm, device]; deeper descendants and
                // non-DTM children are left out.
                return project.Children.OfType<IDtmProxy>().SelectMany(comm => new[] { comm }.Concat(comm.DtmChildren)).ToArray();
            });
        }

        private string ActiveWorkspace()
        {
            return this.window.Ui(() => this.window.Service<IWorkspaceManagement>().ActiveWorkspace.SystemName);
        }

        /// <summary>Runs the wizard from its menu; steps act on it while it is open.</summary>
        private void RunWizard(Action<WizardForm> steps)
        {
            this.window.ClickMenu<WizardForm>(steps, "File", "Start Wizard...");
        }

        private static Control Find(Form wizard, string name)
        {
            // Controls.Find with searchAllChildren true looks through nested panels; Single fails
            // the test if the name is missing or appears twice.
            return wizard.Controls.Find(name, true).Single();
        }

        private static void Click(Form wizard, string button)
        {
            ((Button)Find(wizard, button)).PerformClick();
        }

        /// <summary>Lets the form's thread handle what the container posted to it, until done.</summary>
        private static void WaitFor(Func<bool> done)
        {
            // Polls for up to 30 seconds; DoEvents lets queued messages run on this thread, and
            // the 20 ms sleep keeps the loop from spinning.
            DateTime end = DateTime.Now.AddSeconds(30);
            while (!done() && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            // done is checked once more, so a timeout fails the test here instead of returning
            // silently.
            Assert.True(done());
        }

        [Fact]
        public void OfflineTheWizardBuildsTheProjectOfTheChosenDeviceAndOpensItsWorkspace()
        {
            this.RunWizard(wizard =>
            {
                ((RadioButton)Find(wizard, "offlineRadioButton")).Checked = true;
                Click(wizard, "nextButton");
                var devices = (DataGridView)Find(wizard, "dtmDataGridView");
                // The offline list holds one row, whose first cell shows "RS6045".
                Assert.Equal("RS6045", devices.Rows.Cast<DataGridViewRow>().Single().Cells[0].Value);

                // Next with no device chosen stays on the page.
                devices.ClearSelection();
                Click(wizard, "nextButton");
                // Find returning the same grid shows the wizard did not move to another page.
                Assert.Same(devices, Find(wizard, "dtmDataGridView"));

                // With the one communication DTM for its bus, the project is built at once.
                devices.Rows[0].Selected = true;
                Click(wizard, "nextButton");
                // A hidden form means the wizard finished and built the project.
                Assert.False(wizard.Visible);
            });

            // ProjectDtms lists the communication DTM before its device child.
            Assert.Equal(new[] { "Las.FDT.StdCommDTM", "Las.FDT.RS6045DTM" }, this.ProjectDtms().Select(d => d.ProgId));
            Assert.Equal("__DeviceMode", this.ActiveWorkspace());
            // The wizard stores the chosen operation mode under this section, read back here as
            // VariousWizardConfiguration.
            var configuration = (VariousWizardConfiguration)this.window.Service<ISyritiaConfigurationService>().ReadConfiguration("LE.Wizard.Configuration");
            Assert.Equal("offline", configuration.SelectOperationControlSelection);
        }

        [Fact]
        public void OnlineTheWizardShowsTheCommunicationDtmsUiAndThenConnectsTheDevice()
        {
            this.RunWizard(wizard =>
            {
                ((RadioButton)Find(wizard, "onlineRadioButton")).Checked = true;
                Click(wizard, "nextButton");
                // No device is picked on this run, so the second Next relies on the device grid
                // already having a row selected, as it does in the offline test before
                // ClearSelection.
                Click(wizard, "nextButton");

                // The communication DTM's own set-up shows on the wizard's last page, which asks to connect.
                WaitFor(() => wizard.Controls.Find("Connect", true).Length == 1);
                Click(wizard, "nextButton");
            });

            // Last is the device, since ProjectDtms puts children after their communication DTM.
            IDtmProxy device = this.ProjectDtms().Last();
            // DtmState is read on the UI thread at each poll while WaitFor pumps the messages of
            // the connection.
            WaitFor(() => this.window.Ui(() => device.DtmState) == DtmState.Online);
            Assert.Equal("__DeviceMode", this.ActiveWorkspace());
            // Disconnecting and waiting for Offline leaves the shared window's device unconnected
            // for later tests.
            this.window.Ui(() => device.Disconnect());
            WaitFor(() => this.window.Ui(() => device.DtmState) == DtmState.Offline);
        }

        [Fact]
        public void CancelOnTheFirstPageLeavesAnEmptyProject()
        {
            this.RunWizard(wizard => Click(wizard, "cancelButton"));
            // Cancel on the first page adds no DTM to the project.
            Assert.Empty(this.ProjectDtms());
        }

        [Fact]
        public void ProjectFileOpensTheChosenProjectInTheDevicesWorkspace()
        {
            string file = Path.Combine(this.window.Folder, "device.fdt");
            this.window.Ui(() =>
            {
                // The command builds a project for the Rsl400, which is saved to the file and then
                // replaced by a new, empty project. The two DTMs counted below therefore come only
                // from opening the file.
                this.window.Service<ISyritiaCommandManager>().Execute("Wizard.Start", null, null, "Tci_Rsl400");
                Assert.True(this.Mediator.SaveProject(file));
                Assert.True(this.Mediator.NewProject());
            });

            this.RunWizard(wizard =>
            {
                ((RadioButton)Find(wizard, "projectFileRadioButton")).Checked = true;
                // The combo box's text is set directly to the saved path.
                Find(wizard, "projectFilesComboBox").Text = file;
                Click(wizard, "nextButton");
            });

            // Two DTMs, the communication DTM and its device, as saved.
            Assert.Equal(2, this.ProjectDtms().Length);
            Assert.Equal("__DeviceMode", this.ActiveWorkspace());
        }

        [Fact]
        public void TheTciCallBuildsTheProjectOfTheRsl400WithoutTheWizardsPages()
        {
            // Main passes the device type of the call (/Tci_Rsl400 <tpf file>) to Wizard.Start.
            this.window.Ui(() => this.window.Service<ISyritiaCommandManager>().Execute("Wizard.Start", null, null, new[] { "Tci_Rsl400" }));
            Assert.Equal(new[] { "Las.FDT.StdCommDTM", "Las.FDT.RS6045DTM" }, this.ProjectDtms().Select(d => d.ProgId));
            // No WizardForm remains open, so the pages were never shown.
            Assert.Empty(this.window.Ui(() => Application.OpenForms.OfType<WizardForm>().ToArray()));
        }

        [Fact]
        public void InvokeRelatedDtmOpensTheCommunicationDtmOfTheSelectedDevice()
        {
            var container = this.window.Service<ISyritiaFdtContainer>();
            ActiveXControlOpenedEventArgs opened = null;
            // Keeps the arguments of the latest ActiveXControlOpened event.
            EventHandler<ActiveXControlOpenedEventArgs> handler = (sender, e) => opened = e;
            this.window.Ui(() => this.window.Service<ISyritiaCommandManager>().Execute("Wizard.Start", null, null, "Tci_Rsl400"));
            // Subscribed after the command has built the project, so events raised during that
            // build are not recorded.
            container.ActiveXControlOpened += handler;
            try
            {
                this.window.ClickMenu("Device", "Communication DTM...");
                // First is the communication DTM, which must be the node whose UI was opened.
                Assert.Same(this.ProjectDtms().First(), opened.ProjectNode);
            }
            finally
            {
                container.ActiveXControlOpened -= handler;
                // Closes the opened UI by its InvokeId so it does not stay open in the shared
                // window.
                this.window.Ui(() => container.CloseUIControl(opened.InvokeId));
            }
        }
    }
}
