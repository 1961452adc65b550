/*
 * Runs the main window's functions through its own menus, toolbars and dialogs. All tests share
 * one MainWindow fixture through the MainWindow collection, so each acts on the same live form and
 * sees what earlier tests left. Controls are touched only through window.Ui, which marshals the
 * call with Form.Invoke. Dialogs and context menus keep the UI thread busy while open, so Windows
 * Forms timers started beforehand tick on that thread, inspect the open form and close it. Tests
 * that change shared layout put it back, by toggling a bar twice, switching workspaces back or
 * restoring a field in finally.
 */
namespace Syritia.Tests.UI
{
    using System;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Reflection;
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
        /// <summary>
        /// The shared fixture, built once for the whole collection.
        /// </summary>
        private readonly MainWindow window;

        public MainWindowTests(MainWindow window)
        {
            this.window = window;
        }

        [Fact]
        public void TheMainWindowShowsMenusToolbarsStatusBarAndControlBars()
        {
            // The "&" mnemonic markers are stripped so labels compare as displayed.
            string[] menus = this.window.Ui(() => this.window.Form.MainMenuStrip.Items.Cast<ToolStripItem>().Select(i => i.Text.Replace("&", string.Empty)).ToArray());
            Assert.Equal(new[] { "File", "Edit", "View", "Device", "Tools", "Window", "Help" }, menus);
            // A single ToolStripPanel hosts the toolbars, and at least one toolbar must have
            // items.
            Assert.True(this.window.Ui(() => this.window.Form.Controls.OfType<ToolStripPanel>().Single().Controls.OfType<ToolStrip>().Any(t => t.Items.Count > 0)));
            Assert.True(this.window.Ui(() => this.window.Form.Controls["StatusBar"].Controls.Count > 0));
            Assert.IsType<Syritia.Views.OutputWindow2>(this.window.ControlBar("OutputWindow").Control);
            Assert.True(this.window.Ui(() => this.window.ControlBar("OutputWindow").Visible && this.window.ControlBar("PropertyView").Visible));
        }

        [Fact]
        public void HelpInfoShowsTheInfoPages()
        {
            string[] pages = null;
            // The dialog is modal; ClickMenu<TDialog> finds the InfoForm by polling while it is
            // open, runs the lambda, then closes it.
            this.window.ClickMenu<InfoForm>(
                info =>
                {
                    TabControl tabs = info.Controls.OfType<TabControl>().Single();
                    foreach (TabPage page in tabs.TabPages)
                    {
                        // Every tab is selected in turn, so each page has been shown before the
                        // page controls are read.
                        tabs.SelectedTab = page;
                    }

                    // The type name of each page's first control identifies the page.
                    pages = tabs.TabPages.Cast<TabPage>().Select(page => page.Controls[0].GetType().Name).ToArray();
                },
                "Help",
                "Info...");
            Assert.Equal(new[] { "LoadedAssembliesInfoPage", "LogFileInfoPage", "LimitsInfoPage" }, pages);
        }

        [Fact]
        public void TheDynamicUITestCommandCountsItsRunsInItsShownName()
        {
            // Finds a toolbar item by its exact text across all toolstrips; Single throws if none
            // or several match.
            Func<string, ToolStripItem> button = text => this.window.Form.Controls.OfType<ToolStripPanel>().Single().Controls.OfType<ToolStrip>().SelectMany(t => t.Items.Cast<ToolStripItem>()).Single(i => i.Text == text);
            // Each run is expected to rename the button with its run count: "Dynamic UI Test",
            // then "(1)", then "(2)".
            this.window.Ui(() => button("Dynamic UI Test").PerformClick());
            this.window.Ui(() => button("Dynamic UI Test (1)").PerformClick());
            Assert.NotNull(this.window.Ui(() => button("Dynamic UI Test (2)")));
        }
   
        [Fact]
        public void ToolsOptionsKeepsTheUILanguageForTheNextStart()
        {
            // The combo items are matched by their ToString against the native name of de-DE.
            string german = new CultureInfo("de-DE").NativeName;
            this.window.ClickMenu<OptionsForm>(
                options =>
                {
                    TreeView tree = options.Controls.OfType<TreeView>().Single();
                    Assert.Equal(new[] { "General", "Keyboard", "International Settings", "Workspaces" }, tree.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text));
                    // Index 2 of the first node's children is "International Settings", as
                    // asserted just before.
                    tree.SelectedNode = tree.Nodes[0].Nodes[2];
                    ComboBox languages = options.Controls.OfType<Panel>().SelectMany(p => p.Controls.OfType<InternationalSettingsOptionsPageControl>()).Single().Controls.OfType<ComboBox>().Single();
                    languages.SelectedItem = languages.Items.Cast<object>().Single(l => l.ToString() == german);
                    options.Controls.OfType<Button>().Single(b => b.Text == "OK").PerformClick();
                },
                "Tools",
                "Options...");
            // The choice is written to the user configuration file explicitly, so a second
            // framework can read it.
            var configuration = this.window.Service<ISyritiaConfigurationService>();
            ((ISyritiaConfigurationManagementService)configuration).SaveUserConfiguration();

