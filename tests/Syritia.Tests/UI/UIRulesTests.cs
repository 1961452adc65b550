/*
 * Builds a component framework from two configuration files written to a fresh temporary folder
 * and runs checks against it. `App.exe.config` declares the sections, the components, five
 * commands, a base menu and a toolbar, and `App.exe.Project.config` adds menus and toolbars as an
 * add-on would. `RulesUIFramework` supplies the commands and exposes the merged menus and
 * toolbars, and `RulesRights` answers every rights check the `CommandManager` makes. The docking
 * test needs no framework: it drives the Syncfusion `DockingManager` and `AppStateSerializer`
 * directly. xUnit creates a new instance for each test, so every test gets its own folder and
 * framework, and `Dispose` removes the folder.
 */
namespace Syritia.Tests.UI
{
    using System;
    using System.Collections;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Runtime.Serialization.Formatters.Binary;
    using System.Windows.Forms;
    using Syncfusion.Runtime.Serialization;
    using Syncfusion.Windows.Forms.Tools;
    using Syritia.Components;
    using Syritia.Internal.UIFramework;
    using Syritia.UIFramework;
    using Syritia.UIFramework.Implementation;
    using Xunit;

    /// <summary>
    /// The rules that the main window's jobs rest on: command states, menu merging, saved layouts.
    /// With the main window's user configuration and in its collection: a framework that starts sets
    /// the process's user data folder, which must stay the main window's.
    /// </summary>
    [Collection("MainWindow")]
    public class UIRulesTests : IDisposable
    {
        /// <summary>
        /// The handler type shared by all five section declarations that the constructor writes
        /// into `configSections`.
        /// </summary>
        private const string Section = "type=\"Syritia.Internal.ConfigurationSectionHandler, Syritia.ComponentsImpl\"";
        /// <summary>
        /// A new GUID per instance keeps the folders of different tests apart; `Dispose` deletes
        /// this folder with everything written into it.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "uirules" + Guid.NewGuid().ToString("N"));
        private readonly SyritiaComponentFramework framework;

