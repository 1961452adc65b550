// Example: does the host's part for the object store. It starts the component framework with the
// ObjectStoreComponent listed in ObjectStoreExample.exe.config and, in the folder given, creates a
// solution in the format given ("db", the default database format, "zip" or "dir"). In it, it builds
// a small signal model of the Atom domain (a cell with an I/O element, a processing element and a
// connection between their signals), renames, undoes and redoes, copies, moves and removes, writes
// the solution's metadata, saves, closes and opens the solution again, saves it as a zip file and
// queries it with the XPath navigator. It prints what it finds and "OK" when all went as expected.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.XPath;
using Syritia.Atom;
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.ObjectStore.Model;

namespace ObjectStoreExample
{
    internal static class Program
    {
        private static readonly List<string> failures = new List<string>();

        private static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.WriteLine("Usage: ObjectStoreExample <folder> [db|zip|dir]");
                return 1;
            }

            string folder = Path.GetFullPath(args[0]);
            string format = args.Length > 1 ? args[1] : "db";
            Directory.CreateDirectory(folder);
            var framework = new SyritiaComponentFramework(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile, Path.Combine(folder, "User.config"));
            framework.Init();
            var store = (IObjectStore)framework.GetService(typeof(IObjectStore));
            store.Configuration.ArchiveType = ArchiveType(format);

            string file = Path.Combine(folder, "Plant" + FileTypes.Project);
            if (File.Exists(file) || Directory.Exists(file))
            {
                Console.WriteLine(file + " exists already.");
                return 1;
            }

            ISolution solution = store.Solution;
            IDomainObjectManager objects = store.DomainObjectManager;
            ITransactionDomain transactions = store.CurrentTransactionDomain;

            // A new solution, with its project, and a catalog beside it.
            transactions.StartTransaction("New solution");
            solution.New(file);
            transactions.CommitTransaction();
            ICatalog catalog = solution.CreateCatalog("Devices", CatalogMode.Standard);
            Console.WriteLine("New solution " + solution.Name + " (" + solution.SolutionType + ") with catalog " + ((IRoot)catalog).Name);

            // The model: objects created in one transaction.
            transactions.StartTransaction("Create cell");
            var cell = (IAutomationModule)objects.AddNew(typeof(IAutomationModule), "Cell");
            var inputs = (IIOElement)objects.CreateDomainObject(typeof(IIOElement), "Inputs");
            cell.Domains.Add(inputs);
            var sensor = (IIOSignal)objects.CreateDomainObject(typeof(IIOSignal), "Sensor");
            inputs.Signals.Add(sensor);
            sensor.FullName = "Cell.Inputs.Sensor";
            var logic = (IProcessingElement)objects.CreateDomainObject(typeof(IProcessingElement), "Logic");
            cell.Domains.Add(logic);
            var input = (IIOSignal)objects.CreateDomainObject(typeof(IIOSignal), "In");
            logic.Signals.Add(input);
            var wire = (ISignalConnection)objects.CreateDomainObject(typeof(ISignalConnection), "Wire");
            cell.SignalConnections.Add(wire);
            wire.From = sensor;
            wire.To = input;
            transactions.CommitTransaction();
            Check("connection", sensor.FromConnections.Count == 1 && input.ToConnection == wire);

            // Rename outside a transaction: a command of its own, which undo and redo take back.
            // Objects in a composition are named after it: the signal "Sensor" of Inputs.Signals is
            // "Signals#Sensor", and a list renames its objects.
            ((IDomainObjectList)inputs.Signals).Rename(sensor, "Switch");
            Console.WriteLine("Renamed: " + objects.GetPath(sensor));
            Check("rename", objects.GetDomainObject("/Plant/Cell/Domains#Inputs/Signals#Switch") == sensor);
            transactions.Undo();
            Check("undo", sensor.Name == "Signals#Sensor");
            transactions.Redo();
            Check("redo", sensor.Name == "Signals#Switch");

            // Copy, move and remove.
            transactions.StartTransaction("Copy, move and remove");
            var copy = (IIOSignal)objects.Copy(sensor);
            inputs.Signals.Add(copy);
            objects.Move(input, inputs.Signals as IDomainObjectList, 0);
            copy.Remove();
            transactions.CommitTransaction();
            Check("move", input.Parent == inputs && inputs.Signals.Count == 2 && logic.Signals.Count == 0);

