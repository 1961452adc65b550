/*
 * Runs the object store the way a host runs it. Each test gets its own temporary folder with a
 * generated App.exe.config that registers the component framework and an ObjectStoreComponent
 * offering IObjectStore and IRecorder. The constructor starts the framework and fetches the store,
 * and Dispose closes any open solution, stops the framework and deletes the folder. Because xUnit
 * makes a new instance for each test, nothing is shared between tests. The helpers NewSolution and
 * NewCell build a solution and a small wired model inside transactions. The tests then check
 * paths, undo and redo, persistence in three archive formats, catalogs, XPath queries, the
 * recorder, ids, and archives used directly.
 */
namespace Syritia.Tests.ObjectStore
{
    using System;
    using System.ComponentModel;
    using System.IO;
    using System.Linq;
    using System.Xml.XPath;
    using Syritia.Archive;
    using Syritia.Atom;
    using Syritia.Components;
    using Syritia.Internal.Archive;
    using Syritia.Internal.ObjectStore;
    using Syritia.Internal.ObjectStore.Common;
    using Syritia.Internal.ObjectStore.Model;
    using Syritia.ObjectStore;
    using Syritia.ObjectStore.DomainObjects;
    using Syritia.ObjectStore.Model;
    using Xunit;

    /// <summary>
    /// The object store as a host uses it: the component framework starts the ObjectStoreComponent,
    /// and everything goes through IObjectStore and the services beside it.
    /// </summary>
    [Collection("ObjectStore")]
    public class ObjectStoreTests : IDisposable
    {
        /// <summary>
        /// These assembly-qualified type names serve two purposes. They become the store's
        /// ArchiveType, and Type.GetType plus Activator use them to create archives directly.
        /// </summary>
        private const string Db = "Syritia.Internal.Archive.SqlCeArchive, Syritia.ObjectStoreImpl";
        private const string Zip = "Syritia.Internal.Archive.ZipArchive, Syritia.ObjectStoreImpl";
        private const string Dir = "Syritia.Internal.Archive.FlatArchive, Syritia.ObjectStoreImpl";

        /// <summary>
        /// Formatting the Guid with "N" gives a folder name of 32 hex digits without dashes, so
        /// each test instance writes to its own folder.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "os" + Guid.NewGuid().ToString("N"));
        private readonly SyritiaComponentFramework framework;
        private readonly IObjectStore store;

        public ObjectStoreTests()
        {
            Directory.CreateDirectory(this.folder);
            string config = Path.Combine(this.folder, "App.exe.config");
            // The configSections entry names the handler for the components section. That section
            // then lists the framework and the object store component with the two services the
            // tests ask for.
            File.WriteAllText(config, "<?xml version=\"1.0\" encoding=\"utf-8\"?><configuration><configSections>"
                + "<section name=\"Syritia.SyritiaComponentFramework.Components\" type=\"Syritia.Internal.ConfigurationSectionHandler, Syritia.ComponentsImpl\" />"
                + "</configSections><Syritia.SyritiaComponentFramework.Components type=\"Syritia.Components.ComponentReferenceConfiguration, Syritia.Components\">"
                + "<Component Type=\"Syritia.ComponentFramework.SyritiaComponentFramework, Syritia.ComponentsImpl\" />"
                + "<Component Type=\"Syritia.ObjectStore.ObjectStoreComponent, Syritia.ObjectStoreImpl\">"
                + "<Service>Syritia.ObjectStore.IObjectStore, Syritia.ObjectStore</Service>"
                + "<Service>Syritia.ObjectStore.IRecorder, Syritia.ObjectStore</Service>"
                + "</Component></Syritia.SyritiaComponentFramework.Components></configuration>");
            // The user configuration goes into the same temporary folder, so Dispose removes it
            // together with everything else.
            this.framework = new SyritiaComponentFramework(config, Path.Combine(this.folder, "User.config"));
            this.framework.Init();
            // Only resolvable after Init. Every test reaches the store through this reference.
            this.store = (IObjectStore)this.framework.GetService(typeof(IObjectStore));
        }

        public void Dispose()
        {
            // Some tests close the solution themselves or never open one, so Close is called only
            // while a solution is open.
            if (this.store.Solution.IsOpen)
                this.store.Solution.Close();
            this.framework.Terminate();
            // Deleting recursively removes the solutions, archives and configuration files the
            // test wrote.
            Directory.Delete(this.folder, true);
        }