        /// <summary>
        /// The `MainWindow` fixture provides the user configuration, so this framework and the main
        /// window tests share one user configuration. Both config files must exist before the
        /// framework is constructed.
        /// </summary>
        public UIRulesTests(MainWindow window)
        {
            Directory.CreateDirectory(this.folder);
            string appConfig = Path.Combine(this.folder, "App.exe.config");
            // `Test.Shared` is registered twice, once globally and once for `OutputWindow`, and
            // `Test.Guarded` and `Test.Unchecked` carry rights that `RulesRights` refuses or
            // cannot check. The `MergeOrder` values on the menus and buttons drive the merge tests
            // below.
            File.WriteAllText(appConfig, "<?xml version=\"1.0\" encoding=\"utf-8\"?><configuration><configSections>"
                + string.Join(string.Empty, new[] { "Syritia.SyritiaComponentFramework.Components", "Syritia.UIFramework", "Syritia.UIFramework.Commands", "Syritia.UIFramework.Menu", "Syritia.UIFramework.Toolbar" }.Select(name => "<section name=\"" + name + "\" " + Section + " />"))
                + "</configSections>"
                + "<Syritia.SyritiaComponentFramework.Components type=\"Syritia.Components.ComponentReferenceConfiguration, Syritia.Components\">"
                + "<Component Type=\"Syritia.ComponentFramework.SyritiaComponentFramework, Syritia.ComponentsImpl\" />"
                + "<Component Type=\"Syritia.Tests.UI.RulesUIFramework, Syritia.Tests\" />"
                + "<Component Type=\"Syritia.Tests.UI.RulesRights, Syritia.Tests\"><Service>Syritia.Components.IAuthorizationService, Syritia.Components</Service></Component>"
                + "</Syritia.SyritiaComponentFramework.Components>"
                + "<Syritia.UIFramework type=\"Syritia.UIFramework.UIFrameworkConfiguration, Syritia.UIFramework\"><UIFramework ApplicationName=\"Rules\" /></Syritia.UIFramework>"
                + "<Syritia.UIFramework.Commands type=\"Syritia.UIFramework.CommandInfo, Syritia.UIFramework\">"
                + "<CommandInfo ComponentName=\"Syritia.Tests.UI.RulesUIFramework\" SystemName=\"Test.Toggle\" />"
                + "<CommandInfo ComponentName=\"Syritia.Tests.UI.RulesUIFramework\" SystemName=\"Test.Guarded\" AccessRight=\"Right.Denied\" />"
                + "<CommandInfo ComponentName=\"Syritia.Tests.UI.RulesUIFramework\" SystemName=\"Test.InOutput\" WindowContexts=\"OutputWindow\" />"
                + "<CommandInfo ComponentName=\"Syritia.Tests.UI.RulesUIFramework\" SystemName=\"Test.Unchecked\" AccessRight=\"Right.Unchecked\" />"
                + "<CommandInfo ComponentName=\"Syritia.Tests.UI.RulesUIFramework\" SystemName=\"Test.Shared\" />"
                + "<CommandInfo ComponentName=\"Syritia.Tests.UI.RulesUIFramework\" SystemName=\"Test.Shared\" WindowContexts=\"OutputWindow\" />"
                + "</Syritia.UIFramework.Commands>"
                + Menu("<MenuItem DisplayName=\"#&amp;File\" MergeOrder=\"1000\"><MenuItem CommandName=\"File.Open\" MergeOrder=\"100\" /><MenuItem CommandName=\"File.Exit\" MergeOrder=\"700\" /></MenuItem>"
                    + "<MenuItem DisplayName=\"#&amp;Help\" MergeOrder=\"20000\"><MenuItem CommandName=\"Help.Info\" MergeOrder=\"100\" /></MenuItem>")
                + Toolbar("<Toolbar SystemName=\"Standard\" DisplayName=\"#Standard\"><Button>File.Open</Button><Button>File.Save</Button></Toolbar>")
                + "</configuration>");

            // An add-on, as a later part brings its menus and toolbars.
            File.WriteAllText(Path.Combine(this.folder, "App.exe.Project.config"), "<?xml version=\"1.0\" encoding=\"utf-8\"?><configuration>"
                + Menu("<MenuItem DisplayName=\"#&amp;File\" MergeOrder=\"1000\"><MenuItem CommandName=\"File.Close\" MergeOrder=\"150\" /><MenuItem CommandName=\"File.Exit\" MergeOrder=\"700\" /></MenuItem>"
                    + "<MenuItem DisplayName=\"#&amp;Project\" MergeOrder=\"1500\"><MenuItem CommandName=\"Project.Build\" /></MenuItem>")
                + Toolbar("<Toolbar SystemName=\"Standard\" DisplayName=\"#Standard\"><Button MergeOrder=\"1500\">Project.Build</Button><Button>File.Save</Button></Toolbar>"
                    + "<Toolbar SystemName=\"Project\" DisplayName=\"#Project\"><Button>Project.Build</Button></Toolbar>")
                + "</configuration>");
            // `Init` must follow construction; only after it can components such as
            // `RulesUIFramework` be fetched by name.
            this.framework = new SyritiaComponentFramework(appConfig, window.UserConfig);
            this.framework.Init();
        }

        /// <summary>
        /// Wraps menu item XML in the menu section and its `MenuDefinition` element, so both config
        /// files share one section layout.
        /// </summary>
        private static string Menu(string items)
        {
            return "<Syritia.UIFramework.Menu type=\"Syritia.UIFramework.MenuConfiguration, Syritia.UIFramework\"><MenuDefinition>" + items + "</MenuDefinition></Syritia.UIFramework.Menu>";
        }

        /// <summary>
        /// Wraps toolbar XML in the toolbar section; each `Toolbar` element inside is merged with
        /// others of the same `SystemName`.
        /// </summary>
        private static string Toolbar(string toolbars)
        {
            return "<Syritia.UIFramework.Toolbar type=\"Syritia.UIFramework.ToolbarConfiguration, Syritia.UIFramework\">" + toolbars + "</Syritia.UIFramework.Toolbar>";
        }