            // The next start reads the user's configuration again and takes its UI language.
            string appConfig = Path.Combine(this.window.Folder, "Next.exe.config");
            // Only the framework itself starts: the components of the program stay with its first start.
            File.WriteAllText(appConfig, System.Text.RegularExpressions.Regex.Replace(File.ReadAllText(MainWindow.AppConfig),
                "<Component Type=\"(?!Syritia.ComponentFramework)", "<Component LoadOnDemand=\"true\" Type=\""));
            // Init of the second framework changes this thread's UI culture, which finally
            // restores so later tests on this thread are unaffected.
            CultureInfo culture = Thread.CurrentThread.CurrentUICulture;
            try
            {
                // This framework starts on the test thread, not the window's UI thread.
                new SyritiaComponentFramework(appConfig, this.window.UserConfig).Init();
                Assert.Equal("de-DE", Thread.CurrentThread.CurrentUICulture.Name);
            }
            finally
            {
                Thread.CurrentThread.CurrentUICulture = culture;
            }
        }

        [Fact]
        public void EnterCancelsAMessageBoxWhoseDefaultIsCancel()
        {
            // The timer ticks on the UI thread while Show below has not returned, and polls for
            // the box by its caption.
            var timer = new System.Windows.Forms.Timer { Interval = 300 };
            timer.Tick += delegate
            {
                // Ticks before the box appears find nothing and leave the timer running.
                Form box = Application.OpenForms.Cast<Form>().LastOrDefault(form => form.Visible && form.Text == "Unsaved");
                if (box != null)
                {
                    // Enter, as the focused button of the box gets it.
                    timer.Stop();
                    // ProcessDialogKey is protected, so reflection calls it on the focused
                    // control, as key dispatch would.
                    typeof(Control).GetMethod("ProcessDialogKey", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(box.ActiveControl, new object[] { Keys.Enter });
                }
            };
            this.window.Ui(timer.Start);
            // Show blocks the UI thread until the box closes; Cancel is both a button and the
            // default, and Enter must give Cancel.
            SyritiaMessageBoxResult result = this.window.Ui(() => this.window.Service<IMessageBox>().Show("Save the changes?", "Unsaved", SyritiaMessageBoxButton.YesNoCancel, SyritiaMessageBoxIcon.None, SyritiaMessageBoxResult.Cancel));
            // Disposed on the UI thread that created it.
            this.window.Ui(timer.Dispose);
            Assert.Equal(SyritiaMessageBoxResult.Cancel, result);
        }

        [Fact]
        public void ViewShowsAndHidesEachControlBar()
        {
            // Each pair holds the bar's system name and its View menu text.
            foreach (var bar in new[] { Tuple.Create("OutputWindow", "Output"), Tuple.Create("PropertyView", "Properties") })
            {
                // The first click hides the bar and the second shows it again, leaving the layout
                // as found; both bars start visible, as the first test checks.
                this.window.ClickMenu("View", bar.Item2);
                Assert.False(this.window.Ui(() => this.window.ControlBar(bar.Item1).Visible));
                this.window.ClickMenu("View", bar.Item2);
                Assert.True(this.window.Ui(() => this.window.ControlBar(bar.Item1).Visible));
            }
        }

        [Fact]
        public void AControlBarClassThatIsNoControlIsSkipped()
        {
            // The cast requires the service to be the StandardUIFramework implementation.
            var framework = (StandardUIFramework)this.window.Service<IUIFramework2>();
            FieldInfo configuration = typeof(StandardUIFramework).GetField("controlBarConfiguration", BindingFlags.NonPublic | BindingFlags.Instance);
            object configured = configuration.GetValue(framework);
            // The only configured class is System.Object, which is no Control, and creating the
            // bars for the right dock area must skip it.
            configuration.SetValue(framework, new[] { new StandardUIControlBarConfiguration { ClassName = typeof(object).AssemblyQualifiedName, SystemName = "NoControl", DefaultDockStyle = DockStyle.Right } });
            try
            {
                // The method is private, hence reflection; an exception in it would surface as
                // TargetInvocationException and fail the test.
                this.window.Ui(() => typeof(StandardUIFramework).GetMethod("CreateControlBarForArea", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(framework, new object[] { DockStyle.Right }));
            }
            finally
            {
                // Restored even on failure, since the framework belongs to the shared fixture.
                configuration.SetValue(framework, configured);
            }

            // The skipped class gets no frame in the dictionary.
            Assert.False(this.window.Service<IUIFramework2>().ControlBarFrameDictionary.ContainsKey("NoControl"));
        }

        [Fact]
        public void WindowArrangesTheEditors()
        {
            // Two text editors, captioned A and B, are opened on the UI thread; EndInit runs after
            // the caption is set.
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
                // Cascade leaves both children in normal state and hides the tab strip.
                Assert.Equal(new[] { FormWindowState.Normal, FormWindowState.Normal }, this.window.Ui(() => this.window.Form.MdiChildren.Select(c => c.WindowState).ToArray()));
                Assert.False(this.window.Ui(() => this.window.Form.Controls.OfType<TabControl>().Any(t => t.Visible)));
                this.window.ClickMenu("Window", "Tile Vertically");
                // Tiling vertically gives the two children two distinct left edges.
                Assert.Equal(2, this.window.Ui(() => this.window.Form.MdiChildren.Select(c => c.Left).Distinct().Count()));
                this.window.ClickMenu("Window", "Tabbed");
                // Tabbed mode shows one tab control with a page per editor; the captions are
                // sorted because the tab order is not checked.
                Assert.Equal(new[] { "A", "B" }, this.window.Ui(() => this.window.Form.Controls.OfType<TabControl>().Single().TabPages.Cast<TabPage>().Select(p => p.Text).OrderBy(t => t).ToArray()));
                this.window.ClickMenu("Window", "Untabbed");
                // Untabbed shows the active child maximized.
                Assert.Equal(FormWindowState.Maximized, this.window.Ui(() => this.window.Form.ActiveMdiChild.WindowState));
                // The Window menu lists the open editors numbered from 1 with their captions, and
                // choosing one activates it.
                this.window.ClickMenu("Window", "1 A");
                Assert.Equal("A", this.window.Ui(() => this.window.Form.ActiveMdiChild.Text));
                Assert.Equal(FormWindowState.Maximized, this.window.Ui(() => this.window.Form.ActiveMdiChild.WindowState));
            }
            finally
            {
                // Both editors are closed and tabbed mode is set again, even when an assert
                // failed.
                this.window.Ui(() => this.window.Service<IUIFramework2>().CloseEditors(editors));
                this.window.ClickMenu("Window", "Tabbed");
            }
        }

        [Fact]
        public void EachWorkspaceKeepsItsOwnLayout()
        {
            // Workspace entries are numbered; Diagnosis starts without the property view.
            this.window.ClickMenu("View", "Workspaces", "2 Diagnosis");
            Assert.False(this.window.Ui(() => this.window.ControlBar("PropertyView").Visible));
            // Output is toggled in Diagnosis only, and the switch back shows that Design kept both
            // bars.
            this.window.ClickMenu("View", "Output");
            this.window.ClickMenu("View", "Workspaces", "1 Design");
            Assert.True(this.window.Ui(() => this.window.ControlBar("OutputWindow").Visible && this.window.ControlBar("PropertyView").Visible));
            this.window.ClickMenu("View", "Workspaces", "2 Diagnosis");
            // Back in Diagnosis the output is still hidden, so each workspace kept its own layout;
            // the last toggle and switch restore the starting state.
            Assert.False(this.window.Ui(() => this.window.ControlBar("OutputWindow").Visible));
            this.window.ClickMenu("View", "Output");
            this.window.ClickMenu("View", "Workspaces", "1 Design");
            Assert.True(this.window.Ui(() => this.window.ControlBar("OutputWindow").Visible));
        }

        [Fact]
        public void ResettingAWorkspaceBringsBackItsStartLayout()
        {
            // Hides the output in the active workspace, so that the reset has something to bring
            // back.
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
            // Written into the fixture folder, which is deleted with it.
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
            // Clipboard calls go through the UI thread, which runs in the single-threaded
            // apartment.
            string copied = this.window.Ui(() => Clipboard.GetText());
            Assert.Contains("The first message", copied);
            Assert.Contains("The second message", copied);
            this.window.ClickMenu<Form>(
                save =>
                {
                    // The first combo box that accepts typed text takes the file path.
                    save.Controls.OfType<ComboBox>().First(c => c.DropDownStyle != ComboBoxStyle.DropDownList).Text = csv;
                    save.Controls.OfType<Button>().Single(b => b.Text == "Save").PerformClick();
                },
                "Edit",
                "Export to CSV...");
            Assert.Contains("The second message", File.ReadAllText(csv));
            // The clipboard is cleared before copying again, so an empty result shows that the
            // copy found no messages rather than leftover text.
            this.window.ClickMenu("Edit", "Clear");
            this.window.Ui(Clipboard.Clear);
            this.window.ClickMenu("Edit", "Copy All");
            Assert.Equal(string.Empty, this.window.Ui(() => Clipboard.GetText()));
        }

        [Fact]
        public void TheOutputWindowsContextMenuOffersItsCommandsAsTheEditMenuDoes()
        {
            string[] enabled = null;
            this.ShowContextMenuOnAMessage(menu =>
            {
                // Collects the enabled entries, skipping separators and stripping "&", for the
                // ordered compare below.
                enabled = menu.Items.Cast<ToolStripItem>().Where(item => item.Enabled && !(item is ToolStripSeparator)).Select(item => item.Text.Replace("&", string.Empty)).ToArray();
                // Copy All from the context menu must fill the clipboard as the Edit menu command
                // does.
                menu.Items.Cast<ToolStripItem>().First(item => item.Text.Replace("&", string.Empty) == "Copy All").PerformClick();
            });
            Assert.Equal(new[] { "Copy", "Copy All", "Clear", "Clear All Pages", "Export to CSV..." }, enabled);
            Assert.Contains("A message to right-click", this.window.Ui(() => Clipboard.GetText()));
        }

        [Fact]
        public void AContextMenuEndsWhenTheUserClicksElsewhere()
        {
            bool open = true;
            this.ShowContextMenuOnAMessage(menu =>
            {
                // The click on the menu bar as the message loop passes it on.
                Message click = Message.Create(this.window.Form.MainMenuStrip.Handle, 0x201, IntPtr.Zero, (IntPtr)0x00080008);
                // Application.FilterMessage passes the click through the registered message
                // filters, as the loop does before dispatch, and the menu is expected to close
                // from that alone.
                Application.FilterMessage(ref click);
                // Read inside inspect, before ShowContextMenuOnAMessage closes the menu itself.
                open = menu.Visible;
            });
            Assert.False(open);
        }

        /// <summary>
        /// Opens the output window's context menu on a new message, as the menu key does; inspect
        /// runs while it is open, and the menu is closed after it if still open.
        /// </summary>
        private void ShowContextMenuOnAMessage(Action<ContextMenuStrip> inspect)
        {
            this.window.Ui(() =>
            {
                // A new message gives the page a known row to select.
                this.window.Service<IMessageLogs2>().GetMessageLog("General").Message("A message to right-click", MessageSeverity.Info);
                this.window.ControlBar("OutputWindow").Activate();
            });
            Thread.Sleep(500); // the page shows new messages at most five times a second
            // The filter records the first ContextMenuStrip that receives a window message, so the
            // timer can find the open menu.
            var finder = new MenuFinder();
            Exception error = null;
            // The timer and the filter are removed right after OnKeyDown returns, so inspect can
            // run only while the key press is still being handled.
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += delegate
            {
                if (finder.Menu != null)
                {
                    timer.Stop();
                    try
                    {
                        inspect(finder.Menu);
                    }
                    catch (Exception ex)
                    {
                        error = ex;
                    }

                    // Closed after inspect even when inspect threw; the error is rethrown on the
                    // test thread afterwards.
                    finder.Menu.Close();
                }
            };
            this.window.Ui(() =>
            {
                var output = (Syritia.Views.OutputWindow2)this.window.ControlBar("OutputWindow").Control;
                output.BringToFront("General");
                var page = (ListView)output.GetTopMostMessageView();
                // Selects the last row holding the new message, so the menu's commands act on it.
                page.Items.Cast<ListViewItem>().Last(item => item.SubItems.Cast<ListViewItem.ListViewSubItem>().Any(text => text.Text.Contains("A message to right-click"))).Selected = true;
                Application.AddMessageFilter(finder);
                timer.Start();
                // OnKeyDown with the Apps key opens the context menu as the keyboard does; it is
                // protected, hence reflection.
                typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(page, new object[] { new KeyEventArgs(Keys.Apps) });
                Application.RemoveMessageFilter(finder);
                timer.Dispose();
            });
            if (error != null)
            {
                throw error;
            }
        }

        /// <summary>Finds the context menu that is open by the messages to its window.</summary>
        private sealed class MenuFinder : IMessageFilter
        {
            public ContextMenuStrip Menu { get; private set; }

            public bool PreFilterMessage(ref Message m)
            {
                // Keeps the first match, so later messages to other windows do not replace it;
                // returning false lets every message pass on.
                this.Menu = this.Menu ?? Control.FromHandle(m.HWnd) as ContextMenuStrip;
                return false;
            }
        }
    }
}