        /// <summary>
        /// Read anew on each use, so it follows whatever domain the store reports after a solution
        /// is created or opened.
        /// </summary>
        private ITransactionDomain Transactions
        {
            get { return this.store.CurrentTransactionDomain; }
        }

        private IDomainObjectManager Objects
        {
            get { return this.store.DomainObjectManager; }
        }

        private string NewSolution(string name, string archiveType = Db)
        {
            // Set before New, so the new solution is stored in the chosen archive format.
            this.store.Configuration.ArchiveType = archiveType;
            string file = Path.Combine(this.folder, name + FileTypes.Project);
            // New runs inside a transaction that is committed before the file name is returned.
            this.Transactions.StartTransaction("New");
            this.store.Solution.New(file);
            this.Transactions.CommitTransaction();
            return file;
        }

        /// <summary>A cell with an I/O element whose signal is wired to a processing element's.</summary>
        private IIOSignal NewCell()
        {
            this.Transactions.StartTransaction("Cell");
            // AddNew places the cell straight into the project. The objects below are created
            // first and take their place when they are added to a list.
            var cell = (IAutomationModule)this.Objects.AddNew(typeof(IAutomationModule), "Cell");
            var inputs = (IIOElement)this.Objects.CreateDomainObject(typeof(IIOElement), "Inputs");
            // Adding to a list prefixes the list's name, which gives names such as
            // "Domains#Inputs" and "Signals#Sensor", as the paths in the tests show.
            cell.Domains.Add(inputs);
            var sensor = (IIOSignal)this.Objects.CreateDomainObject(typeof(IIOSignal), "Sensor");
            inputs.Signals.Add(sensor);
            var logic = (IProcessingElement)this.Objects.CreateDomainObject(typeof(IProcessingElement), "Logic");
            cell.Domains.Add(logic);
            var input = (IIOSignal)this.Objects.CreateDomainObject(typeof(IIOSignal), "In");
            logic.Signals.Add(input);
            var wire = (ISignalConnection)this.Objects.CreateDomainObject(typeof(ISignalConnection), "Wire");
            cell.SignalConnections.Add(wire);
            // Setting From and To also fills the back-references, FromConnections on the sensor
            // and ToConnection on the input.
            wire.From = sensor;
            wire.To = input;
            // Leading and trailing spaces are set on purpose. The save tests read them back
            // unchanged, which shows the value is stored exactly as given.
            sensor.FullName = " Cell.Inputs.Sensor ";
            sensor.IecType = IecType.INT;
            sensor.DataType = typeof(short);
            // A single commit covers the whole cell, so one Undo removes all of it.
            this.Transactions.CommitTransaction();
            return sensor;
        }

        [Fact]
        public void ANewSolutionHoldsItsProjectCatalogAndConnectedObjects()
        {
            this.NewSolution("Plant");
            ICatalog catalog = this.store.Solution.CreateCatalog("Devices", CatalogMode.Standard);
            IIOSignal sensor = this.NewCell();

            Assert.Equal(SolutionType.Project, this.store.Solution.SolutionType);
            Assert.Same(catalog, this.store.Solution.Catalogs["Devices"]);
            // The path is the solution name followed by each object's prefixed name, from the
            // project down to the signal.
            Assert.Equal("/Plant/Cell/Domains#Inputs/Signals#Sensor", this.Objects.GetPath(sensor));
            ISignalConnection wire = sensor.FromConnections.Single();
            Assert.Equal("Signals#In", wire.To.Name);
            Assert.Same(wire, wire.To.ToConnection);
        }