        /// <summary>
        /// Looks the component up by its configured name on every access and casts it, giving the
        /// instance the framework built from the `Component` entry.
        /// </summary>
        private RulesUIFramework UIFramework
        {
            get { return (RulesUIFramework)this.framework.GetComponent("Syritia.Tests.UI.RulesUIFramework"); }
        }

        /// <summary>
        /// xUnit calls this after each test; the recursive delete also removes any workspace file
        /// the docking test wrote.
        /// </summary>
        public void Dispose()
        {
            Directory.Delete(this.folder, true);
        }

        [Fact]
        public void ACommandsStateComesFromTheCommandAndTheUsersRightsTakeOnlyItsEnabledBit()
        {
            // Every command's own state is `Enabled | Checked`, so any difference in the results
            // comes from the user's rights or the window context.
            var commands = new CommandManager(this.framework);
            CommandStates state = CommandStates.Enabled | CommandStates.Checked;
            // The lowercase name still finds `Test.Toggle`, so the lookup does not depend on case.
            Assert.Equal(state, commands.GetCommandState("test.toggle", null, null));
            // `Right.Denied` makes `HasRight` return false, which clears only the `Enabled` bit
            // and leaves `Checked`.
            Assert.Equal(CommandStates.Checked, commands.GetCommandState("Test.Guarded", null, null));
            Assert.Equal(state, commands.GetCommandState("Test.InOutput", "OutputWindow", null));
            // `Test.InOutput` is installed only for the `OutputWindow` context, so asking for it
            // in another context fails just as an unknown name does.
            Assert.Throws<SyritiaCommandNotInstalledException>(() => commands.GetCommandState("Test.InOutput", "PropertyView", null));
            Assert.Throws<SyritiaCommandNotInstalledException>(() => commands.GetCommandState("No.Such", null, null));
        }

        [Fact]
        public void ACommandWhoseRightCannotBeCheckedIsNotEnabled()
        {
            var commands = new CommandManager(this.framework);
            // `RulesRights` throws `ArgumentException` for this right; the expected `Checked`-only
            // state shows the failure is treated like a denied right rather than passed on.
            Assert.Equal(CommandStates.Checked, commands.GetCommandState("Test.Unchecked", null, null));
        }

        [Fact]
        public void ACommandRegisteredTwiceRunsInTheGlobalContext()
        {
            var commands = new CommandManager(this.framework);
            // `Test.Shared` has two `CommandInfo` entries, one global and one for `OutputWindow`.
            CommandInfo shared = commands.GetCommandInfo("Test.Shared");
            // The empty string is the global context, and the command must be available there.
            Assert.True(shared.IsAvailable(string.Empty));
            // `Executed` is static, so it is reset before counting; otherwise runs from other
            // tests would be added in.
            RulesUIFramework.Executed = 0;
            shared.Execute(string.Empty, null);
            // A count of exactly 1 shows that the two registrations do not both run.
            Assert.Equal(1, RulesUIFramework.Executed);
        }

        [Fact]
        public void MenuListsAreCopiedAndClonedFromTheirReadOnlyWrappers()
        {
            var menu = new SyritiaMenuItemCollection(new[] { new SyritiaMenuItem { CommandName = "File.Open" } });
            SyritiaMenuItemCollection wrapper = SyritiaMenuItemCollection.ReadOnly(menu);
            // Copying through the constructor from a read-only wrapper must yield the wrapped
            // items.
            Assert.Equal("File.Open", new SyritiaMenuItemCollection(wrapper)[0].CommandName);
            Assert.Equal("File.Open", ((SyritiaMenuItemCollection)wrapper.Clone())[0].CommandName);

            var items = new ContextMenuItemCollectionConfiguration();
            items.Add(new ContextMenuItemConfiguration());
            // The synchronized wrapper serves for `Clone` and the copy constructor the way the
            // read-only wrapper does above.
            ContextMenuItemCollectionConfiguration items2 = ContextMenuItemCollectionConfiguration.Synchronized(items);
            Assert.Equal(1, new ContextMenuItemCollectionConfiguration(items2).Count);
            // `Assert.Same` pins `Clone` as a shallow copy: the clone holds the original item
            // objects.
            Assert.Same(items[0], ((ContextMenuItemCollectionConfiguration)items2.Clone())[0]);
        }

