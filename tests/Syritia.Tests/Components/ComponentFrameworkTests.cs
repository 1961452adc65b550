/*
 * Exercises the component framework end to end by writing XML configuration files into a temporary
 * folder that belongs to one test-class instance, then starting a framework over them. Write,
 * Components and MainConfig build a main config whose component list starts with the framework's
 * own entry. Start pairs that config with a User.config path in the same folder and calls Init.
 * Tests then look up services by interface to check component creation, config merging, persisted
 * user settings, application paths, section handling and limits, while the last tests drive
 * ConfigFile directly on in-memory XML. xUnit makes a new instance for each test, so each test
 * gets its own folder, which Dispose removes.
 */
namespace Syritia.Tests.Components
{
    using System;
    using System.ComponentModel;
    using System.Configuration;
    using System.IO;
    using System.Reflection;
    using Syritia.Components;
    using Syritia.Internal;
    using Xunit;

    /// <summary>A component that the test configurations list.</summary>
    public interface ITestService
    {
    }

    /// <summary>
    /// Counts initializations in a static counter that LazyComponent also raises, so one number
    /// shows both eager and on-demand initialization.
    /// </summary>
    public sealed class TestComponent : SyritiaComponent, ITestService
    {
        /// <summary>
        /// Static, so the count outlives any one framework and any one test; a test that reads it
        /// must first reset it to zero.
        /// </summary>
        public static int Initialized;

        public override void Initialize()
        {
            Initialized++;
        }
    }

    /// <summary>
    /// Raises TestComponent's counter instead of keeping its own, so a test can see when an
    /// on-demand component was initialized.
    /// </summary>
    public sealed class LazyComponent : SyritiaComponent
    {
        public override void Initialize()
        {
            TestComponent.Initialized++;
        }
    }

    public class ComponentFrameworkTests : IDisposable
    {
        /// <summary>
        /// Attribute text reused by every section declaration in these configs, naming the handler
        /// type and assembly that parse the section.
        /// </summary>
        private const string Section = "type=\"Syritia.Internal.ConfigurationSectionHandler, Syritia.ComponentsImpl\"";
        /// <summary>
        /// A GUID in "N" format (32 hex digits, no hyphens) makes the folder name unique for each
        /// test instance.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "cf" + Guid.NewGuid().ToString("N"));

        public ComponentFrameworkTests()
        {
            Directory.CreateDirectory(this.folder);
        }

        public void Dispose()
        {
            // Recursive, so it also removes every config and User.config file the test wrote.
            Directory.Delete(this.folder, true);
        }

        private string Write(string name, string sections, string body)
        {
            string path = Path.Combine(this.folder, name);
            // Section declarations go inside configSections, which System.Configuration requires
            // as the first child of configuration; the body sections follow it.
            File.WriteAllText(path, "<?xml version=\"1.0\" encoding=\"utf-8\"?><configuration><configSections>" + sections + "</configSections>" + body + "</configuration>");
            return path;
        }

        private static string Components(params string[] entries)
        {
            // The framework's own component is always listed first, so a call with no entries
            // yields a one-entry list and given entries come after it.
            return "<Syritia.SyritiaComponentFramework.Components type=\"Syritia.Components.ComponentReferenceConfiguration, Syritia.Components\">"
                + "<Component Type=\"Syritia.ComponentFramework.SyritiaComponentFramework, Syritia.ComponentsImpl\" />"
                + string.Join(string.Empty, entries) + "</Syritia.SyritiaComponentFramework.Components>";
        }

        private string MainConfig(params string[] entries)
        {
            // The main config declares only the components section; the merge test writes its
            // add-on App.exe.Extra.config beside this file.
            return this.Write("App.exe.config", "<section name=\"Syritia.SyritiaComponentFramework.Components\" " + Section + " />", Components(entries));
        }

        private SyritiaComponentFramework Start(string appConfig)
        {
            // The user config sits in the same folder, so settings one framework saves are read by
            // the next framework started in the same test.
            var framework = new SyritiaComponentFramework(appConfig, Path.Combine(this.folder, "User.config"));
            framework.Init();
            return framework;
        }