        [Fact]
        public void RenameCopyMoveAndRemoveAreUndoneAndRedone()
        {
            this.NewSolution("Plant");
            IIOSignal sensor = this.NewCell();
            var inputs = (IIOElement)sensor.Domain;
            var list = (IDomainObjectList)inputs.Signals;

            // Rename runs without an explicit transaction, yet Undo reverts it, so the list
            // records it as its own undo step.
            list.Rename(sensor, "Switch");
            Assert.Equal("Signals#Switch", sensor.Name);
            this.Transactions.Undo();
            Assert.Equal("Signals#Sensor", sensor.Name);
            this.Transactions.Redo();
            Assert.Equal("Signals#Switch", sensor.Name);
            // The name cannot be set directly. Only the list's Rename changes it.
            Assert.Throws<InvalidOperationException>(() => sensor.Name = "Other");

            ISignalPort input = sensor.FromConnections[0].To;
            this.Transactions.StartTransaction("Copy and move");
            var copy = (IIOSignal)this.Objects.Copy(sensor);
            inputs.Signals.Add(copy);
            // Moving "In" to index 0 of the inputs list, in the same transaction as the copy,
            // leaves three signals: In, Sensor and the copy.
            this.Objects.Move(input, list, 0);
            this.Transactions.CommitTransaction();
            Assert.Equal(3, inputs.Signals.Count);
            Assert.Same(inputs, input.Domain);

            this.Transactions.StartTransaction("Remove");
            copy.Remove();
            this.Transactions.CommitTransaction();
            Assert.Equal(2, inputs.Signals.Count);
            // The first Undo brings back the removed copy, giving 3 signals. The second reverts
            // the whole "Copy and move" step, leaving only Sensor, and returns In to Logic.
            this.Transactions.Undo();
            Assert.Equal(3, inputs.Signals.Count);
            this.Transactions.Undo();
            Assert.Equal(1, inputs.Signals.Count);
            Assert.NotSame(inputs, input.Domain);
        }

        [Fact]
        public void ARolledBackTransactionLeavesNothingBehind()
        {
            this.NewSolution("Plant");
            this.Transactions.StartTransaction("Outer");
            var cell = (IAutomationModule)this.Objects.AddNew(typeof(IAutomationModule), "Cell");
            // A nested start joins the running transaction instead of opening one.
            Assert.False(this.Transactions.StartTransactionIf("Inner"));
            // The rollback discards the AddNew, so no cell exists at /Plant/Cell.
            this.Transactions.RollbackTransaction();

            Assert.Null(this.Objects.GetDomainObject("/Plant/Cell"));
            Assert.False(this.Transactions.IsTransactionActive);
            // With no transaction running, a commit throws instead of doing nothing.
            Assert.Throws<InvalidOperationException>(() => this.Transactions.CommitTransaction());
        }

        [Theory]
        [InlineData(Db)]
        [InlineData(Zip)]
        [InlineData(Dir)]
        public void ASavedSolutionOpensWithTheSameObjects(string archiveType)
        {
            // The same build, save and reopen sequence runs once for each archive type.
            string file = this.NewSolution("Plant", archiveType);
            this.store.Solution.CreateCatalog("Devices", CatalogMode.Standard);
            this.NewCell();
            this.store.Solution.Save();
            this.store.Solution.Close();

            // Open loads everything from the file alone, since the solution was closed first.
            this.store.Solution.Open(file);
            var sensor = (IIOSignal)this.Objects.GetDomainObject("/Plant/Cell/Domains#Inputs/Signals#Sensor");
            Assert.Equal(" Cell.Inputs.Sensor ", sensor.FullName);
            Assert.Equal(IecType.INT, sensor.IecType);
            Assert.Equal(typeof(short), sensor.DataType);
            Assert.Equal("Signals#In", sensor.FromConnections.Single().To.Name);
            Assert.True(this.store.Solution.Catalogs.ContainsKey("Devices"));
        }

        [Fact]
        public void SaveAsCarriesTheObjectsAndTheMetadataToTheNewFile()
        {
            this.NewSolution("Plant");
            this.NewCell();
            // A solution that was never saved leaves no file behind when it is saved elsewhere.
            this.store.Solution.Save();
            // The metadata is edited through the ISolutionInfoService the solution offers and
            // saved on its own.
            ISolutionInfo info = ((ISolutionInfoService)this.store.Solution).GetMetadata();
            info.Title = "Example plant";
            info.Creators.Add("Tester");
            info.Save();

            string copy = Path.Combine(this.folder, "Copy" + FileTypes.Project);
            this.store.Solution.SaveAs(copy);
            this.store.Solution.Close();
            // SaveAs writes a new file and the original stays on disk.
            Assert.True(File.Exists(Path.Combine(this.folder, "Plant" + FileTypes.Project)));

            this.store.Solution.Open(copy);
            // The solution takes its name from the new file, so the object paths start with /Copy.
            Assert.Equal("Copy", this.store.Solution.Name);
            Assert.NotNull(this.Objects.GetDomainObject("/Copy/Cell/Domains#Inputs/Signals#Sensor"));
            ISolutionInfo read = ((ISolutionInfoService)this.store.Solution).GetMetadata();
            Assert.Equal("Example plant", read.Title);
            Assert.Equal(new[] { "Tester" }, read.Creators.ToArray());
        }

