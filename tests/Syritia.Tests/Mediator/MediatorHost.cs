namespace Syritia.Tests.Mediator
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using System.Windows.Forms;
    using Syritia.Components;
    using Syritia.StandardUI;
    using Syritia.Fdt.Container;
    using Syritia.Fdt.Mediator;
    using Syritia.Fdt.UI.Controls;
    using Syritia.UIFramework;
    using Syritia.UserManagement;
    using Syncfusion.Windows.Forms.Tools;
    using Xunit;

    /// <summary>
    /// The FDT mediator as a program joins it: the component framework with the standard UI, the
    /// output window, the user management, the project store and the mediator with its two tree
    /// control bars, from a configuration of the test's own (the DTM catalog filter and the
    /// deactivated menu entries filled), on a UI thread, in an application domain of its own (the
    /// standard UI has one main form per domain). At start-up the user "admin" (engineer and
    /// administrator) is made and logs in, which makes the mediator open its start project.
    /// </summary>
    public sealed class MediatorHost : MarshalByRefObject, IDisposable
    {
        public const string FilteredProgId = "Las.FDT.Filtered";
        public const string DeactivatedProgId = "Las.FDT.RS6045DTM";
        private readonly ManualResetEvent shown = new ManualResetEvent(false);
        private readonly Thread thread;
        private Exception startError;

        public MediatorHost()
        {
            this.Folder = Path.Combine(Path.GetTempPath(), "fdtm" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(this.Folder);

            string config = Path.Combine(this.Folder, "App.exe.config");
            File.WriteAllText(config, this.Configuration());
            string userConfig = Path.Combine(this.Folder, "User.config");
            File.WriteAllText(userConfig, "<?xml version=\"1.0\" encoding=\"utf-8\"?><configuration />");
            this.thread = new Thread(() => this.Run(config, userConfig)) { IsBackground = true };
            this.thread.SetApartmentState(ApartmentState.STA);
            this.thread.Start();
            if (!this.shown.WaitOne(120000) || this.startError != null)
            {
                throw new InvalidOperationException("The framework did not start: " + this.startError);
            }
        }

        /// <summary>The host in a new application domain of the output folder.</summary>
        public static MediatorHost Create()
        {
            AppDomain domain = AppDomain.CreateDomain("FdtMediator", null, new AppDomainSetup { ApplicationBase = AppDomain.CurrentDomain.BaseDirectory });
            return (MediatorHost)domain.CreateInstanceAndUnwrap(typeof(MediatorHost).Assembly.FullName, typeof(MediatorHost).FullName);
        }

        public override object InitializeLifetimeService()
        {
            return null;
        }

        private string Folder { get; set; }

        /// <summary>The program's data shared by its users (the DTM catalog), a folder that does not exist at first.</summary>
        private string ProgramData
        {
            get { return Path.Combine(this.Folder, "ProgramData"); }
        }

        private SyritiaComponentFramework Framework { get; set; }

        private Form Form { get; set; }

        private FdtMediator Mediator
        {
            get { return (FdtMediator)this.Service<IFdtMediator2>(); }
        }

        private ISyritiaFdtContainer Container
        {
            get { return (ISyritiaFdtContainer)((IServiceProvider)this.Mediator).GetService(typeof(ISyritiaFdtContainer)); }
        }

        /// <summary>The device of the last <see cref="NewProjectWithDevice"/>.</summary>
        private IDtmProxy Device { get; set; }

        public bool IsProjectOpen
        {
            get { return this.Ui(() => this.Mediator.IsProjectOpen); }
        }

        public bool IsDemoVersion
        {
            get { return this.Mediator.IsDemoVersion(); }
        }

        public UserLevel UserLevel
        {
            get { return this.Ui(() => this.Container.UserLevel); }
        }

        public DtmState DeviceState
        {
            get { return this.Ui(() => this.Device.DtmState); }
        }

        public string[] RecentFiles
        {
            get { return this.Ui(() => this.Mediator.RecentFiles.ToArray()); }
        }

        /// <summary>The ProgIds of the user catalog after the catalog update that runs without a window.</summary>
        public string[] UpdateCatalogWithoutWindow()
        {
            return this.Ui(() =>
            {
                this.Mediator.SilentUpdateCatalog(true);
                return this.Container.DtmCatalog.DtmTypes.Where(d => d.IsUserCatalogObject).Select(d => d.ProgId).ToArray();
            });
        }

        /// <summary>
        /// As the program's /DtmCatalogUpdate: with no catalog folder yet, the update is due and runs
        /// without a window. True if it wrote the catalog file.
        /// </summary>
        public bool UpdateCatalogWithoutWindowIntoNewFolder()
        {
            if (Directory.Exists(this.ProgramData))
            {
                Directory.Delete(this.ProgramData, true);
            }

            return this.Ui(() =>
            {
                if (this.Mediator.IsNewDTMInstalled())
                {
                    this.Mediator.SilentUpdateCatalog(true);
                }

                return File.Exists(Path.Combine(this.ProgramData, "DTMCatalog.dat"));
            });
        }

        /// <summary>A new project with the communication DTM and the RS6045 below its channel.</summary>
        public void NewProjectWithDevice()
        {
            this.Ui(() =>
            {
                // The project in hand is dropped unsaved.
                this.Mediator.InteractiveMode = false;
                bool created = this.Mediator.NewProject();
                this.Mediator.InteractiveMode = true;
                if (!created)
                {
                    throw new InvalidOperationException("No new project.");
                }
                ISyritiaFdtContainer container = this.Container;
                var comm = (IDtmProxy)container.DtmCatalog.DtmTypes.Single(d => d.ProgId == "Las.FDT.StdCommDTM").Clone();
                container.AddChild(container.Project, comm);
                this.Device = (IDtmProxy)container.DtmCatalog.DtmTypes.Single(d => d.ProgId == "Las.FDT.RS6045DTM").Clone();
                container.AddChild((IFdtChannelProxy)comm.Children[0], this.Device);
            });
        }

        /// <summary>Saves the project through the project store (not the demo's disabled command); returns the file.</summary>
        public string SaveProjectFile(string name)
        {
            string path = Path.Combine(this.Folder, name + ".fdt");
            this.Ui(() => this.Service<IStorageHandler>().SaveProject(this.Container.SaveProject(), path));
            return path;
        }

        public bool OpenProject(string path)
        {
            return this.Ui(() => this.Mediator.OpenProject(path));
        }

        /// <summary>Makes the device and then the project the mediator's selected node; true if the framework's selection is then the project.</summary>
        public bool SelectDeviceThenProjectThroughTheMediator()
        {
            return this.Ui(() =>
            {
                this.Mediator.SelectedNode = this.Device;
                this.Mediator.SelectedNode = this.Container.Project;
                return ((SelectionObject)this.Service<IUIFramework2>().SelectedObject).SelectedObject == this.Container.Project;
            });
        }

        /// <summary>Closes the project without asking to save it.</summary>
        public bool CloseProject()
        {
            return this.Ui(() =>
            {
                this.Mediator.InteractiveMode = false;
                try
                {
                    return this.Mediator.CloseProject();
                }
                finally
                {
                    this.Mediator.InteractiveMode = true;
                }
            });
        }

        public CommandStates CanSave
        {
            get { return this.Ui(() => this.Mediator.CanExecuteSaveProjectCommand()); }
        }

        /// <summary>Prints the project's documentation (or the catalog); returns the text given to the printer.</summary>
        public string Print(bool catalog)
        {
            return this.Ui(() =>
            {
                if (catalog)
                {
                    var print = new PrintCatalog();
                    print.Print(this.Form, this.Mediator);
                    return print.Document;
                }

                var documentation = new PrintDocumentation();
                documentation.Print(this.Mediator, (IDtmProxy)this.Container.Project);
                return documentation.Document;
            });
        }

        /// <summary>Logs a user in, made with the engineer's and administrator's roles or with none.</summary>
        public bool LogIn(string name, bool engineer)
        {
            return this.Ui(() =>
            {
                var users = this.Service<IUserAdministration>();
                System.Security.Principal.IIdentity user = users.Users.FirstOrDefault(u => u.Name == name);
                if (user == null)
                {
                    user = users.CreateUser(name);
                    users.SetUserRoles(user, engineer ? users.Roles.ToList() : new System.Collections.Generic.List<IRole>());
                }

                return this.Service<IUserLogin>().Authenticate(name, string.Empty);
            });
        }

        /// <summary>The texts of a tree control bar's nodes, depth first, once it shows the text (or after 30 s).</summary>
        public string[] TreeTexts(string controlBar, string text)
        {
            DateTime end = DateTime.Now.AddSeconds(30);
            string[] texts;
            while (!(texts = this.Ui(() => Texts(this.Tree(controlBar).FdtTree.Root).ToArray())).Contains(text) && DateTime.Now < end)
            {
                Thread.Sleep(50);
            }

            return texts;
        }

        /// <summary>
        /// Makes a folder below the project in the project view (as its context menu's Add does), then
        /// drags the device from the resource view onto it: the events a mouse drag raises on the target
        /// (DragOver at the folder's node, then DragDrop) with the data the resource view puts on the
        /// drag. True if the project view took it.
        /// </summary>
        public bool DragDeviceToProjectView()
        {
            return this.Ui(() =>
            {
                // The project view's tab is brought up, as the user does to see where to drop.
                this.Service<IUIFramework2>().ControlBarFrameDictionary["FdtStructTree"].Activate();
                Application.DoEvents();
                FdtCommonTreeCtrl source = this.Tree("FdtTree");
                var target = (FdtStructTreeCtrl)this.Tree("FdtStructTree");
                TreeNodeAdv projectNode = Nodes(target.FdtTree.Root).First(n => n.Tag == this.Container.Project);
                var folder = new TreeNodeAdv();
                IVirtualNode folderNode = target.AddVirtualFolderNode(projectNode, folder);
                folder.Tag = folderNode;
                folder.Text = folderNode.Name;
                projectNode.Nodes.Add(folder);
                projectNode.Expand();
                Application.DoEvents();

                TreeNodeAdv sourceNode = Nodes(source.FdtTree.Root).First(n => n.Tag == this.Device);
                var data = new DataObject(typeof(FdtTreeDragDropItemArgs).FullName, new FdtTreeDragDropItemArgs(source, this.Device, sourceNode));
                System.Drawing.Rectangle bounds = folder.Bounds;
                System.Drawing.Point point = target.FdtTree.PointToScreen(new System.Drawing.Point(bounds.Left + (bounds.Width / 2), bounds.Top + (bounds.Height / 2)));
                var drag = new DragEventArgs(data, 0, point.X, point.Y, DragDropEffects.Copy | DragDropEffects.Move, DragDropEffects.None);
                Raise(target, "fdtTree_DragOver", drag);
                if (drag.Effect == DragDropEffects.None)
                {
                    return false;
                }

                Raise(target, "fdtTree_DragDrop", drag);
                return true;
            });
        }

        /// <summary>A text dragged (as from another program) over the project's node in a tree control bar; returns the drop effect that the tree sets.</summary>
        public DragDropEffects DragTextOver(string controlBar)
        {
            return this.Ui(() =>
            {
                this.Service<IUIFramework2>().ControlBarFrameDictionary[controlBar].Activate();
                Application.DoEvents();
                FdtCommonTreeCtrl tree = this.Tree(controlBar);
                System.Drawing.Rectangle bounds = Nodes(tree.FdtTree.Root).First(n => n.Tag == this.Container.Project).Bounds;
                System.Drawing.Point point = tree.FdtTree.PointToScreen(new System.Drawing.Point(bounds.Left + (bounds.Width / 2), bounds.Top + (bounds.Height / 2)));
                var drag = new DragEventArgs(new DataObject(DataFormats.Text, "RS6045"), 0, point.X, point.Y, DragDropEffects.Copy | DragDropEffects.Move, DragDropEffects.Copy);
                Raise(tree, "fdtTree_DragOver", drag);
                return drag.Effect;
            });
        }

        /// <summary>
        /// The device's DTM asks the user through the container's UserDialog, with the buttons and the
        /// default that it names; Enter answers the message box, as its focused button gets it. Returns
        /// the answer in the response.
        /// </summary>
        public string AnswerUserDialogWithEnter(string buttons, string defaultButton)
        {
            string message = "<FDT xmlns=\"x-schema:FDTUserMessageSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\"><FDTUserMessage messageType=\"messageQuestion\" messageButtons=\""
                + buttons + "\" messageDefault=\"" + defaultButton + "\" title=\"Asked\"><TextLine fdt:string=\"Go on?\" /></FDTUserMessage></FDT>";
            string tag = this.Ui(() => this.Device.SystemTag);
            IAsyncResult asked = this.Form.BeginInvoke((Func<string>)(() => ((SyritiaFdtContainer)this.Container).UserDialog(tag, message)));
            Form box = this.WaitForForm(f => f.Text == "Asked", "Asked");
            this.Ui(() => typeof(Control).GetMethod("ProcessDialogKey", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(box.ActiveControl, new object[] { Keys.Enter }));
            return System.Text.RegularExpressions.Regex.Match((string)this.Form.EndInvoke(asked), "resultMessage=\"(\\w+)\"").Groups[1].Value;
        }

        /// <summary>The device's DTM reports a state with a message, as through the container's SetDtmStateChangedEx; true if taken.</summary>
        public bool ReportDeviceState(string message)
        {
            return this.Ui(() => this.Container.SetDtmStateChangedEx(this.Device.SystemTag, "busy.ico", message));
        }

        /// <summary>The tooltip of the device's node in the resource view.</summary>
        public string DeviceHelpText
        {
            get { return this.Ui(() => Nodes(this.Tree("FdtTree").FdtTree.Root).First(n => n.Tag == this.Device).HelpText); }
        }

        /// <summary>
        /// Adds a second device below the first one's channel and drags both from the resource view into a
        /// new folder of the project view, then drags the first onto the lower edge of the second there (the
        /// events a mouse drag raises: DragOver, then DragDrop); returns the folder's devices in order then.
        /// </summary>
        public string[] MoveTheFirstDeviceBelowTheSecondInTheProjectView()
        {
            IDtmProxy second = this.Ui(() =>
            {
                var device = (IDtmProxy)this.Container.DtmCatalog.DtmTypes.Single(d => d.ProgId == "Las.FDT.RS6045DTM").Clone();
                this.Container.AddChild((IFdtChannelProxy)this.Device.Parent, device);
                return device;
            });
            this.TreeTexts("FdtTree", this.Ui(() => second.Name));
            return this.Ui(() =>
            {
                this.Service<IUIFramework2>().ControlBarFrameDictionary["FdtStructTree"].Activate();
                FdtCommonTreeCtrl source = this.Tree("FdtTree");
                var target = (FdtStructTreeCtrl)this.Tree("FdtStructTree");
                IVirtualNode folder = target.AddVirtualFolderNode(Nodes(target.FdtTree.Root).First(n => n.Tag == this.Container.Project), new TreeNodeAdv());
                target.UpdateTree();
                foreach (IDtmProxy device in new[] { this.Device, second })
                {
                    Drag(source, device, target, Nodes(target.FdtTree.Root).First(n => n.Tag == folder), false);
                }

                Drag(target, this.Device, target, Nodes(target.FdtTree.Root).First(n => n.Tag == second), true);
                return Nodes(target.FdtTree.Root).First(n => n.Tag == folder).Nodes.Cast<TreeNodeAdv>().Select(n => n.Tag == this.Device ? "first" : n.Tag == second ? "second" : n.Text).ToArray();
            });
        }

        private static void Drag(FdtCommonTreeCtrl source, IDtmProxy device, FdtCommonTreeCtrl target, TreeNodeAdv onto, bool lowerEdge)
        {
            Application.DoEvents();
            TreeNodeAdv sourceNode = Nodes(source.FdtTree.Root).First(n => n.Tag == device);
            var data = new DataObject(typeof(FdtTreeDragDropItemArgs).FullName, new FdtTreeDragDropItemArgs(source, device, sourceNode));
            System.Drawing.Rectangle bounds = onto.Bounds;
            System.Drawing.Point point = target.FdtTree.PointToScreen(new System.Drawing.Point(bounds.Left + (bounds.Width / 2), lowerEdge ? bounds.Bottom - 1 : bounds.Top + (bounds.Height / 2)));
            var drag = new DragEventArgs(data, 0, point.X, point.Y, DragDropEffects.Copy | DragDropEffects.Move, DragDropEffects.None);
            Raise(target, "fdtTree_DragOver", drag);
            Raise(target, "fdtTree_DragDrop", drag);
        }

        /// <summary>
        /// Clicks "Online compare" in the device's context menu in the resource view, as a right click
        /// opens it; returns the text of the result window, or null while the entry is disabled.
        /// </summary>
        public string OnlineCompareInTheTree()
        {
            MenuItem item = this.Ui(() =>
            {
                FdtCommonTreeCtrl tree = this.Tree("FdtTree");
                System.Drawing.Rectangle bounds = Nodes(tree.FdtTree.Root).First(n => n.Tag == this.Device).Bounds;
                System.Drawing.Point point = tree.FdtTree.PointToScreen(new System.Drawing.Point(bounds.Left + (bounds.Width / 2), bounds.Top + (bounds.Height / 2)));
                Raise(tree, "fdtTree_ShowContextMenu", new Syncfusion.Windows.Forms.ShowContextMenuEventArgs(point));
                return tree.FdtTree.ContextMenu.MenuItems.Cast<MenuItem>().Single(m => m.Text == "Online compare");
            });
            if (!this.Ui(() => item.Enabled))
            {
                return null;
            }

            this.Form.BeginInvoke((Action)(() => item.PerformClick()));
            Form result = this.WaitForForm(typeof(OnlineCompareAllResult));
            return this.Ui(() =>
            {
                string text = Controls(result).OfType<TextBox>().Single().Text;
                result.Close();
                return text;
            });
        }

        /// <summary>Sets a parameter in the device's data set (not in the device) through the container.</summary>
        public bool SetParameterOffline(string name, string value)
        {
            return this.Ui(() => this.Container.SetParameters(this.Device, System.Text.RegularExpressions.Regex.Replace(
                this.Device.GetParametersAsString(), "(name=\"" + name + "\" value=\")[^\"]*", "${1}" + value)));
        }

        private static void Raise(FdtCommonTreeCtrl control, string handler, EventArgs e)
        {
            typeof(FdtCommonTreeCtrl).GetMethod(handler, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .Invoke(control, new object[] { control.FdtTree, e });
        }

        private static System.Collections.Generic.IEnumerable<TreeNodeAdv> Nodes(TreeNodeAdv node)
        {
            yield return node;
            foreach (TreeNodeAdv child in node.Nodes)
            {
                foreach (TreeNodeAdv descendant in Nodes(child))
                {
                    yield return descendant;
                }
            }
        }

        /// <summary>Selects the device (or else the project) in the resource view, as a click does.</summary>
        public void Select(bool device)
        {
            this.Ui(() => this.Tree("FdtTree").SelectedNode = device ? (IProjectNode)this.Device : this.Container.Project);
        }

        /// <summary>Selects the communication DTM in the resource view, as a click does.</summary>
        public void SelectCommunication()
        {
            this.Ui(() => this.Tree("FdtTree").SelectedNode = this.Container.Project.Children[0]);
        }

        /// <summary>Selects the first device of the opened project in the resource view.</summary>
        public void SelectFirstDevice()
        {
            this.Ui(() =>
            {
                this.Device = (IDtmProxy)this.Container.Project.Children[0].Children[0].Children[0];
                this.Tree("FdtTree").SelectedNode = this.Device;
            });
        }

        /// <summary>The number of the windows open in the main window (a DTM's view is one).</summary>
        public int OpenWindows
        {
            get { return this.Ui(() => this.Form.MdiChildren.Length); }
        }

        /// <summary>The caption of the UI framework's current editor, or null.</summary>
        public string CurrentEditor
        {
            get { return this.Ui(() => this.Service<IUIFramework2>().CurrentEditor == null ? null : this.Service<IUIFramework2>().CurrentEditor.Caption); }
        }

        /// <summary>The main window's title.</summary>
        public string Title
        {
            get { return this.Ui(() => this.Form.Text); }
        }

        /// <summary>Brings the window whose caption starts so to the front by its tab, as a click on the tab does; returns the current editor's caption then.</summary>
        public string SelectTab(string caption)
        {
            this.Ui(() =>
            {
                TabControl tabs = this.Form.Controls.OfType<TabControl>().Single();
                tabs.SelectedTab = tabs.TabPages.Cast<TabPage>().Single(p => p.Text.StartsWith(caption));
            });
            return this.CurrentEditor;
        }

        /// <summary>Gets whether the active window fills the main window's window area, as a maximized one does.</summary>
        public bool ActiveWindowFills
        {
            get { return this.Ui(() => this.Form.ActiveMdiChild.Width >= this.Form.Controls.OfType<MdiClient>().Single().ClientSize.Width); }
        }

        /// <summary>Closes the windows open in the main window, as their close buttons do.</summary>
        public void CloseWindows()
        {
            this.Ui(() => Array.ForEach(this.Form.MdiChildren, child => child.Close()));
        }

        /// <summary>The state of one of the mediator's commands, asked as a menu asks it.</summary>
        public CommandStates State(string command)
        {
            return this.Ui(() => this.Service<ISyritiaCommandManager>().GetCommandInfo(command).GetCommandState(string.Empty, null));
        }

        public void Execute(string command)
        {
            this.Ui(() => this.Service<ISyritiaCommandManager>().GetCommandInfo(command).Execute(string.Empty, null));
        }

        /// <summary>
        /// Scans the communication DTM's bus from the Device menu's Topology Scan: the wizard opens, Next
        /// starts the scan, and once the wizard shows its result, Finish closes it. Returns the wizard's
        /// texts after the scan and the errors the scan reported.
        /// </summary>
        public string[] TopologyScan()
        {
            var errors = new System.Collections.Generic.List<string>();
            EventHandler<TopologyScanErrorOccuredEventArgs> onError = (s, e) => errors.Add("scan error");
            this.Ui(() =>
            {
                this.Container.TopologyScanErrorOccured += onError;
                this.Tree("FdtTree").SelectedNode = this.Container.Project.Children[0];
                this.Service<ISyritiaCommandManager>().GetCommandInfo("Device.TopologyScan").Execute(string.Empty, null);
            });
            Form wizard = this.WaitForForm(typeof(TopologyScanWizardForm));
            // Next starts the scan and, once it shows the devices found, takes them; then Finish is enabled.
            DateTime end = DateTime.Now.AddSeconds(60);
            var states = new System.Collections.Generic.List<string>();
            while (!this.Ui(() => Button(wizard, "finishButton").Enabled) && DateTime.Now < end)
            {
                string state = this.Ui(() => WizardState(wizard));
                if (this.Ui(() => Button(wizard, "nextButton").Enabled) && !states.Contains(state))
                {
                    states.Add(state);
                    this.Ui(() => Button(wizard, "nextButton").PerformClick());
                }

                Thread.Sleep(50);
            }

            string[] texts = this.Ui(() => Controls(wizard).OfType<Label>().Select(l => l.Text).Where(t => t.Length > 0).ToArray());
            this.Ui(() =>
            {
                Button(wizard, "finishButton").PerformClick();
                this.Container.TopologyScanErrorOccured -= onError;
            });
            return texts.Concat(errors).ToArray();
        }

        private static string WizardState(Form wizard)
        {
            object state = wizard.GetType().GetProperty("CurrentState", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).GetValue(wizard);
            return state == null ? string.Empty : state.GetType().Name;
        }

        private Form WaitForForm(Type type)
        {
            return this.WaitForForm(f => type.IsInstanceOfType(f), type.Name);
        }

        private Form WaitForForm(Func<Form, bool> match, string name)
        {
            DateTime end = DateTime.Now.AddSeconds(30);
            Form form;
            while ((form = this.Ui(() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => match(f) && f.Visible))) == null)
            {
                if (DateTime.Now > end)
                {
                    throw new TimeoutException(name);
                }

                Thread.Sleep(50);
            }

            return form;
        }

        private static Button Button(Form form, string field)
        {
            return (Button)form.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(form);
        }

        private static System.Collections.Generic.IEnumerable<Control> Controls(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                yield return child;
                foreach (Control descendant in Controls(child))
                {
                    yield return descendant;
                }
            }
        }

        /// <summary>Lets the UI thread work until the device has the state and the container is idle.</summary>
        public void WaitForDevice(DtmState state)
        {
            DateTime end = DateTime.Now.AddSeconds(30);
            while (!this.Ui(() => this.Device.DtmState == state && !this.Container.IsWorkInProgress))
            {
                if (DateTime.Now > end)
                {
                    throw new TimeoutException(state.ToString());
                }

                Thread.Sleep(50);
            }
        }

        private static System.Collections.Generic.IEnumerable<string> Texts(TreeNodeAdv node)
        {
            foreach (TreeNodeAdv child in node.Nodes)
            {
                yield return child.Text;
                foreach (string text in Texts(child))
                {
                    yield return text;
                }
            }
        }

        private FdtCommonTreeCtrl Tree(string systemName)
        {
            return (FdtCommonTreeCtrl)this.Service<IUIFramework2>().ControlBarFrameDictionary[systemName].Control;
        }

        private T Service<T>()
        {
            return (T)this.Framework.GetService(typeof(T));
        }

        private void Ui(Action action)
        {
            this.Form.Invoke(action);
        }

        private T Ui<T>(Func<T> function)
        {
            return (T)this.Form.Invoke(function);
        }

        public void Dispose()
        {
            if (this.thread.IsAlive)
            {
                // The project that the last test changed is dropped unsaved, without asking.
                this.Ui(() =>
                {
                    this.Mediator.InteractiveMode = false;
                    this.Form.Close();
                });
                this.thread.Join(30000);
            }

            try
            {
                Directory.Delete(this.Folder, true);
            }
            catch (IOException)
            {
            }
        }

        private void Run(string config, string userConfig)
        {
            try
            {
                this.Form = StandardUIFramework.GetMainForm();
                this.Form.Shown += delegate { this.shown.Set(); };
                this.Framework = new SyritiaComponentFramework(config, userConfig);
                this.Framework.UnexpectedException += (s, e) => { this.startError = this.startError ?? e.Exception; };

                // As the program's first start does, before the main window shows (else the user
                // management asks for a first administrator in a modal dialog).
                this.Framework.StartupCompleted += delegate
                {
                    var users = this.Service<IUserAdministration>();
                    System.Security.Principal.IIdentity admin = users.CreateUser("admin");
                    users.SetUserRoles(admin, users.Roles.ToList());
                    this.Service<IUserLogin>().Authenticate("admin", string.Empty);
                };
                this.Framework.Init();
            }
            catch (Exception ex)
            {
                this.startError = ex;
                this.shown.Set();
                return;
            }

            Application.Run(this.Form);
        }

        private static string Section(string name, string type, string content)
        {
            return "<" + name + " type=\"" + type + "\">" + content + "</" + name + ">";
        }

        private string Configuration()
        {
            const string Handler = " type=\"Syritia.Internal.ConfigurationSectionHandler, Syritia.ComponentsImpl\" />";
            const string Med = "Syritia.Fdt.MediatorImpl";
            string[] sections =
            {
                "Syritia.SyritiaComponentFramework.Components", "Syritia.SyritiaComponentFramework.ApplicationPaths", "Syritia.SyritiaComponentFramework.CommonResources", "Syritia.UIFramework",
                "Syritia.UIFramework.Commands", "Syritia.StandardUI.ControlBars", "Syritia.OutputWindow", "Syritia.OutputWindow.Tabs",
                "Syritia.UserLogin", "Syritia.UserManagement", "Syritia.UserManagement.UserRoles", "Syritia.UserManagement.AccessRights",
                "Syritia.Fdt.Mediator.Configuration", "Syritia.Fdt.Mediator.RecentFiles", "Syritia.Fdt.Mediator.DtmCatalogFilter",
                "Syritia.Fdt.Mediator.DeactivateFdtMenuEntryList", "Syritia.Fdt.Mediator.NegativeTopologyScanList",
                "Syritia.Fdt.Container.Configuration", "Syritia.Fdt.Store.Configuration", "Syritia.Fdt.User.Configuration",
            };
            string[] commands =
            {
                "File.New", "File.Open", "File.Save", "File.SaveAs", "File.Close", "File.Verify", "Edit.Add", "Edit.Cut", "Edit.Copy",
                "Edit.Paste", "Edit.Delete", "Device.Connect", "Device.Disconnect", "Device.Upload", "Device.Download", "Device.Info", "Device.OfflineParameter", "Device.Configuration", "Device.TopologyScan",
                "Print.Tree", "Print.Catalog", "Extras.CatalogManagement",
            };
            return "<?xml version=\"1.0\" encoding=\"utf-8\"?><configuration><configSections>"
                + string.Concat(sections.Select(s => "<section name=\"" + s + "\"" + Handler)) + "</configSections>"
                + Section("Syritia.SyritiaComponentFramework.Components", "Syritia.Components.ComponentReferenceConfiguration, Syritia.Components",
                    "<Component Type=\"Syritia.ComponentFramework.SyritiaComponentFramework, Syritia.ComponentsImpl\"><Service>Syritia.Components.ICommonResourceService2, Syritia.Components</Service></Component>"
                    + "<Component Type=\"Syritia.StandardUI.StandardUIFramework, Syritia.StandardUIImpl\"><Service>Syritia.UIFramework.IUIFramework2, Syritia.UIFramework</Service><Service>Syritia.UIFramework.ISyritiaCommandManager, Syritia.UIFramework</Service><Service>Syritia.UIFramework.IWorkspaceManagement, Syritia.UIFramework</Service><Service>Syritia.UIFramework.ISyritiaContextMenuManager2, Syritia.UIFramework</Service><Service>Syritia.Components.IMessageBox, Syritia.Components</Service></Component>"
                    + "<Component Type=\"Syritia.Views.OutputWindowComponent, Syritia.ViewsImpl\"><Service>Syritia.Components.IMessageLogs2, Syritia.Components</Service></Component>"
                    + "<Component Type=\"Syritia.UserManagement.UserLogin, Syritia.UserManagementImpl\"><Service>Syritia.UserManagement.IUserLogin, Syritia.UserManagement</Service><Service>Syritia.UserManagement.IWindowsUserLinkAdministration, Syritia.UserManagement</Service></Component>"
                    + "<Component Type=\"Syritia.UserManagement.UserManager, Syritia.UserManagementImpl\"><Service>Syritia.UserManagement.IAuthentication, Syritia.UserManagement</Service><Service>Syritia.UserManagement.IUserAdministration, Syritia.UserManagement</Service><Service>Syritia.UserManagement.IRoleAccess, Syritia.UserManagement</Service></Component>"
                    + "<Component Type=\"Syritia.UserManagement.RightsManager, Syritia.UserManagementImpl\"><Service>Syritia.Components.IAuthorizationService, Syritia.Components</Service></Component>"
                    + "<Component Type=\"Syritia.Fdt.Store.FdtStore, Syritia.Fdt.Store\"><Service>Syritia.Fdt.Container.IStorageHandler, Syritia.Fdt.Container</Service></Component>"
                    + "<Component Type=\"Syritia.Fdt.Mediator.FdtMediator, " + Med + "\"><Service>Syritia.Fdt.Mediator.IFdtMediator2, Syritia.Fdt.Mediator</Service><Service>Syritia.Fdt.Mediator.IFdtMediatorDeactivatedMenuEntry, Syritia.Fdt.Mediator</Service></Component>")
                + Section("Syritia.SyritiaComponentFramework.ApplicationPaths", "Syritia.Components.Configuration.ApplicationPathConfiguration, Syritia.Components",
                    "<Path Identifier=\"ApplicationDataPath\" Value=\"" + this.ProgramData + "\" />")
                + Section("Syritia.SyritiaComponentFramework.CommonResources", "Syritia.Components.CommonResourceConfiguration, Syritia.Components",
                    "<Resource AssemblyName=\"FDTResources\" ResourceName=\"FDTResources.Strings\" SystemName=\"FDTResources\" />")
                + Section("Syritia.UIFramework", "Syritia.UIFramework.UIFrameworkConfiguration, Syritia.UIFramework", "<UIFramework ApplicationName=\"FDT\" />")
                + Section("Syritia.UIFramework.Commands", "Syritia.UIFramework.CommandInfo, Syritia.UIFramework",
                    string.Concat(commands.Select(c => "<CommandInfo ComponentName=\"Syritia.Fdt.Mediator.FdtMediator\" SystemName=\"" + c + "\" DisplayName=\"#" + c + "\" />")))
                + Section("Syritia.StandardUI.ControlBars", "Syritia.StandardUI.StandardUIControlBarConfiguration, Syritia.StandardUIImpl",
                    "<ControlBar ClassName=\"Syritia.Fdt.UI.Controls.FdtTreeCtrl, Syritia.Fdt.UIImpl\" SystemName=\"FdtTree\" DefaultDockStyle=\"Left\" Caption=\"#Resource View\" />"
                    + "<ControlBar ClassName=\"Syritia.Fdt.UI.Controls.FdtStructTreeCtrl, Syritia.Fdt.UIImpl\" SystemName=\"FdtStructTree\" DefaultDockStyle=\"Left\" Caption=\"#Project View\" />")
                + Section("Syritia.OutputWindow", "Syritia.UIFramework.OutputWindowConfiguration, Syritia.UIFramework", "<OutputWindowConfiguration />")
                + Section("Syritia.OutputWindow.Tabs", "Syritia.UIFramework.OutputWindowTabConfiguration, Syritia.UIFramework",
                    "<OutputWindowTabConfiguration SystemName=\"FDT\" Name=\"#FDT\" /><OutputWindowTabConfiguration SystemName=\"General\" Name=\"#General\" />")
                + Section("Syritia.UserLogin", "Syritia.UserManagement.UserLoginConfiguration, Syritia.UserManagementImpl",
                    "<UserLogin AuthenticationFile=\"" + Path.Combine(this.Folder, "users.bin") + "\" />")
                + Section("Syritia.UserManagement", "Syritia.UserManagement.UserManagementConfiguration, Syritia.UserManagementImpl",
                    "<UserManagement UserRolesFile=\"" + Path.Combine(this.Folder, "roles.bin") + "\" />")
                + Section("Syritia.UserManagement.UserRoles", "Syritia.UserManagement.UserRoleConfiguration, Syritia.UserManagementImpl",
                    "<UserRole SystemName=\"Syritia.UserAdministrator\" DisplayName=\"Administrator\" /><UserRole SystemName=\"FDT.Engineer\" DisplayName=\"Engineer\" />")
                + Section("Syritia.UserManagement.AccessRights", "Syritia.UserManagement.AccessRightConfiguration, Syritia.UserManagementImpl",
                    "<AccessRight SystemName=\"Syritia.UserAdministration\" Expression=\"Syritia.UserAdministrator\" />"
                    + "<AccessRight SystemName=\"Project.Edit\" Expression=\"FDT.Engineer\" />"
                    + "<AccessRight SystemName=\"FDT.PlanningEngineerLogin\" Expression=\"FDT.Engineer\" />"
                    + "<AccessRight SystemName=\"FDT.MaintenanceLogin\" Expression=\"FDT.Engineer\" />"
                    + "<AccessRight SystemName=\"FDT.OperatorLogin\" Expression=\"FDT.Engineer\" />"
                    + "<AccessRight SystemName=\"FDT.AdministratorLoginFlag\" Expression=\"Syritia.UserAdministrator\" />")
                + Section("Syritia.Fdt.Mediator.Configuration", "Syritia.Fdt.Mediator.Configuration.FdtMediatorConfiguration, " + Med,
                    "<FdtMediatorConfiguration StartUpOpenSelection=\"LoadEmptyProject\" DisableDTMCatalogInstalledCheck=\"true\" DTMUpdateOption=\"2\" RecentFileListMaxListLength=\"2\" DefaultProjectDirectory=\"/" + Path.Combine(this.Folder, "Projects") + "\" />")
                + Section("Syritia.Fdt.Mediator.RecentFiles", "Syritia.Fdt.Mediator.Configuration.RecentFileListEntryConfiguration, " + Med, string.Empty)
                + Section("Syritia.Fdt.Mediator.DtmCatalogFilter", "Syritia.Fdt.Mediator.Configuration.DtmCatalogFilterEntryConfiguration, " + Med,
                    "<DtmCatalogFilterEntry ProgId=\"" + FilteredProgId + "\" />")
                + Section("Syritia.Fdt.Mediator.DeactivateFdtMenuEntryList", "Syritia.Fdt.Mediator.DeactivateFdtMenuEntriesConfiguration, Syritia.Fdt.Mediator",
                    "<DeactivateFdtMenuEntry ProgId=\"" + DeactivatedProgId + "\" MenuId=\"Edit.Cut\" />")
                + Section("Syritia.Fdt.Mediator.NegativeTopologyScanList", "Syritia.Fdt.Mediator.FdtNegativeTopologyScanConfiguration, Syritia.Fdt.Mediator", string.Empty)
                + Section("Syritia.Fdt.Container.Configuration", "Syritia.Fdt.Mediator.Configuration.FdtContainerConfiguration, " + Med,
                    "<FdtContainerConfiguration XmlSchemaCachePath=\"" + Path.Combine(this.Folder, "FDTSchemas") + "\" />")
                + Section("Syritia.Fdt.Store.Configuration", "Syritia.Fdt.Container.FdtStoreConfiguration, Syritia.Fdt.Container",
                    "<FdtStoreConfiguration ProjectFileFilter=\"ProjectFileFilter@FDTResources\" />")
                + Section("Syritia.Fdt.User.Configuration", "Syritia.Fdt.Mediator.Configuration.FdtUserConfiguration, " + Med, "<FdtUserConfiguration />")
                + "</configuration>";
        }
    }

    /// <summary>The host for the tests of a run; they run after the others, none beside them.</summary>
    public sealed class MediatorFixture : IDisposable
    {
        public MediatorFixture()
        {
            this.Host = MediatorHost.Create();
        }

        public MediatorHost Host { get; private set; }

        public void Dispose()
        {
            this.Host.Dispose();
        }
    }

    [CollectionDefinition("FdtMediator", DisableParallelization = true)]
    public class MediatorCollection : ICollectionFixture<MediatorFixture>
    {
    }
}