        [Fact]
        public void MergeConfigFilesReadsTheMainConfigWithItsAddOns()
        {
            string main = this.MainConfig();
            this.Write("App.exe.Extra.config", string.Empty, "<Syritia.SyritiaComponentFramework.Components type=\"Syritia.Components.ComponentReferenceConfiguration, Syritia.Components\"><Component Type=\"Some.Extra, Some\" LoadOnDemand=\"true\" /></Syritia.SyritiaComponentFramework.Components>");
            // Runs the MergeConfigFiles tool in-process by calling its entry point through
            // reflection with a string[] argument, capturing what it prints.
            MethodInfo entry = Assembly.Load("MergeConfigFiles").EntryPoint;
            TextWriter console = Console.Out;
            var output = new StringWriter();
            Console.SetOut(output);
            try
            {
                // Expected exit codes: 0 for an existing main config, 1 for no arguments and 1 for
                // a file that does not exist.
                Assert.Equal(0, entry.Invoke(null, new object[] { new[] { main } }));
                Assert.Equal(1, entry.Invoke(null, new object[] { new string[0] }));
                Assert.Equal(1, entry.Invoke(null, new object[] { new[] { Path.Combine(this.folder, "missing.config") } }));
            }
            finally
            {
                // Restored in finally, so a failing assert does not leave Console.Out redirected
                // for later code.
                Console.SetOut(console);
            }

            // "OK!" comes from the successful run; the invalid-name message comes from at least
            // one of the failing runs.
            Assert.Contains("OK!", output.ToString());
            Assert.Contains("Invalid application .config file name.", output.ToString());

            var framework = new SyritiaComponentFramework(main, Path.Combine(this.folder, "User.config"));
            // Merging runs before Init, so the component list read afterwards holds the
            // framework's entry followed by the add-on's Some.Extra.
            framework.MergeConfigFiles();
            framework.Init();
            var configuration = (ISyritiaConfigurationService)framework.GetService(typeof(ISyritiaConfigurationService));
            var components = (ComponentReferenceConfiguration[])configuration.ReadConfiguration("Syritia.SyritiaComponentFramework.Components");
            Assert.Equal(new[] { "Syritia.ComponentFramework.SyritiaComponentFramework", "Some.Extra" }, Array.ConvertAll(components, c => c.Name));
        }

        [Fact]
        public void ComponentsAreCreatedAndTheirServicesFound()
        {
            // Reset because the counter is static and other tests raise it too.
            TestComponent.Initialized = 0;
            var framework = this.Start(this.MainConfig(
                "<Component Type=\"Syritia.Tests.Components.TestComponent, Syritia.Tests\"><Service>Syritia.Tests.Components.ITestService, Syritia.Tests</Service></Component>",
                "<Component Type=\"Syritia.Tests.Components.LazyComponent, Syritia.Tests\" LoadOnDemand=\"true\" />"));

            // After Init only TestComponent has been initialized; LazyComponent is LoadOnDemand
            // and is not created yet.
            Assert.Equal(1, TestComponent.Initialized);
            Assert.IsType<TestComponent>(framework.GetService(typeof(ITestService)));
            // No component lists IDisposable as a service, and GetService returns null instead of
            // throwing.
            Assert.Null(framework.GetService(typeof(IDisposable)));
            // Unlike GetService, asking for an unknown component by name throws.
            Assert.Throws<SyritiaComponentNotInstalledException>(() => framework.GetComponent("Unknown"));
            // The component name is the type's full name without the assembly; the first request
            // creates and initializes it, taking the counter from 1 to 2.
            Assert.IsType<LazyComponent>(framework.GetComponent("Syritia.Tests.Components.LazyComponent"));
            Assert.Equal(2, TestComponent.Initialized);
        }

        [Fact]
        public void AMissingComponentTypeIsReported()
        {
            // Constructed without Start so the handler can be attached before Init runs.
            var framework = new SyritiaComponentFramework(this.MainConfig("<Component Type=\"No.Such.Type, Syritia.Tests\" />"), Path.Combine(this.folder, "User.config"));
            Exception reported = null;
            // Init does not throw for the missing type; the failure arrives through
            // UnexpectedException.
            framework.UnexpectedException += (s, e) => reported = e.Exception;
            framework.Init();
            Assert.IsType<SyritiaComponentNotFoundException>(reported);
        }

        [Fact]
        public void UserSectionsOverrideTheProgramsAndAreSaved()
        {
            string user = Path.Combine(this.folder, "User.config");
            var framework = this.Start(this.MainConfig());
            var configuration = (ISyritiaConfigurationService)framework.GetService(typeof(ISyritiaConfigurationService));
            string changed = null;
            // Records the section name passed to the section's ConfigurationChanged event, so the
            // test can check that writing raised it.
            configuration.Sections["Syritia.SyritiaComponentFramework.StartupUILanguage"].ConfigurationChanged += (s, e) => changed = e.SectionName;
            configuration.WriteConfiguration("Syritia.SyritiaComponentFramework.StartupUILanguage", new StartupUILanguageConfiguration { LanguageName = "de-DE" });
            // Terminate comes before the second start; afterwards User.config is expected to
            // exist.
            framework.Terminate();

            Assert.Equal("Syritia.SyritiaComponentFramework.StartupUILanguage", changed);
            // A new framework over the same main config reads "de-DE", so the written value was
            // saved to User.config and is read back on the next start.
            var again = this.Start(this.MainConfig());
            var read = ((ISyritiaConfigurationService)again.GetService(typeof(ISyritiaConfigurationService))).ReadConfiguration("Syritia.SyritiaComponentFramework.StartupUILanguage");
            Assert.Equal("de-DE", ((StartupUILanguageConfiguration)read).LanguageName);
            Assert.True(File.Exists(user));
        }