        [Fact]
        public void ACatalogModuleGetsATypeThatNewSolutionsLoadAndProjectsInstantiate()
        {
            this.store.Configuration.ArchiveType = Db;
            string library = Path.Combine(this.folder, "Library" + FileTypes.Catalog);
            this.Transactions.StartTransaction("New");
            // NewCatalog makes a catalog the working root, so AddNew puts Motor into it.
            this.store.Solution.NewCatalog(library);
            var motor = (IDomainModule)this.Objects.AddNew(typeof(IDomainModule), "Motor");
            this.Transactions.CommitTransaction();
            this.store.Solution.Save();
            // Once the catalog is saved, the module has a type whose Member is the module itself.
            IDomainModuleType type = this.Objects.GetModuleType("Motor");
            Assert.Same(motor, type.Member);
            // This version is read before closing and is the one the catalog is registered under.
            Version version = ((IDomainRoot)this.store.Solution.WorkingCatalog).Version;
            this.store.Solution.Close();

            RegistryEntry entry = this.store.CatalogRegistry.Register("Library", library, version, false, true);
            // Registering the same name and version twice throws ArgumentException. The 9.0 entry
            // that follows is accepted.
            Assert.Throws<ArgumentException>(() => this.store.CatalogRegistry.Register("Library", library, version, false, true));
            Assert.NotNull(this.store.CatalogRegistry.Register("Library", library, new Version(9, 0), false, false));
            // The entry found for that name and version is the first one registered.
            Assert.Same(entry, this.store.CatalogRegistry.GetEntry("Library", version));

            this.NewSolution("Line");
            // The new project comes with the registered catalog already loaded.
            Assert.True(this.store.Solution.Catalogs.ContainsKey("Library"));
            type = this.Objects.GetModuleType("Motor");
            this.Transactions.StartTransaction("Exemplar");
            // CreateExemplar builds a copy of the module for the project. The type then recognises
            // it, and GetSubject leads back to the catalog module.
            var exemplar = (IDomainModule)((IModuleType)type).CreateExemplar((IRoot)this.store.Solution.WorkingProject);
            ((IDomainRoot)this.store.Solution.WorkingProject).Contents.Add(exemplar);
            this.Transactions.CommitTransaction();
            Assert.True(type.IsExemplarOfType(exemplar));
            Assert.Same(type.Member, this.Objects.GetSubject(exemplar));
            this.store.Validate(true);
        }

        [Fact]
        public void TheXPathNavigatorFindsObjectsByTheirPlaceInTheModel()
        {
            this.NewSolution("Plant");
            this.NewCell();
            XPathNavigator navigator = ((IXPathNavigable)this.store).CreateNavigator();

            // Two signals exist, Sensor under Inputs and In under Logic. Their parents are two
            // distinct Signals nodes, so the parent query also counts 2.
            Assert.Equal(2, navigator.Select("//Signals/*").Count);
            Assert.Equal(2, navigator.Select("//Signals/*/..").Count);
            // The predicate on the Name attribute, which keeps the list prefix, picks Logic's
            // domain. Its single signal is In.
            XPathNavigator input = navigator.SelectSingleNode("/Solution/Projects/DomainProject/AutomationModule/Domains/DomainElement[@Name='Domains#Logic']/Signals/*");
            Assert.Equal("Signals#In", input.GetAttribute("Name", string.Empty));
            // The connection's From child carries the name of its source port.
            Assert.Equal(1, navigator.Select("//SignalConnection/From[@Name='Signals#Sensor']").Count);
        }

        [Fact]
        public void TheRecorderRecordsCommandsAndTakesBackUndoneOnes()
        {
            this.NewSolution("Plant");
            IIOSignal sensor = this.NewCell();
            var recorder = (IRecorder)this.framework.GetService(typeof(IRecorder));

            recorder.Start();
            sensor.FullName = "A";
            sensor.FullName = "B";
            // Two FullName changes are recorded, then the last is undone. The recorder drops the
            // undone command, so exactly one remains.
            this.Transactions.Undo();
            recorder.Stop();

            Assert.Equal(RecorderStates.Off, recorder.State);
            // The recorder is enumerable, and Single fails unless exactly one command is held.
            ICommand recorded = recorder.Single();
            Assert.Contains("FullName", recorded.CommandName);
            string file = Path.Combine(this.folder, "Macro.xml");
            recorder.Save(file);
            recorder.Load(file);
            // A save and load round trip keeps the command's type.
            Assert.Equal(recorded.GetType(), recorder.Single().GetType());

            // While recording, only commands may open transactions.
            recorder.Start();
            Assert.Throws<InvalidOperationException>(() => this.Transactions.StartTransaction("Plain"));
            recorder.Stop();
        }

