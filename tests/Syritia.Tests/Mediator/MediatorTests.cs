/*
 * Drives the FDT mediator end to end through a MediatorHost taken from a fixture that xUnit
 * shares, so the same host and its state carry from one test to the next. The constructor
 * refreshes the device catalog before every test. Most tests then call NewProjectWithDevice,
 * select the device node, run commands by name and check the resulting CommandStates, tree texts,
 * open windows or printed text. Tests in the "FdtMediator" collection run one after another, never
 * in parallel, so they do not race on that shared host.
 */
namespace Syritia.Tests.Mediator
{
    using System.Linq;
    using Syritia.Components;
    using Syritia.Fdt.Container;
    using Xunit;

    /// <summary>
    /// The jobs of the FDT mediator and the rules they rest on, through the mediator, its
    /// commands and its tree control bars as the program joins them.
    /// </summary>
    [Collection("FdtMediator")]
    public class MediatorTests
    {
        /// <summary>
        /// Shared through the fixture, so a project, selection or login left by one test is what
        /// the next test starts from.
        /// </summary>
        private readonly MediatorHost host;

        public MediatorTests(MediatorFixture fixture)
        {
            this.host = fixture.Host;
            // Runs before every test, so a test that reads the catalog or adds a device does not
            // depend on which test ran first.
            this.host.UpdateCatalogWithoutWindow();
        }

        [Fact]
        public void CatalogUpdateWithoutWindowListsTheInstalledDtmsButNotTheFilteredOne()
        {
            string[] catalog = this.host.UpdateCatalogWithoutWindow();
            Assert.Contains("Las.FDT.StdCommDTM", catalog);
            Assert.Contains("Las.FDT.RS6045DTM", catalog);
            // The windowless update leaves out this ProgId, while it lists the other installed
            // DTMs.
            Assert.DoesNotContain(MediatorHost.FilteredProgId, catalog);
        }

        [Fact]
        public void TheWindowlessCatalogUpdateCreatesTheCatalogFolderAndWritesTheCatalogWithoutAsking()
        {
            Assert.True(this.host.UpdateCatalogWithoutWindowIntoNewFolder());
        }

        [Fact]
        public void DevicesAddedToTheProjectShowInTheResourceViewGoOnlineAndCompareThroughTheDeviceCommands()
        {
            this.host.NewProjectWithDevice();
            Assert.Contains("RS6045", this.host.TreeTexts("FdtTree", "RS6045"));
            // The project view holds only what is dragged into it from the resource view.
            Assert.DoesNotContain("RS6045", this.host.TreeTexts("FdtStructTree", "New Project"));

            // Passing true selects the device node. The Device.* commands below are enabled only
            // while it is selected, as the later test with Select(false) shows.
            this.host.Select(true);
            Assert.Equal(CommandStates.Enabled, this.host.State("Device.Connect"));
            this.host.Execute("Device.Connect");
            this.host.WaitForDevice(DtmState.Online);
            // Masking with Enabled checks only that one flag, so the assertion holds whatever
            // other flags the state carries once the device is online.
            Assert.Equal(CommandStates.None, this.host.State("Device.Connect") & CommandStates.Enabled);

            this.host.Execute("Device.Upload");
            this.host.WaitForDevice(DtmState.Online);
            // After an upload the device and the offline data match, so the compare in the
            // resource view reports them as equal.
            Assert.Contains("are equal", this.host.OnlineCompareInTheTree());

            // The resource view's online compare: a parameter changed offline differs until the download.
            Assert.True(this.host.SetParameterOffline("MeasuringRange", System.DateTime.Now.Ticks.ToString()));
            Assert.Contains("differ", this.host.OnlineCompareInTheTree());
            // The download writes the offline value to the device, so the next compare matches
            // again.
            this.host.Execute("Device.Download");
            this.host.WaitForDevice(DtmState.Online);
            Assert.Contains("are equal", this.host.OnlineCompareInTheTree());

            Assert.Equal(CommandStates.Enabled, this.host.State("Device.Disconnect"));
            this.host.Execute("Device.Disconnect");
            // Disconnecting is complete only once the DTM reports Offline, which is what this wait
            // checks.
            this.host.WaitForDevice(DtmState.Offline);
        }

        [Fact]
        public void EnterAnswersNoToADtmsYesNoCancelQuestionWhoseDefaultIsNo()
        {
            this.host.NewProjectWithDevice();
            // Enter picks the dialog's default button, here buttonNo out of Yes/No/Cancel, and the
            // host returns the name of the button that answered.
            Assert.Equal("buttonNo", this.host.AnswerUserDialogWithEnter("buttonsYesNoCancel", "buttonNo"));
        }