        [Fact]
        public void APathResetAlsoResetsThePathsBuiltOnIt()
        {
            string a = Path.Combine(this.folder, "a"), b = Path.Combine(a, "b");
            // Base is absolute, Child is %Base%/b and Grand is %Child%/c, so Grand resolves to
            // a/b/c through two substitutions.
            string main = this.Write(
                "App.exe.config",
                "<section name=\"Syritia.SyritiaComponentFramework.Components\" " + Section + " /><section name=\"Syritia.SyritiaComponentFramework.ApplicationPaths\" " + Section + " />",
                Components() + "<Syritia.SyritiaComponentFramework.ApplicationPaths type=\"Syritia.Components.Configuration.ApplicationPathConfiguration, Syritia.Components\">"
                + "<Path Identifier=\"Base\" Value=\"" + a + "\" /><Path Identifier=\"Child\" Value=\"%Base%" + Path.DirectorySeparatorChar + "b\" />"
                + "<Path Identifier=\"Grand\" Value=\"%Child%" + Path.DirectorySeparatorChar + "c\" /></Syritia.SyritiaComponentFramework.ApplicationPaths>");
            var framework = this.Start(main);
            var paths = (ISyritiaApplicationPathService)framework.GetService(typeof(ISyritiaApplicationPathService));
            // Grand is built on Child, so moving Child to folder/x makes Grand folder/x/c.
            paths.SetPath("Child", Path.Combine(this.folder, "x"));
            Assert.Equal(Path.Combine(this.folder, "x", "c"), paths.GetPath("Grand"));

            // Resetting Child returns it to its configured value a/b, and Grand follows back to
            // a/b/c.
            paths.ResetPath("Child");
            Assert.Equal(b, paths.GetPath("Child"));
            Assert.Equal(Path.Combine(b, "c"), paths.GetPath("Grand"));
            framework.Terminate();

            // After Terminate and a restart Grand is still a/b/c, so the reset is not undone by a
            // value saved for the user.
            var again = (ISyritiaApplicationPathService)this.Start(main).GetService(typeof(ISyritiaApplicationPathService));
            Assert.Equal(Path.Combine(b, "c"), again.GetPath("Grand"));
        }

        [Fact]
        public void SectionsAreReadThroughTheSectionHandler()
        {
            // The "T, A" entry is only parsed here; no framework is started, so the type is never
            // loaded.
            string main = this.MainConfig("<Component Type=\"T, A\" LoadOnDemand=\"true\" />");
            var map = new ExeConfigurationFileMap { ExeConfigFilename = main };
            // Opening the file through System.Configuration makes the declared
            // ConfigurationSectionHandler parse the section.
            Configuration configuration = ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None);
            var section = (ConfigurationSectionHandler)configuration.GetSection("Syritia.SyritiaComponentFramework.Components");

            // The components section holds a list of elements, so it is not single-instance.
            Assert.False(section.IsSingleInstance);
            var components = (ComponentReferenceConfiguration[])section.Elements.ToDataArray(typeof(ComponentReferenceConfiguration));
            // Two entries: the framework's own component, then T.
            Assert.Equal(2, components.Length);
            Assert.True(components[1].LoadOnDemand);

            // Adding a copy of the second element makes a duplicate; CleanupEntriesAfterMerge
            // removes it, leaving two.
            section.Elements.Add(section.Elements[1]);
            section.CleanupEntriesAfterMerge();
            Assert.Equal(2, section.Elements.Count);
        }