        [Fact]
        public void AnIdWithoutARootEqualsTheSameIdWithOneEitherWayAndInASet()
        {
            Int32Id own = Int32Id.Parse("7");
            Int32Id rooted = Int32Id.Parse("7#Plant");

            // The id without a root and the one with "#Plant" are equal either way round.
            Assert.True(own.Equals(rooted));
            Assert.True(rooted.Equals(own));
            // For the set to find it, both ids must also give the same hash code. Equals alone is
            // not enough.
            Assert.Contains(own, new System.Collections.Generic.HashSet<Int32Id> { rooted });
        }

        [Fact]
        public void ObjectPathsAreRelativeOrAbsoluteAndCombine()
        {
            ObjectPath root = ObjectPath.Parse("/Plant");
            ObjectPath target = ObjectPath.Parse("/Plant/Cell/Domains#Inputs");

            Assert.True(root.IsAbsolute);
            // Relative to /Plant, the target keeps its remaining segments. Combining them with the
            // root gives the target back.
            Assert.Equal("Cell/Domains#Inputs", root.MakeRelative(target).ToString());
            Assert.Equal(target, root.Combine(root.MakeRelative(target)));
            // Between siblings, the relative path climbs one level with ".." and then descends.
            Assert.Equal("../Logic", ObjectPath.Parse("/Plant/Cell/Inputs").MakeRelative(ObjectPath.Parse("/Plant/Cell/Logic")).ToString());
            Assert.Equal(ObjectPath.Parse("/Plant/Cell/Logic"), ObjectPath.Parse("/Plant/Cell/Inputs").Combine(ObjectPath.Parse("../Logic")));
        }

        [Theory]
        [InlineData(Db)]
        [InlineData(Zip)]
        [InlineData(Dir)]
        public void AnArchiveKeepsFilesOfRenamedFoldersAndMovesToANewFile(string archiveType)
        {
            string first = Path.Combine(this.folder, "a.arc");
            string second = Path.Combine(this.folder, "b.arc");
            // The archive is created straight from its type name, without a solution around it.
            var archive = (IArchive)Activator.CreateInstance(Type.GetType(archiveType, true));
            archive.Create(first);
            archive.BeginUpdate();
            IArchiveFolder sub = archive.CreateFolder("Sub");
            using (var writer = new StreamWriter(sub.CreateFolder("Deep").CreateFile("data.txt").OpenWrite()))
                writer.Write("content");
            archive.EndUpdate();

            archive.BeginUpdate();
            // The rename takes place within its own BeginUpdate/EndUpdate pair.
            sub.Name = "Renamed";
            archive.EndUpdate();
            // Reopen carries the archive's contents, including the renamed folder, into the second
            // file.
            archive.Reopen(second);
            archive.Close();

            archive = (IArchive)Activator.CreateInstance(Type.GetType(archiveType, true));
            archive.Open(second, FileAccess.Read);
            // "Sub" may remain only as an empty folder. Its file must now be found under
            // "Renamed".
            Assert.False(archive.FolderExists("Sub") && archive.GetFolder("Sub").Files.Count + archive.GetFolder("Sub").Folders.Count > 0);
            using (var reader = new StreamReader(archive.GetFile(Path.Combine("Renamed", "Deep", "data.txt")).OpenRead()))
                Assert.Equal("content", reader.ReadToEnd());
            Assert.Equal(new[] { "Renamed" }, archive.Folders.Select(f => f.Name).ToArray());
            archive.Close();
            // The first archive is still on disk, as a file or as a directory depending on the
            // archive type.
            Assert.True(File.Exists(first) || Directory.Exists(first));
        }