        [Fact]
        public void ADeviceDraggedFromTheResourceViewOntoTheProjectShowsInTheProjectView()
        {
            this.host.NewProjectWithDevice();
            Assert.Contains("RS6045", this.host.TreeTexts("FdtTree", "RS6045"));
            // Only after the drag does the device show in the project view. Before it, that view
            // holds nothing, as the first device test shows.
            Assert.True(this.host.DragDeviceToProjectView());
            Assert.Contains("RS6045", this.host.TreeTexts("FdtStructTree", "RS6045"));
        }

        [Fact]
        public void DataThatIsNoDeviceDraggedOverTheTreesIsRefused()
        {
            this.host.NewProjectWithDevice();
            // Plain text is not a device, so both trees refuse the drop with DragDropEffects.None.
            Assert.Equal(System.Windows.Forms.DragDropEffects.None, this.host.DragTextOver("FdtTree"));
            Assert.Equal(System.Windows.Forms.DragDropEffects.None, this.host.DragTextOver("FdtStructTree"));
        }

        [Fact]
        public void ADeviceDraggedBelowTheLastOneOfItsFolderInTheProjectViewMovesThere()
        {
            this.host.NewProjectWithDevice();
            // The names come back in their new order: "first", moved below "second", now comes
            // after it.
            Assert.Equal(new[] { "second", "first" }, this.host.MoveTheFirstDeviceBelowTheSecondInTheProjectView());
        }

        [Fact]
        public void AStateThatTheDtmReportsShowsInTheResourceViewThoughTheProjectViewHoldsNoDevice()
        {
            this.host.NewProjectWithDevice();
            // The reported state reaches the help text even though the project view holds no
            // device.
            Assert.True(this.host.ReportDeviceState("Maintenance required"));
            Assert.Equal("Maintenance required", this.host.DeviceHelpText);
        }

        [Fact]
        public void TheTopologyScanWizardScansTheBusAndPutsTheDeviceFoundBelowTheChannelInPlaceOfTheOneThere()
        {
            // The device there has its view open, and had one closed before: the scan removes the device with its view.
            this.host.NewProjectWithDevice();
            this.host.Select(true);
            this.host.Execute("Device.OfflineParameter");
            this.host.CloseWindows();
            // Closing the first view also takes the device name out of the title.
            Assert.DoesNotContain("RS6045", this.host.Title);
            this.host.Execute("Device.OfflineParameter");
            // Opening the view again gives exactly one window, with the RS6045 editor current.
            Assert.Equal(1, this.host.OpenWindows);
            Assert.StartsWith("RS6045", this.host.CurrentEditor);
            string[] wizard = this.host.TopologyScan();
            Assert.DoesNotContain("scan error", wizard);
            Assert.Contains("The topology scan has finished.", wizard);
            // Assert.Single with an expected value requires exactly one matching node. The scanned
            // device therefore replaced the old one instead of being added beside it.
            Assert.Single(this.host.TreeTexts("FdtTree", "RS6045"), "RS6045");
            // The view of the replaced device was closed together with it.
            Assert.Equal(0, this.host.OpenWindows);
            Assert.DoesNotContain("RS6045", this.host.Title);
        }

        [Fact]
        public void AViewBroughtToTheFrontByItsTabFillsTheWindowAreaAndMakesItsDtmTheCurrentOne()
        {
            this.host.NewProjectWithDevice();
            this.host.Select(true);
            this.host.Execute("Device.OfflineParameter");
            // Selecting the communication DTM makes Device.Configuration open a second view, this
            // time for that DTM.
            this.host.SelectCommunication();
            this.host.Execute("Device.Configuration");
            Assert.Equal(2, this.host.OpenWindows);
            // SelectTab returns the current editor's title. Each tab therefore makes its own DTM
            // the current one.
            Assert.StartsWith("RS6045", this.host.SelectTab("RS6045"));
            Assert.StartsWith("Las Std Comm", this.host.SelectTab("Las Std Comm"));
            Assert.True(this.host.ActiveWindowFills);
        }