        [Fact]
        public void MenuListsKeepTheirItemsThroughSerialization()
        {
            var items = new ContextMenuItemCollectionConfiguration();
            items.Add(new ContextMenuItemConfiguration { CommandName = "Edit.Copy" });
            var menu = new SyritiaMenuItemCollection(new[] { new SyritiaMenuItem { CommandName = "File.Open" } });
            var formatter = new BinaryFormatter();
            // Both collections go into one stream one after the other; the position is reset once
            // and they are read back in the same order.
            using (var stream = new MemoryStream())
            {
                formatter.Serialize(stream, items);
                formatter.Serialize(stream, menu);
                stream.Position = 0;
                Assert.Equal("Edit.Copy", ((ContextMenuItemCollectionConfiguration)formatter.Deserialize(stream))[0].CommandName);
                Assert.Equal("File.Open", ((SyritiaMenuItemCollection)formatter.Deserialize(stream))[0].CommandName);
            }
        }

        [Fact]
        public void MenusOfAllConfigurationsMergeByOrderAndTheSecondSameCommandIsDropped()
        {
            // Top-level items from both files merge by `MergeOrder`: `File` 1000 (in both),
            // `Project` 1500, `Help` 20000, giving `File`, `Project`, `Help`.
            MenuConfiguration menu = this.UIFramework.MergedMenu;
            Assert.Equal(new[] { "#&File", "#&Project", "#&Help" }, menu.MenuItems.Cast<SyritiaMenuItem>().Select(item => item.DisplayName));
            // `File` children sort to `Open` 100, `Close` 150, `Exit` 700; the add-on's second
            // `File.Exit` is dropped rather than listed twice.
            Assert.Equal(new[] { "File.Open", "File.Close", "File.Exit" }, menu.MenuItems.Cast<SyritiaMenuItem>().First().MenuItems.Cast<SyritiaMenuItem>().Select(item => item.CommandName));
        }

        [Fact]
        public void ToolbarsOfTheSameNameMergeByOrderWithoutDoubleButtons()
        {
            // The two `Standard` toolbars merge into one, and the add-on's `Project` toolbar
            // follows it as a new toolbar.
            ToolbarConfiguration[] toolbars = this.UIFramework.MergedToolbars;
            Assert.Equal(new[] { "Standard", "Project" }, toolbars.Select(toolbar => toolbar.SystemName));
            // The add-on's `Project.Build` with `MergeOrder` 1500 lands between `File.Open` and
            // `File.Save`, and its repeated `File.Save` is dropped.
            Assert.Equal(new[] { "File.Open", "Project.Build", "File.Save" }, toolbars[0].Buttons.Cast<ToolbarButtonConfiguration>().Select(button => button.CommandName));
        }