        [Fact]
        public void ASectionOfAnotherHandlerIsWrittenBackAsItWasRead()
        {
            string settings = "<appSettings><add key=\"Color\" value=\"Red\" /></appSettings>";
            // appSettings is declared with a handler other than the framework's, so ConfigFile
            // keeps its XML instead of parsing it.
            var file = new Syritia.Internal.Components.ConfigFile("App.exe.config");
            file.Read(System.Xml.XmlReader.Create(new StringReader("<configuration><configSections>"
                + "<section name=\"appSettings\" type=\"System.Configuration.AppSettingsSection, System.Configuration\" /></configSections>" + settings + "</configuration>")));
            var written = new StringWriter();
            using (var writer = System.Xml.XmlWriter.Create(written))
            {
                file.Write(writer);
            }

            // The section is kept as its original text and written back unchanged.
            Assert.Equal(new[] { settings }, file.ForeignSections.ToArray());
            Assert.Contains(settings, written.ToString());
        }

        [Fact]
        public void SectionsDeclaredAfterASectionGroupAreRead()
        {
            string settings = "<appSettings><add key=\"Color\" value=\"Red\" /></appSettings>";
            var file = new Syritia.Internal.Components.ConfigFile("App.exe.config");
            // A sectionGroup comes before the section; the appSettings declaration after it must
            // still be recorded.
            file.Read(System.Xml.XmlReader.Create(new StringReader("<configuration><configSections>"
                + "<sectionGroup name=\"group\"><section name=\"inner\" type=\"System.Configuration.DefaultSection, System.Configuration\" /></sectionGroup>"
                + "<section name=\"appSettings\" type=\"System.Configuration.AppSettingsSection, System.Configuration\" /></configSections>" + settings + "</configuration>")));

            Assert.True(file.SectionTypes.Contains("appSettings"));
            Assert.Equal(new[] { settings }, file.ForeignSections.ToArray());
        }

        [Fact]
        public void AFileWithoutSectionDeclarationsIsReadBackAsItWasWritten()
        {
            string settings = "<appSettings><add key=\"Color\" value=\"Red\" /></appSettings>";
            var file = new Syritia.Internal.Components.ConfigFile("User.config");
            // The input has no configSections; writing emits an empty <configSections /> element,
            // and reading that output again still finds appSettings as a foreign section.
            file.Read(System.Xml.XmlReader.Create(new StringReader("<configuration>" + settings + "</configuration>")));
            var written = new StringWriter();
            using (var writer = System.Xml.XmlWriter.Create(written))
            {
                file.Write(writer);
            }

            var again = new Syritia.Internal.Components.ConfigFile("User.config");
            again.Read(System.Xml.XmlReader.Create(new StringReader(written.ToString())));
            Assert.Contains("<configSections />", written.ToString());
            Assert.Equal(new[] { settings }, again.ForeignSections.ToArray());
        }

        [Fact]
        public void ASingleInstanceSectionReadWithoutContentTakesTheValueItIsSet()
        {
            var file = new Syritia.Internal.Components.ConfigFile("User.config");
            // The Lang section is declared with the framework's handler, but its element has no
            // content.
            file.Read(System.Xml.XmlReader.Create(new StringReader("<configuration><configSections><section name=\"Lang\" " + Section + " /></configSections>"
                + "<Lang type=\"Syritia.Components.StartupUILanguageConfiguration, Syritia.Components\"></Lang></configuration>")));

            // After SetSection, GetConfig returns the value that was set rather than the empty
            // content that was read.
            file.SetSection("Lang", new StartupUILanguageConfiguration { LanguageName = "de-DE" });

            Assert.Equal("de-DE", ((StartupUILanguageConfiguration)file.GetConfig("Lang")).LanguageName);
        }

        [Fact]
        public void LimitsWithoutAValidSignatureAreRefused()
        {
            // The limits section carries a Signature that the service refuses, so its limits
            // cannot be read.
            string limits = "<Syritia.SyritiaComponentFramework.Limits type=\"Syritia.Components.LimitsConfiguration, Syritia.Components\">"
                + "<Limits Signature=\"AAAA\"><Limit Name=\"MaxDevices\" Value=\"1000\" /></Limits></Syritia.SyritiaComponentFramework.Limits>";
            string main = this.Write(
                "App.exe.config",
                "<section name=\"Syritia.SyritiaComponentFramework.Components\" " + Section + " /><section name=\"Syritia.SyritiaComponentFramework.Limits\" " + Section + " />",
                Components() + limits);
            var framework = this.Start(main);
            var service = (ILimitsService)framework.GetService(typeof(ILimitsService));

            // Reading the limits throws GeneralSyritiaException instead of returning the unsigned
            // values.
            Assert.Throws<GeneralSyritiaException>(() => service.Limits.Count);
            // With no limits section at all, GetLimit returns the default it is given, here 5.
            Assert.Equal(5, ((ILimitsService)this.Start(this.MainConfig()).GetService(typeof(ILimitsService))).GetLimit("MaxDevices", 5));
        }
    }
}