        [Fact]
        public void AProjectFileOpensWithItsDevicesAndHeadsTheRecentFilesThatKeepTheConfiguredCount()
        {
            this.host.NewProjectWithDevice();
            string first = this.host.SaveProjectFile("First");
            string second = this.host.SaveProjectFile("Second");
            string third = this.host.SaveProjectFile("Third");

            Assert.True(this.host.OpenProject(first));
            Assert.True(this.host.OpenProject(second));
            Assert.True(this.host.OpenProject(third));
            // Opening "second" again moves it back to the head. The list before this was third,
            // second, first; it becomes second, third, first, and is cut to the configured count
            // of two, so "first" drops out.
            Assert.True(this.host.OpenProject(second));

            Assert.Contains("RS6045", this.host.TreeTexts("FdtTree", "RS6045"));
            Assert.Equal(new[] { second, third }, this.host.RecentFiles);
        }

        [Fact]
        public void ANodeSelectedThroughTheMediatorBecomesTheFrameworksSelection()
        {
            this.host.NewProjectWithDevice();
            Assert.True(this.host.SelectDeviceThenProjectThroughTheMediator());
        }

        [Fact]
        public void ARecentFileListWithoutALimitTakesFiles()
        {
            string file = System.IO.Path.GetTempFileName();
            // A maximum length of 0 is taken as no limit, so the entry is still kept.
            var unlimited = new Syritia.Internal.Fdt.Mediator.RecentFileList(null, 0);
            unlimited.AddFileEntry(file);
            // Setting MaxListLength to 0 after construction has the same result as passing 0 to
            // the constructor.
            var cleared = new Syritia.Internal.Fdt.Mediator.RecentFileList { MaxListLength = 0 };
            cleared.AddFileEntry(file);
            // The file is deleted before RecentFiles is read, and the entry still comes back.
            System.IO.File.Delete(file);
            Assert.Equal(new[] { file }, unlimited.RecentFiles);
            Assert.Equal(new[] { file }, cleared.RecentFiles);
        }

        [Fact]
        public void CommandStatesFollowTheSelectionTheDeactivatedEntriesAndTheDemoLicence()
        {
            this.host.NewProjectWithDevice();
            this.host.Select(false);
            // With nothing selected, neither the copy command nor the device commands are enabled.
            Assert.Equal(CommandStates.None, this.host.State("Edit.Copy") & CommandStates.Enabled);
            Assert.Equal(CommandStates.None, this.host.State("Device.Connect") & CommandStates.Enabled);

            this.host.Select(true);
            Assert.Equal(CommandStates.Enabled, this.host.State("Edit.Copy"));
            // Edit.Cut is a deactivated menu entry of the RS6045 in the configuration.
            Assert.Equal(CommandStates.None, this.host.State("Edit.Cut") & CommandStates.Enabled);

            // No licence is configured: the mediator runs as the demo, which does not save.
            Assert.True(this.host.IsDemoVersion);
            // Saving is disabled in the demo. Closing the file is still enabled.
            Assert.Equal(CommandStates.Disabled, this.host.CanSave);
            Assert.Equal(CommandStates.Enabled, this.host.State("File.Close"));
        }

        [Fact]
        public void TheUserLevelFollowsTheRightsOfTheUserWhoLogsIn()
        {
            // Closing first lets the test see whether logging in creates the start project by
            // itself.
            Assert.True(this.host.CloseProject());
            Assert.True(this.host.LogIn("operator", false));
            // The operator gets only Anonymous level, and the false argument goes with that login.
            Assert.Equal(UserLevel.Anonymous, this.host.UserLevel);
            // Without the right to edit the project, the start project is not made.
            Assert.False(this.host.IsProjectOpen);

            Assert.True(this.host.LogIn("admin", true));
            // The admin gets PlanningEngineer rights, and with them the start project is created.
            Assert.Equal(UserLevel.PlanningEngineer, this.host.UserLevel);
            Assert.True(this.host.IsProjectOpen);
        }

        [Fact]
        public void PrintingFillsTheTemplatesWithTheProjectsDevicesAndWithTheCatalog()
        {
            this.host.NewProjectWithDevice();
            Assert.True(this.host.SetParameterOffline("MeasuringRange", "2500"));
            // Passing false prints the project's devices. Each device parameter comes out as one
            // line of name, ID, description and value.
            string documentation = this.host.Print(false);
            Assert.Contains("Name: RS6045", documentation);
            Assert.Contains("Parent: ", documentation);
            // The description is empty, and the value is the 2500 set offline just above.
            Assert.Contains("Name: MeasuringRange, ID: MeasuringRange, Description: , Value: 2500", documentation);

            // Passing true prints the catalog instead, listing the vendor and a row for each
            // device.
            string catalog = this.host.Print(true);
            Assert.Contains("Las", catalog);
            Assert.Contains("RS6045 |", catalog);
        }
    }
}