        [Fact]
        public void TheDockingLayoutIsSavedToItsFileAndLoadedFromIt()
        {
            string file = Path.Combine(this.folder, "Design.Workspace");
            using (var form = new Form())
            {
                // The first form saves a layout with the output panel hidden and the properties
                // panel widened from 200 to 250.
                var docking = new DockingManager { HostForm = form };
                var output = new Panel { Name = "Output" };
                var properties = new Panel { Name = "Properties" };
                docking.DockControl(output, form, DockingStyle.Bottom, 120);
                docking.DockControl(properties, form, DockingStyle.Right, 200);
                docking.SetDockVisibility(output, false);
                docking.SetControlSize(properties, new Size(250, 10));
                docking.SaveDockState(new AppStateSerializer(SerializeMode.BinaryFile, file));
            }

            using (var form = new Form())
            {
                // A fresh form docks panels with the same names and starting sizes, so the loaded
                // state must restore what the first form changed.
                var docking = new DockingManager { HostForm = form };
                var output = new Panel { Name = "Output" };
                var properties = new Panel { Name = "Properties" };
                docking.DockControl(output, form, DockingStyle.Bottom, 120);
                docking.DockControl(properties, form, DockingStyle.Right, 200);
                // Loading from a file that was never saved returns false rather than throwing.
                Assert.False(docking.LoadDockState(new AppStateSerializer(SerializeMode.BinaryFile, Path.Combine(this.folder, "Other.Workspace"))));
                Assert.True(docking.LoadDockState(new AppStateSerializer(SerializeMode.BinaryFile, file)));
                Assert.False(docking.GetDockVisibility(output));
                Assert.True(docking.GetDockVisibility(properties));
                // The docked panel sits two levels below its dock host; that host's width must be
                // the 250 set before saving, not the 200 used at docking.
                Assert.Equal(250, properties.Parent.Parent.Width);
            }

            // A new serializer on the same path, flushed with nothing written to it, must leave no
            // `.bin` file behind.
            new AppStateSerializer(SerializeMode.BinaryFile, file).FlushSerializer();
            Assert.False(File.Exists(file + ".bin"));
        }
    }

    /// <summary>The UI framework's merging, without a window, and five commands whose state is Enabled and Checked and that count their runs.</summary>
    public sealed class RulesUIFramework : Framework
    {
        /// <summary>
        /// Counts `OnExecute` calls across all command instances; being static, it outlives any one
        /// framework.
        /// </summary>
        public static int Executed;

        public MenuConfiguration MergedMenu
        {
            get { return this.GetMergedMenuConfiguration(); }
        }

        public ToolbarConfiguration[] MergedToolbars
        {
            get { return this.GetMergedToolbarConfigurations(); }
        }

        /// <summary>
        /// Builds new command objects on each read, one for each `SystemName` that `App.exe.config`
        /// registers under this component.
        /// </summary>
        public override IEnumerable Commands
        {
            get { return new[] { "Test.Toggle", "Test.Guarded", "Test.InOutput", "Test.Unchecked", "Test.Shared" }.Select(name => new CheckedCommand { OriginalName = name }).ToArray(); }
        }

        /// <summary>
        /// Returns null because none of these tests opens an editor.
        /// </summary>
        protected override Syritia.UIFramework.Implementation.EditorFrame InternalOpenEditor(string systemName, Control editorControl)
        {
            return null;
        }

        private sealed class CheckedCommand : Command
        {
            /// <summary>
            /// Ignores the context and parameters, so the command's own state is the same in every
            /// window.
            /// </summary>
            public override CommandStates GetCommandState(object context, params object[] parameters)
            {
                return CommandStates.Enabled | CommandStates.Checked;
            }

            protected override void OnExecute(object context, params object[] parameters)
            {
                Executed++;
            }
        }
    }

    /// <summary>A user who holds every right but Right.Denied; Right.Unchecked cannot be checked.</summary>
    public sealed class RulesRights : SyritiaComponent, IAuthorizationService
    {
        /// <summary>
        /// The accessors store no handler, so subscribers are never notified.
        /// </summary>
        public event EventHandler<EventArgs> RightsChanged
        {
            add { }
            remove { }
        }

        /// <summary>
        /// Throws only for `Right.Unchecked`; every other right, `null` included, is granted unless
        /// it is `Right.Denied`.
        /// </summary>
        public bool HasRight(string accessRight, object context)
        {
            if (accessRight == "Right.Unchecked")
            {
                throw new ArgumentException("A right that cannot be checked.", "accessRight");
            }

            return accessRight != "Right.Denied";
        }

        public bool HasRight(string accessRight)
        {
            return this.HasRight(accessRight, null);
        }

        /// <summary>
        /// Returns the enum's default value for every right.
        /// </summary>
        public AccessLevel GetMinimumLevelForRight(string accessRight, object context)
        {
            return default(AccessLevel);
        }
    }
}
