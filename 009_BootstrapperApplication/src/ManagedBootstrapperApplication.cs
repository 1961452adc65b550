/*
 * Runs the managed installer UI for Burn. Run builds the adapter objects, each wrapping this
 * instance, and composes them with MEF parts from extension assemblies in the application
 * directory. It then shows the UI and ends the engine with an exit code. A dialog result of true
 * gives 0, null or false gives 1602, and any exception during composition or the dialog gives
 * 1603. Logger and UI are set by composition, so they are null until ComposeParts has run.
 */
using BootstrapperApplication.Core;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition.Primitives;
using System.IO;
using System.Reflection;

namespace BootstrapperApplication
{
    public sealed class ManagedBootstrapperApplication : Microsoft.Tools.WindowsInstallerXml.Bootstrapper.BootstrapperApplication
    {
        /// <summary>
        /// Windows Installer exit codes passed to Engine.Quit: 1602 for user exit, 1603 for fatal
        /// failure, 0 for success.
        /// </summary>
        private const Int32 UserExit = 1602;
        private const Int32 Failure = 1603;
        private const Int32 Succeess = 0;

        [Import]
        public IBootstrapperLogger Logger { get; set; }

        [Import]
        public IBootstrapperUI UI { get; set; }

        protected override void Run()
        {
            try
            {
                // The logger is built directly because the catalog loader below needs it before
                // composition has filled the Logger property.
                var logger = new BootstrapperLogger(this);
                var eventHandler = new BootstrapperEventHandler(this);
                var bootstrapperApplication = new BootstrapperApplication(this);
                var bootstrapperApplicationData = new BootstrapperApplicationData(this);
                var engine = new BootstrapperEngine(this);
                var culture = new BootstrapperCultureModel(this);
                var dataModel = new BootstrapperDataModel(this);
                var bundleModel = new BootstrapperBundleModel(this);
                var knownProperties = new BootstrapperKnownProperties(this);

                // The catalog holds only the extension assemblies; the objects built above join
                // the container as ready-made parts in ComposeParts.
                CompositionContainer container = new CompositionContainer(GetComposablePartCatalog(logger));
                var bootstrapperExportProvider = new BootstrapperExportProvider(container);

                // Adds each object and satisfies its imports. This fires OnImportsSatisfied in the
                // culture and data models, which read their files at this point, and passing this
                // fills Logger and UI. An import without exactly one matching export (other than
                // AllowDefault ones) throws, which ends in the Failure exit code.
                AttributedModelServices.ComposeParts
                (
                    container,
                    logger,
                    eventHandler,
                    bootstrapperApplication,
                    bootstrapperApplicationData,
                    engine,
                    culture,
                    dataModel,
                    bundleModel,
                    knownProperties,
                    bootstrapperExportProvider,
                    this
                );

                // A null result is treated the same as false, meaning the user exited.
                bool? result = UI.ShowDialog();

                if (result is null || result.Value == false)
                {
                    Engine.Quit(UserExit);
                    return;
                }

                Engine.Quit(Succeess);
            }
            catch (Exception ex)
            {
                // If composition failed before Logger was set, Logger is null here and the error
                // is not logged.
                Logger?.LogError(@"Failed to run managed boot strapper UI: {0}.", ex);
                Engine.Quit(Failure);
            }
        }

        private ComposablePartCatalog GetComposablePartCatalog(IBootstrapperLogger logger)
        {
            AggregateCatalog catalog = new AggregateCatalog();

            string bootstrapperApplicationDirectory = GetBootstrapperApplicationDirectory();
            // The search pattern matches every top-level DLL whose name starts with this
            // assembly's name, including this assembly itself; for an assembly named X, both X.dll
            // and X.Extension.dll are cataloged.
            string assemblyName = Path.GetFileNameWithoutExtension(GetAssemblyPath());

            // Auto catalog all MEF extension DLLs
            string[] extensionDlls = Directory.GetFiles(bootstrapperApplicationDirectory, $@"{assemblyName}*.dll", SearchOption.TopDirectoryOnly);

            foreach (string extensionDll in extensionDlls)
            {
                string extensionDllName = Path.GetFileNameWithoutExtension(extensionDll);

                try
                {
                    logger.LogInformation(@"Load MEF assembly '{0}'.", extensionDllName);
                    // A DLL that fails to load is logged and skipped, so the remaining extensions
                    // still load.
                    var extensionAssembly = Assembly.LoadFrom(extensionDll);
                    catalog.Catalogs.Add(new AssemblyCatalog(extensionAssembly));
                }
                catch (Exception ex)
                {
                    logger.LogError(@"Failed to load MEF assembly '{0}': {1}.", extensionDllName, ex.Message);
                }
            }

            return catalog;
        }

        private static string GetAssemblyPath()
        {
            return typeof(ManagedBootstrapperApplication).Assembly.Location;
        }

        /// <summary>
        /// The folder containing this assembly; the models resolve Cultures.txt and
        /// BootstrapperApplicationData.xml from here, and the extension DLLs are searched here.
        /// </summary>
        public string GetBootstrapperApplicationDirectory()
        {
            return Path.GetDirectoryName(GetAssemblyPath());
        }
    }
}
