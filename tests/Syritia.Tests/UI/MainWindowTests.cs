namespace Syritia.Tests.UI
{
    using System;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using System.Windows.Forms;
    using Syritia.Components;
    using Syritia.StandardUI;
    using Syritia.UIFramework;
    using Xunit;

    /// <summary>
    /// The jobs of the main window, run as the user runs them: through its menus.
    /// </summary>
    [Collection("MainWindow")]
    public class MainWindowTests
    {
        private readonly MainWindow window;

        public MainWindowTests(MainWindow window)
        {
            this.window = window;
        }

        [Fact]
        public void TheMainWindowShowsMenusToolbarsStatusBarAndControlBars()
        {
            string[] menus = this.window.Ui(() => this.window.Form.MainMenuStrip.Items.Cast<ToolStripItem>().Select(i => i.Text.Replace("&", string.Empty)).ToArray());
            Assert.Equal(new[] { "File", "Edit", "View", "Device", "Tools", "Window", "Help" }, menus);
            Assert.True(this.window.Ui(() => this.window.Form.Controls.OfType<ToolStripPanel>().Single().Controls.OfType<ToolStrip>().Any(t => t.Items.Count > 0)));
            Assert.True(this.window.Ui(() => this.window.Form.Controls["StatusBar"].Controls.Count > 0));
            Assert.IsType<Syritia.Views.OutputWindow2>(this.window.ControlBar("OutputWindow").Control);
            Assert.True(this.window.Ui(() => this.window.ControlBar("OutputWindow").Visible && this.window.ControlBar("PropertyView").Visible));
        }

        [Fact]
        public void HelpInfoShowsTheInfoPages()
        {
            string[] pages = null;
            this.window.ClickMenu<InfoForm>(
                info =>
                {
                    TabControl tabs = info.Controls.OfType<TabControl>().Single();
                    foreach (TabPage page in tabs.TabPages)
                    {
                        tabs.SelectedTab = page;
                    }

                    pages = tabs.TabPages.Cast<TabPage>().Select(page => page.Controls[0].GetType().Name).ToArray();
                },
                "Help",
                "Info...");
            Assert.Equal(new[] { "LoadedAssembliesInfoPage", "LogFileInfoPage", "LimitsInfoPage" }, pages);
        }
   
        [Fact]
        public void ToolsOptionsKeepsTheUILanguageForTheNextStart()
        {
            string german = new CultureInfo("de-DE").NativeName;
            this.window.ClickMenu<OptionsForm>(
                options =>
                {
                    TreeView tree = options.Controls.OfType<TreeView>().Single();
                    Assert.Equal(new[] { "General", "Keyboard", "International Settings", "Workspaces" }, tree.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text));
                    tree.SelectedNode = tree.Nodes[0].Nodes[2];
                    ComboBox languages = options.Controls.OfType<Panel>().SelectMany(p => p.Controls.OfType<InternationalSettingsOptionsPageControl>()).Single().Controls.OfType<ComboBox>().Single();
                    languages.SelectedItem = languages.Items.Cast<object>().Single(l => l.ToString() == german);
                    options.Controls.OfType<Button>().Single(b => b.Text == "OK").PerformClick();
                },
                "Tools",
                "Options...");
            var configuration = this.window.Service<ISyritiaConfigurationService>();
            ((ISyritiaConfigurationManagementService)configuration).SaveUserConfiguration();

            // The next start reads the user's configuration again and takes its UI language.
            string appConfig = Path.Combine(this.window.Folder, "Next.exe.config");
            // Only the framework itself starts: the components of the program stay with its first start.
            File.WriteAllText(appConfig, System.Text.RegularExpressions.Regex.Replace(File.ReadAllText(MainWindow.AppConfig),
                "<Component Type=\"(?!Syritia.ComponentFramework)", "<Component LoadOnDemand=\"true\" Type=\""));
            CultureInfo culture = Thread.CurrentThread.CurrentUICulture;
            try
            {
                new SyritiaComponentFramework(appConfig, this.window.UserConfig).Init();
                Assert.Equal("de-DE", Thread.CurrentThread.CurrentUICulture.Name);
            }
            finally
            {
                Thread.CurrentThread.CurrentUICulture = culture;
            }
        }

        [Fact]
        public void ViewShowsAndHidesEachControlBar()
        {
            foreach (var bar in new[] { Tuple.Create("OutputWindow", "Output"), Tuple.Create("PropertyView", "Properties") })
            {
                this.window.ClickMenu("View", bar.Item2);
                Assert.False(this.window.Ui(() => this.window.ControlBar(bar.Item1).Visible));
                this.window.ClickMenu("View", bar.Item2);
                Assert.True(this.window.Ui(() => this.window.ControlBar(bar.Item1).Visible));
            }
        }

        [Fact]
        public void WindowArrangesTheEditors()
        {
            IEditorFrame2[] editors = this.window.Ui(() => new[] { "A", "B" }.Select(caption =>
            {
                IEditorFrame2 editor = this.window.Service<IUIFramework2>().OpenEditorWindow(".txt", new TextBox { Multiline = true });
                editor.Caption = caption;
                editor.EndInit();
                return editor;
            }).ToArray());
            try
            {
                this.window.ClickMenu("Window", "Cascade");
                Assert.Equal(new[] { FormWindowState.Normal, FormWindowState.Normal }, this.window.Ui(() => this.window.Form.MdiChildren.Select(c => c.WindowState).ToArray()));
                Assert.False(this.window.Ui(() => this.window.Form.Controls.OfType<TabControl>().Any(t => t.Visible)));
                this.window.ClickMenu("Window", "Tile Vertically");
                Assert.Equal(2, this.window.Ui(() => this.window.Form.MdiChildren.Select(c => c.Left).Distinct().Count()));
                this.window.ClickMenu("Window", "Tabbed");
                Assert.Equal(new[] { "A", "B" }, this.window.Ui(() => this.window.Form.Controls.OfType<TabControl>().Single().TabPages.Cast<TabPage>().Select(p => p.Text).OrderBy(t => t).ToArray()));
                this.window.ClickMenu("Window", "Untabbed");
                Assert.Equal(FormWindowState.Maximized, this.window.Ui(() => this.window.Form.ActiveMdiChild.WindowState));
                this.window.ClickMenu("Window", "1 A");
                Assert.Equal("A", this.window.Ui(() => this.window.Form.ActiveMdiChild.Text));
                Assert.Equal(FormWindowState.Maximized, this.window.Ui(() => this.window.Form.ActiveMdiChild.WindowState));
            }
            finally
            {
                this.window.Ui(() => this.window.Service<IUIFramework2>().CloseEditors(editors));
                this.window.ClickMenu("Window", "Tabbed");
            }
        }

        [Fact]
        public void EachWorkspaceKeepsItsOwnLayout()
        {
            this.window.ClickMenu("View", "Workspaces", "2 Diagnosis");
            Assert.False(this.window.Ui(() => this.window.ControlBar("PropertyView").Visible));
            this.window.ClickMenu("View", "Output");
            this.window.ClickMenu("View", "Workspaces", "1 Design");
            Assert.True(this.window.Ui(() => this.window.ControlBar("OutputWindow").Visible && this.window.ControlBar("PropertyView").Visible));
            this.window.ClickMenu("View", "Workspaces", "2 Diagnosis");
            Assert.False(this.window.Ui(() => this.window.ControlBar("OutputWindow").Visible));
            this.window.ClickMenu("View", "Output");
            this.window.ClickMenu("View", "Workspaces", "1 Design");
            Assert.True(this.window.Ui(() => this.window.ControlBar("OutputWindow").Visible));
        }

        [Fact]
        public void ResettingAWorkspaceBringsBackItsStartLayout()
        {
            this.window.ClickMenu("View", "Output");
            Assert.False(this.window.Ui(() => this.window.ControlBar("OutputWindow").Visible));
            this.window.Ui(() =>
            {
                var workspaces = this.window.Service<IWorkspaceManagement>();
                workspaces.ResetWorkspace(workspaces.ActiveWorkspace);
            });
            Assert.True(this.window.Ui(() => this.window.ControlBar("OutputWindow").Visible));
        }

        [Fact]
        public void TheOutputWindowCopiesClearsAndExportsItsMessages()
        {
            string csv = Path.Combine(this.window.Folder, "messages.csv");
            this.window.Ui(() =>
            {
                IMessageLog2 log = this.window.Service<IMessageLogs2>().GetMessageLog("General");
                log.Message("The first message", MessageSeverity.Error);
                log.Message("The second message", MessageSeverity.Info);
                this.window.ControlBar("OutputWindow").Activate();
            });
            Thread.Sleep(500); // the page shows new messages at most five times a second
            this.window.ClickMenu("Edit", "Copy All");
            string copied = this.window.Ui(() => Clipboard.GetText());
            Assert.Contains("The first message", copied);
            Assert.Contains("The second message", copied);
            this.window.ClickMenu<Form>(
                save =>
                {
                    save.Controls.OfType<ComboBox>().First(c => c.DropDownStyle != ComboBoxStyle.DropDownList).Text = csv;
                    save.Controls.OfType<Button>().Single(b => b.Text == "Save").PerformClick();
                },
                "Edit",
                "Export to CSV...");
            Assert.Contains("The second message", File.ReadAllText(csv));
            this.window.ClickMenu("Edit", "Clear");
            this.window.Ui(Clipboard.Clear);
            this.window.ClickMenu("Edit", "Copy All");
            Assert.Equal(string.Empty, this.window.Ui(() => Clipboard.GetText()));
        }
    }
}
