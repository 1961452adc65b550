/*
 * Checks the wizard's DTM catalog lists against the container of the shared fixture, using a
 * component framework read from a configuration file that each test instance writes into its own
 * temporary folder. The constructor writes that file, declaring the framework component and a
 * ProgId filter section whose single entry is "Other.Vendor.", then builds and initialises the
 * framework. Dispose terminates the framework and deletes the folder. The class itself is the
 * ISite handed to DtmCatalogSupport, so every service DtmCatalogSupport asks for goes through
 * GetService.
 */
namespace Syritia.Tests.Wizard
{
    using System;
    using System.ComponentModel;
    using System.IO;
    using System.Linq;
    using ALROTRA.Wizard;
    using Syritia.Components;
    using Syritia.Fdt.Container;
    using Syritia.Tests.Fdt;
    using Xunit;

    /// <summary>
    /// The wizard's lists of DTMs from the catalog of the installed (stand-in) DTMs, with the ProgId
    /// filter in the configuration as the framework reads it.
    /// </summary>
    public class DtmCatalogSupportTests : IClassFixture<FdtContainerFixture>, IDisposable, ISite
    {
        /// <summary>
        /// A GUID in the "N" format (32 hex digits, no hyphens) makes the folder unique, so each
        /// test instance, which xUnit creates per test, reads and writes its own configuration
        /// files.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "wizard" + Guid.NewGuid().ToString("N"));
        private readonly ISyritiaFdtContainer container;
        private readonly SyritiaComponentFramework framework;

        public DtmCatalogSupportTests(FdtContainerFixture fixture)
        {
            this.container = fixture.Container;
            Directory.CreateDirectory(this.folder);
            string config = Path.Combine(this.folder, "App.exe.config");
            // The filter entry "Other.Vendor." is a prefix of neither ProgId the test expects,
            // which is why filtering empties the online list below.
            File.WriteAllText(config, "<?xml version=\"1.0\" encoding=\"utf-8\"?><configuration><configSections>"
                + "<section name=\"Syritia.SyritiaComponentFramework.Components\" type=\"Syritia.Internal.ConfigurationSectionHandler, Syritia.ComponentsImpl\" />"
                + "<section name=\"LE.Wizard.ProgIdFilter\" type=\"Syritia.Internal.ConfigurationSectionHandler, Syritia.ComponentsImpl\" />"
                + "</configSections><Syritia.SyritiaComponentFramework.Components type=\"Syritia.Components.ComponentReferenceConfiguration, Syritia.Components\">"
                + "<Component Type=\"Syritia.ComponentFramework.SyritiaComponentFramework, Syritia.ComponentsImpl\" /></Syritia.SyritiaComponentFramework.Components>"
                + "<LE.Wizard.ProgIdFilter type=\"ALROTRA.Wizard.WizardProgIdFilterConfigurationList, ALROTRA.Wizard\">"
                + "<ProgIdFilterConfigurationItem ProgIdFilterProperty=\"Other.Vendor.\" /></LE.Wizard.ProgIdFilter></configuration>");
            // The user configuration file is placed in the same folder, so it is removed when
            // Dispose deletes the folder.
            this.framework = new SyritiaComponentFramework(config, Path.Combine(this.folder, "User.config"));
            // Init runs before any test can ask GetService for the framework's services.
            this.framework.Init();
        }

        public void Dispose()
        {
            // The framework is terminated before its folder is deleted, reversing the
            // constructor's order.
            this.framework.Terminate();
            Directory.Delete(this.folder, true);
        }

        [Fact]
        public void OnlineOnlyTheCommunicationDtmsThatTheProgIdFilterNamesAreOffered()
        {
            var support = new DtmCatalogSupport(this);
            IDtmProxy device = support.getDtmList(false).Single();
            Assert.Equal("Las.FDT.RS6045DTM", device.ProgId);

            // Offline the filter does not apply; online it leaves the one communication DTM out.
            bool reduced;
            Assert.Equal("Las.FDT.StdCommDTM", support.getDtmList(true, device.BusCategories, false, out reduced).Single().ProgId);
            Assert.False(reduced);
            Assert.Empty(support.getDtmList(true, device.BusCategories, true, out reduced));
            // reduced tells whether the filter took entries away: true here, where the one
            // communication DTM was dropped, false at the call before.
            Assert.True(reduced);

            // An entry names a ProgId by its beginning, letter case aside.
            var filter = new WizardProgIdFilterConfigurationList { ProgIdFilterProperty = "las.fdt.std" };
            ((ISyritiaConfigurationService)this.GetService(typeof(ISyritiaConfigurationService))).WriteConfiguration(DtmCatalogSupport.ProgIdFilterSectionName, new[] { filter });
            // After this write the entry "las.fdt.std" is a case-insensitive prefix of
            // "Las.FDT.StdCommDTM", so the communication DTM is offered again.
            Assert.Equal("Las.FDT.StdCommDTM", support.getDtmList(true, device.BusCategories).Single().ProgId);

            // A communication DTM is no device, and reaches no bus that only it offers.
            Assert.Empty(support.getDtmList(true, support.getDtmList(true).Single().BusCategories, false, out reduced));
        }

        /// <summary>
        /// The ISite members other than GetService return fixed values: no component, no container,
        /// not in design mode.
        /// </summary>
        public IComponent Component
        {
            get { return null; }
        }

        public IContainer Container
        {
            get { return null; }
        }

        public bool DesignMode
        {
            get { return false; }
        }

        public string Name { get; set; }

        public object GetService(Type serviceType)
        {
            // The container comes from the fixture, not from the framework. Every other service
            // type, including the ISyritiaConfigurationService that the test writes through, is
            // resolved by the framework.
            return serviceType == typeof(ISyritiaFdtContainer) ? this.container : this.framework.GetService(serviceType);
        }
    }
}