            // The solution's metadata.
            ISolutionInfo info = ((ISolutionInfoService)solution).GetMetadata();
            info.Title = "Example plant";
            info.Save();

            solution.Save();
            solution.Close();
            Check("closed", !solution.IsOpen);

            solution.Open(file);
            cell = (IAutomationModule)objects.GetDomainObject("/Plant/Cell");
            sensor = (IIOSignal)objects.GetDomainObject("/Plant/Cell/Domains#Inputs/Signals#Switch");
            Check("open", cell != null && sensor != null && sensor.FullName == "Cell.Inputs.Sensor");
            Check("connection again", sensor != null && sensor.FromConnections.Count == 1 && sensor.FromConnections[0].To.Name == "Signals#In");
            Check("metadata", ((ISolutionInfoService)solution).GetMetadata().Title == "Example plant");
            Check("catalog again", solution.Catalogs.ContainsKey("Devices"));

            // The XPath navigator goes over the solution's objects by their names.
            XPathNavigator navigator = ((IXPathNavigable)store).CreateNavigator();
            int signals = navigator.Select("//Signals/*").Count;
            Console.WriteLine("Signals found by XPath: " + signals);
            Check("xpath", signals == 2);

            // Save as a zip file; the copy opens with the same objects.
            string zip = Path.Combine(folder, "PlantCopy" + FileTypes.Project);
            store.Configuration.ArchiveType = ArchiveType("zip");
            solution.SaveAs(zip);
            solution.Close();
            solution.Open(zip);
            Check("save as", objects.GetDomainObject("/PlantCopy/Cell/Domains#Inputs/Signals#Switch") != null);

            store.Validate(true);
            solution.Close();

            Catalogs(store, folder);
            framework.Terminate();

            foreach (string failure in failures)
                Console.WriteLine("Failed: " + failure);
            Console.WriteLine(failures.Count == 0 ? "OK" : "Failed");
            return failures.Count == 0 ? 0 : 1;
        }

        /// <summary>
        /// A catalog with a module type, registered to be loaded by every new solution, and an
        /// exemplar of that type in a new project.
        /// </summary>
        private static void Catalogs(IObjectStore store, string folder)
        {
            ISolution solution = store.Solution;
            IDomainObjectManager objects = store.DomainObjectManager;
            ITransactionDomain transactions = store.CurrentTransactionDomain;

            string library = Path.Combine(folder, "Library" + FileTypes.Catalog);
            transactions.StartTransaction("New catalog");
            solution.NewCatalog(library);
            var motor = (IDomainModule)objects.AddNew(typeof(IDomainModule), "Motor");
            transactions.CommitTransaction();
            solution.Save();
            IDomainModuleType type = objects.GetModuleType("Motor");
            Check("module type", type != null && type.Member == motor);
            Version version = solution.WorkingCatalog.Version;
            solution.Close();

            store.CatalogRegistry.Register("Library", library, version, false, true);

            string line = Path.Combine(folder, "Line" + FileTypes.Project);
            transactions.StartTransaction("New solution");
            solution.New(line);
            transactions.CommitTransaction();
            Check("registry", solution.Catalogs.ContainsKey("Library"));

            type = objects.GetModuleType("Motor");
            transactions.StartTransaction("Exemplar");
            var exemplar = (IDomainModule)((IModuleType)type).CreateExemplar(solution.WorkingProject);
            solution.WorkingProject.Contents.Add(exemplar);
            transactions.CommitTransaction();
            Check("exemplar", type.IsExemplarOfType(exemplar) && objects.GetSubject(exemplar) != null);
            Console.WriteLine("Exemplar " + exemplar.Name + " of " + type.Name);

            store.Validate(true);
            solution.Save();
            solution.Close();
        }

        private static string ArchiveType(string format)
        {
            switch (format)
            {
                case "zip": return "Syritia.Internal.Archive.ZipArchive, Syritia.ObjectStoreImpl";
                case "dir": return "Syritia.Internal.Archive.FlatArchive, Syritia.ObjectStoreImpl";
                default: return "Syritia.Internal.Archive.SqlCeArchive, Syritia.ObjectStoreImpl";
            }
        }

        private static void Check(string step, bool ok)
        {
            Console.WriteLine(step + ": " + (ok ? "ok" : "FAILED"));
            if (!ok)
                failures.Add(step);
        }
    }
}