        [Fact]
        public void ListsFindByAnInheritedPropertyAndRefuseToReplaceAForeignObject()
        {
            this.NewSolution("Plant");
            IIOSignal sensor = this.NewCell();
            var signals = (IDomainObjectList)((IIOElement)sensor.Domain).Signals;
            ISignalPort input = sensor.FromConnections[0].To;

            // The property descriptor comes from the base interface IDomainObject. Find still
            // matches it and returns Sensor's index, 0.
            Assert.Equal(0, signals.Find(TypeDescriptor.GetProperties(typeof(IDomainObject))["Name"], "Signals#Sensor"));
            // In belongs to Logic's list, so the list refuses to put it in Sensor's place.
            Assert.False(signals.CanReplace(input, sensor));
        }

        [Fact]
        public void ARelativePathToAnAncestorOnlyClimbs()
        {
            this.NewSolution("Plant");
            IIOSignal sensor = this.NewCell();
            IDomainObject cell = this.Objects.GetDomainObject("/Plant/Cell");

            // The sensor sits two levels below the cell (Inputs, then the sensor), so the path to
            // the cell is "../..".
            Assert.Equal("../..", sensor.RelativePath(cell));
        }

        [Fact]
        public void ASubArchiveIgnoresASiblingFolderWithTheSamePrefix()
        {
            var archive = (IArchive)Activator.CreateInstance(Type.GetType(Db, true));
            archive.Create(Path.Combine(this.folder, "a.arc"));
            archive.BeginUpdate();
            IArchiveFolder docs = archive.CreateFolder("Docs");
            IArchiveFolder docs2 = archive.CreateFolder("Docs2");
            archive.EndUpdate();
            int created = 0;
            ((IArchiveNotifications)archive.CreateSubArchive(docs)).ArchiveObjectCreated += (s, e) => created++;
            archive.BeginUpdate();
            // Docs2 starts with "Docs" but is a sibling, so this file is not counted. Only own.txt
            // is, which gives 1.
            docs2.CreateFile("other.txt");
            docs.CreateFile("own.txt");
            archive.EndUpdate();
            archive.Close();
            Assert.Equal(1, created);
        }

        [Fact]
        public void ExtractingOverALongerFileLeavesOnlyTheExtractedBytes()
        {
            var zip = new MemoryStream();
            var output = new Syritia.Internal.Zip.ZipOutputStream(zip);
            output.PutNextEntry(new Syritia.Internal.Zip.ZipEntry("data.txt"));
            output.Write(new byte[] { (byte)'n', (byte)'e', (byte)'w' }, 0, 3);
            // Finish completes the zip in memory, so its bytes can be passed to extraction.
            output.Finish();
            string file = Path.Combine(this.folder, "data.txt");
            File.WriteAllText(file, "old and longer");

            DirectoryObject.FromArray(zip.ToArray(), this.folder);

            // Without truncation, the three new bytes would overwrite only the start of the
            // 14-character old text, leaving "new and longer". Only "new" remains.
            Assert.Equal("new", File.ReadAllText(file));
        }

        [Fact]
        public void AReopenedZipArchiveClosesAgain()
        {
            string file = Path.Combine(this.folder, "a.arc");
            var archive = (IArchive)Activator.CreateInstance(Type.GetType(Zip, true));
            archive.Create(file);
            archive.Close();
            // The archive is closed once, then opened again for reading and writing. Closing a
            // second time must still leave it closed.
            archive.Open(file, FileAccess.ReadWrite);
            archive.Close();
            Assert.False(archive.IsOpen);
        }

        [Fact]
        public void AnUndoWhoseHandlerFailsLeavesUndoAndRedoUsable()
        {
            this.NewSolution("Plant");
            IIOSignal sensor = this.NewCell();
            sensor.FullName = "A";
            EventHandler<UndoRedoEventArgs> fail = (s, e) => { throw new NotSupportedException(); };
            this.Transactions.UndoingTransaction += fail;
            // The handler throws during Undo, and the exception reaches the caller.
            Assert.Throws<NotSupportedException>(() => this.Transactions.Undo());
            this.Transactions.UndoingTransaction -= fail;

            // Once the handler is removed, the same Undo works and returns the value NewCell set.
            this.Transactions.Undo();
            Assert.Equal(" Cell.Inputs.Sensor ", sensor.FullName);
            this.Transactions.Redo();
            Assert.Equal("A", sensor.FullName);
        }

