/*
 * Tests how BootstrapperApplicationUI turns setup switches into a plan action, the ShowUI flag and
 * engine settings, using the fakes from InstallerFakes. xUnit makes a new test class instance for
 * each test, so each test gets a fresh FakeEngine. Each UI from CreateUI is wired to that one
 * engine.
 */
using System.IO;
using BootstrapperApplication.Core;
using BootstrapperApplication.UI;
using Xunit;

namespace Syritia.Tests.Installer
{
    /// <summary>
    /// The setup's own switches, read by BootstrapperApplicationUI before any window opens.
    /// </summary>
    public class CommandLineTests
    {
        private readonly FakeEngine engine = new FakeEngine();

        private BootstrapperApplicationUI CreateUI(bool installed = false)
        {
            // Only the engine and the known properties are set. IsBundleInstalled decides between
            // Install and Modify when no switch is given.
            return new BootstrapperApplicationUI { Engine = engine, KnownProperties = new FakeKnownProperties { IsBundleInstalled = installed } };
        }

        [Fact]
        public void Without_switches_a_new_bundle_is_installed_and_an_installed_one_modified()
        {
            Assert.Equal(PlanAction.Install, CreateUI().ReadCommandLine(new[] { "setup.exe" }));
            Assert.Equal(PlanAction.Modify, CreateUI(installed: true).ReadCommandLine(new[] { "setup.exe" }));
        }

        [Fact]
        public void The_last_of_uninstall_and_repair_wins_in_any_case_and_prefix()
        {
            // "-" and "/" prefixes are both taken, case is ignored, and of two switches the later
            // one decides.
            Assert.Equal(PlanAction.Uninstall, CreateUI(installed: true).ReadCommandLine(new[] { "setup.exe", "-repair", "/Uninstall" }));
            Assert.Equal(PlanAction.Repair, CreateUI(installed: true).ReadCommandLine(new[] { "setup.exe", "/UNINSTALL", "/REPAIR" }));
        }

        [Fact]
        public void Silent_switches_turn_the_windows_off()
        {
            var ui = CreateUI();
            Assert.True(ui.ShowUI);

            ui.ReadCommandLine(new[] { "setup.exe", "-quiet" });

            Assert.False(ui.ShowUI);
        }

        [Fact]
        public void Installation_path_is_taken_only_when_its_root_exists()
        {
            var path = Path.Combine(Path.GetTempPath(), "NotYetThere");

            // An empty value sets no installation path.
            CreateUI().ReadCommandLine(new[] { "setup.exe", "/INSTALLATIONPATH=" });
            Assert.Null(engine.InstallationPath);

            CreateUI().ReadCommandLine(new[] { "setup.exe", "/installationpath=" + path });
            // The folder itself does not exist, yet the path is taken because its root does.
            Assert.Equal(path, engine.InstallationPath);
        }

        [Fact]
        public void NoNpcap_switch_turns_the_driver_install_off()
        {
            CreateUI().ReadCommandLine(new[] { "setup.exe", "/NONPCAP" });

            // The switch stores the string "false" in the INSTALL_NPCAP variable.
            Assert.Equal("false", engine.Strings["INSTALL_NPCAP"]);
        }

        [Fact]
        public void Npcap_page_without_an_installed_driver_shows_no_installed_version()
        {
            var page = new NpcapPageViewModel { Engine = engine };

            // With no driver detected, the text is expected to be empty, not null.
            Assert.Equal(string.Empty, page.CurrentlyInstalledText);
        }
    }
}
