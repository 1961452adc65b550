/*
 * Tests the FDT container against installed DTMs through one shared class fixture that builds the
 * container and waits for its catalog update before any test runs. Fixture helpers create a
 * project holding a communication DTM, optionally with a device DTM under its first channel, and
 * close it again. Each test that opens a project closes it on success, so the next test starts
 * with none. The tests cover catalog contents, saving and loading through FdtStore, connect,
 * download, upload and disconnect, topology scan, and parts of the internal XML parsing.
 * Asynchronous work is awaited through container events with 30-second timeouts.
 */
namespace Syritia.Tests.Fdt
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Xml;
    using Syritia.Fdt.Container;
    using Syritia.Fdt.Store;
    using Xunit;

    /// <summary>
    /// The main form as the container's invoker: calls run on the caller, posted calls on a worker.
    /// </summary>
    internal sealed class TestInvoker : ISynchronizeInvoke
    {
        /// <summary>
        /// Always false, so the container calls straight through instead of marshalling.
        /// </summary>
        public bool InvokeRequired
        {
            get { return false; }
        }

        public IAsyncResult BeginInvoke(Delegate method, object[] args)
        {
            // Runs the delegate on the thread pool and returns the Task as the IAsyncResult.
            return Task.Run(() => method.DynamicInvoke(args));
        }

        /// <summary>
        /// Waits for the posted call but discards its result and returns null.
        /// </summary>
        public object EndInvoke(IAsyncResult result)
        {
            ((Task)result).Wait();
            return null;
        }

        public object Invoke(Delegate method, object[] args)
        {
            // Runs synchronously on the calling thread; this is the method passed to the
            // container.
            return method.DynamicInvoke(args);
        }
    }

    /// <summary>
    /// A container made as the mediator makes it, with its catalog updated from the installed
    /// (stand-in) DTMs.
    /// </summary>
    public sealed class FdtContainerFixture : IDisposable
    {
        public FdtContainerFixture()
        {
            // A process has one topology-scan manager, bound to the first container; the main window's
            // tests made theirs in this process before.
            typeof(SyritiaFdtContainer).Assembly.GetType("Syritia.Internal.Fdt.Container.Manager.TopologyScanManager", true)
                .GetField("topologyScanManager", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
            var invoker = new TestInvoker();
            // invoker.Invoke makes the container's calls run on the calling thread; the schemas
            // are read from FDTSchemas next to the test binaries.
            Container = new SyritiaFdtContainer("FdtDefaultUser", UserLevel.PlanningEngineer, false, false, 100,
                Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "FDTSchemas"), true, invoker.Invoke,
                ThreadUsage.SingleThreaded, ThreadUsage.SingleThreaded, ApartmentState.STA, new List<string>());
            // The handler is attached before StartUpdateCatalog so a fast update is not missed,
            // and it is detached once the wait succeeds.
            var updated = new ManualResetEvent(false);
            EventHandler<CatalogUpdatedEventArgs> handler = (sender, e) => updated.Set();
            Container.CatalogUpdated += handler;
            Container.StartUpdateCatalog();
            Assert.True(updated.WaitOne(30000));
            Container.CatalogUpdated -= handler;
        }

        public ISyritiaFdtContainer Container { get; private set; }

        /// <summary>
        /// Single throws if the ProgId is missing or listed more than once.
        /// </summary>
        public IDtmProxy CatalogEntry(string progId)
        {
            return Container.DtmCatalog.DtmTypes.Single(d => d.ProgId == progId);
        }

        /// <summary>
        /// A new project with the communication DTM and, when asked, the device DTM below its
        /// channel.
        /// </summary>
        public IDtmProxy CreateProject(string name, bool withDevice)
        {
            Assert.True(Container.CreateProject(name));
            // The project receives a clone rather than the catalog entry itself; the device goes
            // under the communication DTM's first channel.
            var comm = (IDtmProxy)CatalogEntry("Las.FDT.StdCommDTM").Clone();
            Assert.True(Container.AddChild(Container.Project, comm));
            if (withDevice)
            {
                Assert.True(Container.AddChild((IFdtChannelProxy)comm.Children[0], (IDtmProxy)CatalogEntry("Las.FDT.RS6045DTM").Clone()));
            }
            return comm;
        }

        public void CloseProject()
        {
            // Both steps must succeed; PrepareToCloseProject is called before CloseProject.
            Assert.True(Container.PrepareToCloseProject());
            Assert.True(Container.CloseProject());
        }

        public void Dispose()
        {
            // Runs once, after every test in the class has used the shared container.
            Container.Dispose();
        }
    }

    public class FdtContainerTests : IClassFixture<FdtContainerFixture>
    {
        private readonly FdtContainerFixture fixture;
        private readonly ISyritiaFdtContainer container;

        public FdtContainerTests(FdtContainerFixture fixture)
        {
            this.fixture = fixture;
            this.container = fixture.Container;
        }

        /// <summary>
        /// Replaces a parameter's value in place. The 15 is the length of the literal text around
        /// the name: 6 for name=" and 9 for " value=", so start lands on the value's first
        /// character. With MeasuringRange found at index i, start is i + 14 + 15 = i + 29, and the
        /// text from there up to the next quote is replaced. The parameter must be present.
        /// </summary>
        private static string WithParameter(string parameters, string name, string value)
        {
            int start = parameters.IndexOf("name=\"" + name + "\" value=\"", StringComparison.Ordinal) + name.Length + 15;
            return parameters.Substring(0, start) + value + parameters.Substring(parameters.IndexOf('"', start));
        }

        private static bool HasParameter(IDtmProxy dtm, string name, string value)
        {
            // An exact text match on the name and value pair in the parameter XML.
            return dtm.GetParametersAsString().Contains("name=\"" + name + "\" value=\"" + value + "\"");
        }

        /// <summary>
        /// The handler is attached before start runs, and the first ProgressEnded of any kind
        /// releases the wait.
        /// </summary>
        private static void RunToEnd(ISyritiaFdtContainer container, Action start)
        {
            var ended = new ManualResetEvent(false);
            EventHandler<Syritia.Fdt.Container.ProgressChangedEventArgs> handler = (sender, e) => ended.Set();
            container.ProgressEnded += handler;
            start();
            Assert.True(ended.WaitOne(30000));
            container.ProgressEnded -= handler;
        }

        [Fact]
        public void CatalogUpdateListsTheInstalledDtmsWithTheirTypes()
        {
            Assert.Equal(DtmType.CommunicationDtm, fixture.CatalogEntry("Las.FDT.StdCommDTM").DtmType);
            IDtmProxy device = fixture.CatalogEntry("Las.FDT.RS6045DTM");
            Assert.Equal(DtmType.DeviceDtm, device.DtmType);
            Assert.True(device.IsCatalogObject);
            Assert.Equal("RS6045", device.Name);
        }

        [Fact]
        public void ProjectIsSavedThroughTheStoreAndLoadedWithItsTopologyAndDtmData()
        {
            IDtmProxy comm = fixture.CreateProject("Plant", true);
            // Path: communication DTM, then its first channel, then the device under it.
            var device = (IDtmProxy)comm.Children[0].Children[0];
            Assert.Equal(DtmState.Offline, device.DtmState);
            Assert.Equal("1", device.BusAddress);

            var verified = new ManualResetEvent(false);
            ProjectVerifiedEventArgs verification = null;
            container.ProjectVerified += (sender, e) => { verification = e; verified.Set(); };
            container.StartVerifyProject();
            Assert.True(verified.WaitOne(30000));
            // An empty list means every DTM in the project is installed.
            Assert.Empty(verification.MissingDtmProxies);

            // A known value, 2500, is set so the loaded project can be checked for it.
            Assert.True(container.SetParameters(device, WithParameter(device.GetParametersAsString(), "MeasuringRange", "2500")));
            string path = Path.Combine(Path.GetTempPath(), "fdt" + Guid.NewGuid().ToString("N") + ".fdt");
            var store = new FdtStore();
            // The container produces the project object, and the store writes it to the file.
            store.SaveProject(container.SaveProject(), path);
            fixture.CloseProject();
            Assert.Null(container.Project);

            var loaded = (IProject)store.LoadProject(path);
            // The file can go once the project object is loaded into memory.
            File.Delete(path);
            Assert.True(container.LoadProject(loaded));

            var loadedComm = (IDtmProxy)container.Project.Children.Single();
            var loadedDevice = (IDtmProxy)loadedComm.Children.Single().Children.Single();
            Assert.Equal("Las.FDT.RS6045DTM", loadedDevice.ProgId);
            // Same instance, so loading rebuilt the parent link and did not only copy data.
            Assert.Same(loadedComm, loadedDevice.ParentDtm);
            Assert.Equal(DtmState.Offline, loadedDevice.DtmState);
            Assert.True(HasParameter(loadedDevice, "MeasuringRange", "2500"));
            fixture.CloseProject();
        }

        [Fact]
        public void AFailedSaveKeepsTheProjectSavedBefore()
        {
            string path = Path.Combine(Path.GetTempPath(), "fdt" + Guid.NewGuid().ToString("N") + ".fdt");
            var store = new FdtStore();
            // The first save succeeds. Saving an object that is not serializable does not throw
            // here, and the file still holds "saved" afterwards.
            store.SaveProject("saved", path);
            store.SaveProject(new NotSerializable(), path);
            Assert.Equal("saved", store.LoadProject(path));
            File.Delete(path);
        }

        [Fact]
        public void AFileHoldingATypeThatNoProjectIsBuiltOfIsNotLoaded()
        {
            string path = Path.Combine(Path.GetTempPath(), "fdt" + Guid.NewGuid().ToString("N") + ".fdt");
            var store = new FdtStore();
            // A Version can be serialized but is not a project, so loading it yields null.
            store.SaveProject(new Version(1, 2), path);
            Assert.Null(store.LoadProject(path));
            File.Delete(path);
        }

        private sealed class NotSerializable
        {
        }

        [Fact]
        public void OnlineConnectDownloadCompareUploadAndDisconnect()
        {
            IDtmProxy comm = fixture.CreateProject("Online", true);
            var device = (IDtmProxy)comm.Children[0].Children[0];
            // A tick count makes a value that is unlikely to match the device's, so the compare
            // reports a difference before download.
            string value = DateTime.Now.Ticks.ToString();
            Assert.True(container.SetParameters(device, WithParameter(device.GetParametersAsString(), "MeasuringRange", value)));

            Assert.True(device.Connect());
            // Connect returns before both DTMs reach Online, so the state is polled for up to 30
            // seconds.
            Assert.True(SpinWait.SpinUntil(() => device.DtmState == DtmState.Online && comm.DtmState == DtmState.Online, 30000));
            Assert.False(device.GetOnlineCompare().IsEqual);

            // Download writes the offline value to the device, after which the compare is equal.
            RunToEnd(container, () => container.StartDownloadParameters(device));
            Assert.True(device.GetOnlineCompare().IsEqual);

            // The offline value changes to "1"; upload then restores the device's value, the ticks
            // written earlier.
            Assert.True(container.SetParameters(device, WithParameter(device.GetParametersAsString(), "MeasuringRange", "1")));
            Assert.False(device.GetOnlineCompare().IsEqual);
            RunToEnd(container, () => container.StartUploadParameters(device));
            Assert.True(HasParameter(device, "MeasuringRange", value));
            Assert.True(device.GetOnlineCompare().IsEqual);

            // Disconnecting the whole project takes both the device and the communication DTM
            // offline.
            RunToEnd(container, () => container.StartDisConnectProject(container.Project));
            Assert.Equal(DtmState.Offline, device.DtmState);
            Assert.Equal(DtmState.Offline, comm.DtmState);
            fixture.CloseProject();
        }

        [Fact]
        public void ABusCategoryWithoutPhysicalLayersDoesNotGetThoseOfTheCategoryBeforeIt()
        {
            // The cast to ProjectNode reaches BusCategories and ResourceManager, which the proxy
            // interface does not expose.
            var dtm = (Syritia.Internal.Fdt.Container.ProjectNode)fixture.CatalogEntry("Las.FDT.StdCommDTM").Clone();
            int before = dtm.BusCategories.Count;
            var document = new XmlDocument();
            // Two bus categories: the first has an RS485 physical layer, the second has none.
            document.LoadXml("<fdt:DtmDeviceType xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\"><fdt:BusCategories>"
                + "<fdt:BusCategory nodeId=\"a\" busCategory=\"036D1497-387B-11D4-86E1-00E0987270B9\" busCategoryName=\"Profibus DP/V0\">"
                + "<fdt:PhysicalLayer nodeId=\"p\" physicalLayer=\"9C2D5F40-1B3A-4E6C-8F71-2A5B6C7D8E9F\" physicalLayerName=\"RS485\"/></fdt:BusCategory>"
                + "<fdt:BusCategory nodeId=\"b\" busCategory=\"036D1498-387B-11D4-86E1-00E0987270B9\" busCategoryName=\"Hart\"/>"
                + "</fdt:BusCategories></fdt:DtmDeviceType>");
            var namespaces = new XmlNamespaceManager(document.NameTable);
            namespaces.AddNamespace("fdt", "x-schema:FDTDataTypesSchema.xml");
#pragma warning disable 618
            // Warning 618, use of an obsolete member, is suppressed for this call only.
            Syritia.Internal.Fdt.Container.XmlQuickAccess.SetBusCategoryEntries(dtm.ResourceManager, document.DocumentElement, "./fdt:BusCategories/fdt:BusCategory", namespaces, dtm, new Syritia.Internal.Fdt.Container.ImplementedCategories(Syritia.Internal.Fdt.Container.DtmCategories.Communication));
#pragma warning restore 618

            // Skips the categories the clone already had, leaving only the two just added.
            var added = dtm.BusCategories.Skip(before).Cast<Syritia.Internal.Fdt.Container.XmlWrapper.BusCategory>().ToArray();
            Assert.Equal(2, added.Length);
            Assert.Equal("RS485", added[0].PhysicalLayers.Single().PhysicalLayerName);
            // The second category's PhysicalLayers is null rather than carrying RS485 from the
            // first.
            Assert.Null(added[1].PhysicalLayers);
        }

        [Fact]
        public void ReloadingTheCatalogWithoutADtmNoLongerContainsIt()
        {
            var all = container.DtmCatalog.DtmTypes.ToList();
            IDtmProxy device = fixture.CatalogEntry("Las.FDT.RS6045DTM");
            try
            {
                // Reloads without the device; finally restores the full list so other tests still
                // find it in the shared catalog.
                Assert.True(container.LoadCatalog(all.Where(d => d != device).ToList()));
                Assert.False(container.DtmCatalog.Contains(device));
            }
            finally
            {
                Assert.True(container.LoadCatalog(all));
            }
        }

        [Fact]
        public void ChildNodesOfAnEmptySystemTagAreTheTopLevelNodes()
        {
            IDtmProxy comm = fixture.CreateProject("TopLevel", false);
            // An empty system tag asks for the top-level nodes, which include the communication
            // DTM just added.
            string childNodes = ((SyritiaFdtContainer)container).GetChildNodes(string.Empty, string.Empty);
            fixture.CloseProject();

            Assert.Contains("systemTag=\"" + comm.SystemTag + "\"", childNodes);
        }

        [Fact]
        public void TopologyScanAddsTheDeviceFoundOnTheBus()
        {
            IDtmProxy comm = fixture.CreateProject("Scan", false);
            var finished = new ManualResetEvent(false);
            AfterTopologyScanState state = AfterTopologyScanState.Error;
            // Before continues the scan, each partial result is accepted as final, and after
            // records the end state; state starts at Error so only a reported Finished passes.
            EventHandler<BeforeTopologyScanEventArgs> before = (sender, e) => container.ContinueTopologyScan();
            EventHandler<PartialTopologyScanResultEventArgs> partial = (sender, e) => container.ProcessFinalTopologyScanResult(e.ScanResult);
            EventHandler<AfterTopologyScanEventArgs> after = (sender, e) => { state = e.AfterTopologyScanState; finished.Set(); };
            container.BeforeTopologyScan += before;
            container.PartialTopologyScanResult += partial;
            container.AfterTopologyScan += after;
            try
            {
                container.StartTopologyScan(comm);
                Assert.True(finished.WaitOne(30000));
            }
            finally
            {
                // Detached in finally so a failed scan leaves no handlers on the shared container.
                container.BeforeTopologyScan -= before;
                container.PartialTopologyScanResult -= partial;
                container.AfterTopologyScan -= after;
            }

            Assert.Equal(AfterTopologyScanState.Finished, state);
            // The scan puts the found device under the first channel with bus address "1".
            var found = (IDtmProxy)comm.Children[0].Children.Single();
            Assert.Equal("Las.FDT.RS6045DTM", found.ProgId);
            Assert.Equal("1", found.BusAddress);
            fixture.CloseProject();
        }

        [Fact]
        public void ADriverWithAHexadecimalManufacturerIdIsFoundByItsVendorId()
        {
            IDtmProxy device = fixture.CatalogEntry("Las.FDT.RS6045DTM");
            string info = device.XmlDtmInfo;
            // Inserts manufacturerId 0x002A into the device XML; FindDevices with "42" still finds
            // it because 0x2A is 42 in decimal.
            device.XmlDtmInfo = info.Replace("<fdt:DtmDeviceType ", "<fdt:DtmDeviceType manufacturerId=\"0x002A\" ");
            try
            {
                Assert.Same(device, Assert.Single(container.DtmCatalog.FindDevices("42", device.DeviceTypeId)));
            }
            finally
            {
                // The original XML is restored so other tests see the catalog entry unchanged.
                device.XmlDtmInfo = info;
            }

            XmlReader reader = XmlReader.Create(new StringReader("<fdt:DtmDeviceType xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\" manufacturerId=\"0x002A\">" +
                "<fdt:VersionInformation name=\"RS6045\" vendor=\"Las\" version=\"1.0\" date=\"2022-09-09\"/></fdt:DtmDeviceType>"));
            reader.MoveToContent();
            // Parsing the hexadecimal attribute directly yields 42.
            Assert.Equal(42u, new Syritia.Internal.Fdt.Container.XmlWrapper.DtmDeviceType(null, reader).ManufacturerId);
        }
    }
}