        [Fact]
        public void UndoAndRedoTakeTheHiddenClipboardCopyWithTheCommandBeforeItButNoOtherCommand()
        {
            this.NewSolution("Plant");
            IIOSignal sensor = this.NewCell();
            // NextUndo is the cell's transaction here. Below it becomes the FullName "A" step.
            ITransaction cell = this.Transactions.NextUndo;
            sensor.FullName = "A";
            ITransaction first = this.Transactions.NextUndo;
            ((IClipboardManager)this.store).Copy(sensor);
            sensor.FullName = "B";

            // Undoing up to first reverts B, the clipboard copy and A, so the next undo is the
            // cell again.
            this.Transactions.Undo(first);
            Assert.Equal(" Cell.Inputs.Sensor ", sensor.FullName);
            Assert.Same(cell, this.Transactions.NextUndo);

            // Redo restores A and the clipboard copy with it, which leaves one child in the
            // clipboard. It does not redo B, so NextUndo is first again.
            this.Transactions.Redo();
            Assert.Equal("A", sensor.FullName);
            Assert.Single(((IComposite)this.store.Solution.Catalogs["Clipboard"]).Children);
            Assert.Same(first, this.Transactions.NextUndo);
        }

        [Fact]
        public void AnObjectCannotBeMovedUnderItself()
        {
            this.NewSolution("Plant");
            this.NewCell();
            var cell = (IComposite)this.Objects.GetDomainObject("/Plant/Cell");

            // The parent is asked whether the cell may move into the cell itself, and says no.
            Assert.False(((IObject)cell).Parent.CanMove((IObject)cell, cell, -1, null));
        }

        [Fact]
        public void SettingTheIndexMovesTheObjectAndUndoMovesItBack()
        {
            this.NewSolution("Plant");
            // Inputs was added to the cell's Domains before Logic, so it starts at index 0.
            var inputs = (AutomationObject)this.NewCell().Domain;
            var cell = (IComposite)this.Objects.GetDomainObject("/Plant/Cell");
            Assert.Equal(0, inputs.Index);

            this.Transactions.StartTransaction("Index");
            // Setting Index to 1 moves Inputs after Logic, so Logic becomes the first child.
            inputs.Index = 1;
            this.Transactions.CommitTransaction();
            Assert.Equal(1, inputs.Index);
            Assert.Equal("Domains#Logic", cell.Children[0].Name);
            this.Transactions.Undo();
            Assert.Equal(0, inputs.Index);
        }

        [Fact]
        public void TwoVersionsOfACatalogInTheConfigurationAreBothLoaded()
        {
            // The cast reaches Clear and LoadConfiguration, which the interface does not offer.
            var registry = (CatalogRegistry)this.store.CatalogRegistry;
            string library = Path.Combine(this.folder, "Library" + FileTypes.Catalog);
            registry.Register("Library", library, new Version(1, 0), false, false);
            registry.Register("Library", library, new Version(2, 0), false, false);

            registry.Clear();
            // After Clear, only what Register wrote to the configuration can come back. Both
            // versions come back, in the order they were registered.
            registry.LoadConfiguration((ISyritiaConfigurationService)this.framework.GetService(typeof(ISyritiaConfigurationService)));
            Assert.Equal(new[] { new Version(1, 0), new Version(2, 0) }, registry.Select(e => e.Version).ToArray());
        }

        [Fact]
        public void AStoreWrittenByANewerVersionIsRefusedAndAnOlderOneOpens()
        {
            // The flat archive keeps its contents as plain files, so the DacInfo headers can be
            // edited on disk.
            string file = this.NewSolution("Plant", Dir);
            this.NewCell();
            this.store.Solution.Save();
            this.store.Solution.Close();
            string[] headers = Directory.GetFiles(file, "DacInfo", SearchOption.AllDirectories);
            string[] texts = headers.Select(File.ReadAllText).ToArray();

            for (int i = 0; i < headers.Length; i++)
                File.WriteAllText(headers[i], texts[i].Replace("version=\"1.0.0\"", "version=\"9.0.0\""));
            Assert.ThrowsAny<Exception>(() => this.store.Solution.Open(file));
            Assert.False(this.store.Solution.IsOpen);

            for (int i = 0; i < headers.Length; i++)
                File.WriteAllText(headers[i], texts[i].Replace("version=\"1.0.0\"", "version=\"0.9.0\""));
            this.store.Solution.Open(file);
            Assert.NotNull(this.Objects.GetDomainObject("/Plant/Cell/Domains#Inputs/Signals#Sensor"));
        }
    }
}
