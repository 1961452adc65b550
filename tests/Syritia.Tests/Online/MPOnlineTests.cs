/*
 * Drives MPOnlineAdapter the way the engineering program calls it, against a PLC device process
 * started for each test. It checks start and stop, the info screen, raw variable lists, downloads,
 * the backup of retain values and secure login. Modal dialogs that the adapter opens are handled
 * by DialogAnswerer, whose WinForms timer deals with the first open form on each tick. The test
 * constructor connects the adapter and creates a unique temp folder for generated images. Dispose
 * releases the adapter, then the device, then the folder. The tests share the "Online forms"
 * collection, which turns off parallel runs, because Application.OpenForms is process-wide and one
 * test's answerer would otherwise handle another test's forms.
 */
namespace Syritia.Tests.Online
{
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Reflection.Emit;
    using System.Text;
    using System.Threading;
    using System.Windows.Forms;
    using Syritia.Internal.Remoting.Services;
    using Syritia.MPOnline;
    using Syritia.Online;
    using Syritia.Online.Services;
    using Syritia.Security.Authentication;
    using Syritia.Security.Cryptography;
    using Syritia.Solvador.Reflection;
    using Xunit;

    /// <summary>
    /// Answers the dialogs that open while it lives: the login form with the password, any other
    /// (message boxes, the info screen) is closed. It counts both.
    /// </summary>
    internal sealed class DialogAnswerer : IDisposable
    {
        /// <summary>
        /// A WinForms timer ticks through the message loop of the thread that owns it. Answer
        /// therefore runs while a modal dialog's loop or Application.DoEvents pumps messages, at
        /// most every 200 ms.
        /// </summary>
        private readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 200 };

        public DialogAnswerer(string password)
        {
            this.Password = password;
            this.timer.Tick += (sender, e) => this.Answer();
            this.timer.Start();
        }

        public string Password { get; set; }

        public int Logins { get; private set; }

        public int Others { get; private set; }

        public Action<Form> Inspect { get; set; }

        /// <summary>
        /// Handles only the first open form per tick and then returns, so the loop never goes on
        /// after a form was closed. A login form gets the current Password and DialogResult OK,
        /// which ends its modal loop. Any other form is first passed to Inspect while still open
        /// and is then closed. Logins and Others count these two cases.
        /// </summary>
        private void Answer()
        {
            foreach (Form form in Application.OpenForms)
            {
                SecureLoginForm login = form as SecureLoginForm;
                if (login != null)
                {
                    this.Logins++;
                    // The control is looked up by its name "textBoxPassword". A null Password is
                    // written as it is.
                    login.Controls["textBoxPassword"].Text = this.Password;
                    login.DialogResult = DialogResult.OK;
                }
                else
                {
                    this.Others++;
                    if (this.Inspect != null)
                    {
                        this.Inspect(form);
                    }
                    form.Close();
                }
                return;
            }
        }

        public void Dispose()
        {
            this.timer.Dispose();
        }
    }

    /// <summary>
    /// Tests in this collection run one after another, never in parallel with each other.
    /// </summary>
    [CollectionDefinition("Online forms", DisableParallelization = true)]
    public class OnlineFormsCollection
    {
    }

    /// <summary>MPOnlineAdapter as the engineering program calls it, against the PLC stand-in.</summary>
    [Collection("Online forms")]
    public class MPOnlineTests : IDisposable
    {
        private const string Total = "ProConOS_solvaDor.ResGlobalVars.Saved.Total";
        /// <summary>
        /// Each test instance gets its own device process and therefore its own port.
        /// </summary>
        private readonly PlcDeviceProcess device = new PlcDeviceProcess();
        private readonly MPOnlineAdapter adapter;
        /// <summary>
        /// The folder name is unique for each test instance, so generated images never collide
        /// between tests.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "mpo" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// xUnit does not call Dispose when a test's constructor fails. The device process is
        /// therefore killed here whenever Connect returned false or threw. Only then does
        /// Assert.True report the failure.
        /// </summary>
        public MPOnlineTests()
        {
            this.adapter = new MPOnlineAdapter("Configuration", "Resource", this.device.Binding);
            bool connected = false;
            try
            {
                connected = this.adapter.Connect();
            }
            finally
            {
                if (!connected)
                {
                    this.device.Dispose();
                }
            }
            Assert.True(connected);
            Directory.CreateDirectory(this.folder);
        }

        public void Dispose()
        {
            // The adapter is released before the device it talks to. The folder with the saved
            // images is deleted last.
            this.adapter.Dispose();
            this.device.Dispose();
            Directory.Delete(this.folder, true);
        }

        [Fact]
        public void StartsStopsResetsAndClearsErrors()
        {
            Assert.True(this.adapter.Stop());
            // Only the low four bits of the combined state are compared after a stop. After a cold
            // start the same bits must differ, and bit 0x800 must be clear.
            Assert.Equal(7u, this.adapter.GetCombinedServerStates() & 0xF);
            this.adapter.ClearErrors();
            Assert.True(this.adapter.Start(StartMode.ColdStart));
            uint states = this.adapter.GetCombinedServerStates();
            Assert.Equal(3u, states & 0xF);
            Assert.Equal(0u, states & 0x800);
            Assert.True(this.adapter.Reset());
            Assert.Equal(7u, this.adapter.GetCombinedServerStates() & 0xF);
        }

        [Fact]
        public void InfoScreenShowsStateMemoryLoadAndForcedVariablesAndEndsItsUpdatesOnClose()
        {
            // A variable is forced first, so the info screen has a forced variable to report.
            // EndForceVariable waits for the asynchronous force to finish.
            IForceService force = (IForceService)this.adapter.Channel.GetService(typeof(IForceService));
            force.EndForceVariable(force.BeginForceVariable("ProConOS_solvaDor.ResGlobalVars.Counter", 3, null, null));
            Dictionary<string, string> texts = new Dictionary<string, string>();
            List<object> unhandled = new List<object>();
            // Records exceptions that reach no handler on any thread, so a failing late update of
            // the closed screen is caught. The handler is removed again in the finally block.
            UnhandledExceptionEventHandler record = (sender, e) => unhandled.Add(e.ExceptionObject);
            AppDomain.CurrentDomain.UnhandledException += record;
            try
            {
                // A null password is used because no login is expected; only the info screen is
                // expected to open.
                using (DialogAnswerer answerer = new DialogAnswerer(null))
                {
                    // Busy long enough that the update thread has an update waiting when the screen closes.
                    answerer.Inspect = form =>
                    {
                        Thread.Sleep(500);
                        // The label texts are collected while the form is still open, before the
                        // answerer closes it.
                        Collect(form, texts);
                    };
                    bool resetBreakpoints;
                    // ShowInfoDialog blocks until the screen closes. It reports through
                    // resetBreakpoints, which must come back true.
                    this.adapter.ShowInfoDialog(out resetBreakpoints);
                    Assert.True(resetBreakpoints);
                }

                // The program's message loop goes on; no update of the closed screen may run and fail.
                for (int i = 0; i < 10; i++)
                {
                    Application.DoEvents();
                    Thread.Sleep(50);
                }
            }
            finally
            {
                AppDomain.CurrentDomain.UnhandledException -= record;
            }
            Assert.Empty(unhandled);
            // The texts are keyed by control name. The data memory label is checked only for its
            // leading "786".
            Assert.Equal("Running", texts["labelPlcState"]);
            Assert.Equal("Yes", texts["labelErrors"]);
            Assert.Equal("Demo", texts["labelProjectName"]);
            Assert.Equal("15.0%", texts["labelCpuLoad"]);
            Assert.Equal("Yes", texts["labelVariablesForced"]);
            Assert.StartsWith("786", texts["labelDataMemory"]);
        }

        /// <summary>
        /// Walks the whole control tree depth first and maps each control's Name to its Text. A
        /// later control with the same name overwrites an earlier one.
        /// </summary>
        private static void Collect(Control control, Dictionary<string, string> texts)
        {
            texts[control.Name] = control.Text;
            foreach (Control child in control.Controls)
            {
                Collect(child, texts);
            }
        }

        [Fact]
        public void VariableListsReadAndWriteRawValues()
        {
            VariableListManager manager = new VariableListManager(this.adapter);
            VariableList list = manager.CreateList();
            list.AddVariables(new[] { Total, "ProConOS_solvaDor.ResGlobalVars.Saved.Level" });
            // The raw list packs the variables in list order: Total as four little-endian bytes
            // (42) and then Level as two bytes (7).
            Assert.Equal(new byte[] { 42, 0, 0, 0, 7, 0 }, manager.ReadRawList(list));
            // Written back as raw bytes: 1,2,0,0 makes Total 0x0201 = 513, and 3,0 makes Level 3.
            // The read-back must return the same six bytes.
            Assert.True(manager.WriteRawList(list, new byte[] { 1, 2, 0, 0, 3, 0 }));
            Assert.Equal(new byte[] { 1, 2, 0, 0, 3, 0 }, manager.ReadRawList(list));

            // Adding a variable that the device lacks makes the read of the whole list return
            // null, not a partial result.
            list.AddVariable("ProConOS_solvaDor.ResGlobalVars.Missing");
            Assert.Null(manager.ReadRawList(list));
        }

        [Fact]
        public void DownloadsThroughTheDownloadHelper()
        {
            string file = Path.Combine(this.folder, "app.img");
            File.WriteAllBytes(file, new byte[10000]);
            Assert.True(this.Download(file, "USER:app.img"));

            List<DownloadFailedEventArgs> failures = new List<DownloadFailedEventArgs>();
            // A failed download reports false through the polling loop, and the DownloadFailed
            // event carries the cause, here FileNotFoundException for the missing source.
            this.adapter.DownloadFailed += (sender, e) => failures.Add(e);
            Assert.False(this.Download(Path.Combine(this.folder, "missing.img"), "USER:missing.img"));
            Assert.IsType<FileNotFoundException>(failures[0].Error);
        }

        /// <summary>
        /// Polls the transfer state every 20 ms until it reports finished and returns the success
        /// flag of the last poll. The progress percentage is read but not used.
        /// </summary>
        private bool Download(string source, string destination)
        {
            int percent;
            bool finished = false;
            bool ok = true;
            while (!finished)
            {
                ok = this.adapter.GetFileTransferState(source, destination, out percent, out finished);
                Thread.Sleep(20);
            }
            return ok;
        }

        [Fact]
        public void RetainValuesSurviveADownloadThatChangesTheRetainLayout()
        {
            using (DialogAnswerer answerer = new DialogAnswerer(null))
            {
                this.BackupAndRestoreRetainValues();
                // The backup and restore must complete without any dialog other than a login form
                // opening.
                Assert.Equal(0, answerer.Others);
            }
        }

        private void BackupAndRestoreRetainValues()
        {
            VariableListManager manager = new VariableListManager(this.adapter);
            VariableList list = manager.CreateList();
            list.AddVariable(Total);
            // Image A sets the device's retain layout. Total is then given 1234 as four raw bytes.
            Assert.True(this.Download(this.Image("A", false), "IMAGE_RAM:META.DAT"));
            manager.WriteRawList(list, BitConverter.GetBytes(1234));

            // The same retain layout keeps the values as they are.
            Assert.False(this.adapter.BackupRetainVariables(this.Image("A2", false)));

            // B adds a second retained variable, Added, which changes the layout. The backup
            // reports true, and after B's download RestoreRetainVariables writes the saved values
            // back, so Total reads 1234 again.
            string changed = this.Image("B", true);
            Assert.True(this.adapter.BackupRetainVariables(changed));
            Assert.True(this.Download(changed, "IMAGE_RAM:META.DAT"));
            this.adapter.RestoreRetainVariables();
            Assert.Equal(1234, BitConverter.ToInt32(manager.ReadRawList(list), 0));
        }

        [Fact]
        public void RetainListKeepsAStructureThatAnotherTypeMovedInTheMetaData()
        {
            // RetainManager is not public, so it is created and called through reflection. Its
            // constructor takes the adapter and the resource name.
            Type retainManager = typeof(MPOnlineAdapter).Assembly.GetType("Syritia.MPOnline.RetainManager");
            object manager = Activator.CreateInstance(retainManager, this.adapter, "Resource");
            // The device side is image A with the Counts structure. The project side is image B
            // with Counts, the added variable and an extra type placed before the block's types,
            // so the structure sits elsewhere in the project metadata.
            using (MetaData plc = MetaData.Create(this.Image("A", false, true)))
            using (MetaData project = MetaData.Create(this.Image("B", true, true, true)))
            {
                StringCollection list = (StringCollection)retainManager.GetMethod("CreateRetainVariableList", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(manager, new object[] { plc, project });
                // The expected list names the three fields of Saved in declaration order, Counts
                // included, and not Added, which only the project image has.
                Assert.Equal(new[] { Total, "ProConOS_solvaDor.ResGlobalVars.Saved.Level", "ProConOS_solvaDor.ResGlobalVars.Saved.Counts" }, list.Cast<string>());
            }
        }

        /// <summary>
        /// A project image: the global variables with the retained block Saved (Total, Level, and
        /// the structure Counts if asked), with a second retained variable when the layout is to
        /// change, and with a type before the block's types if asked.
        /// </summary>
        private string Image(string name, bool withAdded, bool withCounts = false, bool withTypeBefore = false)
        {
            // The image is a dynamic assembly written to disk in the test folder. The name must
            // differ from the other images built within the same test.
            AssemblyBuilder assembly = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName(name), AssemblyBuilderAccess.Save, this.folder);
            ModuleBuilder module = assembly.DefineDynamicModule(name, name + ".dll");
            // The attribute type that marks a global as retained. Its default constructor is the
            // one applied to the retained fields.
            TypeBuilder retain = module.DefineType("ProConOS_solvaDor.RETAIN", TypeAttributes.Public, typeof(Attribute));
            CustomAttributeBuilder retained = new CustomAttributeBuilder(retain.DefineDefaultConstructor(MethodAttributes.Public), new object[0]);
            retain.CreateType();
            if (withTypeBefore)
            {
                // This empty type is created before Counts and the block, so their positions in
                // the metadata move when it is present.
                module.DefineType("ProConOS_solvaDor.Program", TypeAttributes.Public).CreateType();
            }
            Type countsType = null;
            if (withCounts)
            {
                TypeBuilder counts = module.DefineType("ProConOS_solvaDor.Counts", TypeAttributes.Public | TypeAttributes.Sealed | TypeAttributes.SequentialLayout, typeof(ValueType));
                counts.DefineField("Count", typeof(short), FieldAttributes.Public);
                countsType = counts.CreateType();
            }
            // The block is a sequential struct with Total (int) and Level (short), and Counts when
            // asked. Its field order is the order of the retain list.
            TypeBuilder block = module.DefineType("ProConOS_solvaDor.RetainBlock", TypeAttributes.Public | TypeAttributes.Sealed | TypeAttributes.SequentialLayout, typeof(ValueType));
            block.DefineField("Total", typeof(int), FieldAttributes.Public);
            block.DefineField("Level", typeof(short), FieldAttributes.Public);
            if (countsType != null)
            {
                block.DefineField("Counts", countsType, FieldAttributes.Public);
            }
            Type blockType = block.CreateType();
            // The globals type is abstract and sealed, so it holds only the static fields Saved
            // and, if asked, Added. Both carry the retain attribute.
            TypeBuilder globals = module.DefineType("ProConOS_solvaDor.ResGlobalVars", TypeAttributes.Public | TypeAttributes.Abstract | TypeAttributes.Sealed);
            globals.DefineField("Saved", blockType, FieldAttributes.Public | FieldAttributes.Static).SetCustomAttribute(retained);
            if (withAdded)
            {
                globals.DefineField("Added", typeof(int), FieldAttributes.Public | FieldAttributes.Static).SetCustomAttribute(retained);
            }
            globals.CreateType();
            assembly.Save(name + ".dll");
            // Returns the path of the saved file, which the callers download or open as MetaData.
            return Path.Combine(this.folder, name + ".dll");
        }

        [Theory]
        [InlineData(DataProtectionTargets.Authenticity)]
        [InlineData(DataProtectionTargets.ConfidentialityAndAuthenticity)]
        public void SecuredConnectionOnceTheLoginSucceeded(DataProtectionTargets targets)
        {
            // This device is started with a password, so calls made before a security context
            // exists must fail.
            using (PlcDeviceProcess device = new PlcDeviceProcess("secret"))
            {
                RemotingChannel channel = new RemotingChannel(device.Binding);
                channel.Connect();
                IEchoService echo = (IEchoService)channel.GetService(typeof(IEchoService));
                Assert.Throws<SyritiaServerCommunicationException>(() => echo.EchoInt32(new[] { 1 }));

                IBasicSecurityService security = (IBasicSecurityService)channel.GetService(typeof(IBasicSecurityService));
                // Logs in with the shared secret for the given protection targets. A result of 0
                // and a non-null context are expected before echo calls go through.
                Assert.Equal(0, security.StartSecurity(new SharedSecretCredentials("admin", new SensitiveData(Encoding.UTF8.GetBytes("secret"))), targets));
                Assert.NotNull(security.CurrentSecurityContext);
                Assert.Equal(new[] { 1, 2 }, echo.EchoInt32(new[] { 1, 2 }));

                // After StopSecurity the channel is back to the unsecured state, and echo calls
                // are refused again.
                security.StopSecurity();
                Assert.Throws<SyritiaServerCommunicationException>(() => echo.EchoInt32(new[] { 1 }));
                channel.Disconnect();
            }
        }

        [Fact]
        public void LoginWaitsOutTheLockoutAfterAWrongPassword()
        {
            using (PlcDeviceProcess device = new PlcDeviceProcess("secret"))
            using (DialogAnswerer answerer = new DialogAnswerer("wrong"))
            using (MPOnlineAdapter adapter = new MPOnlineAdapter("Configuration", "Resource", device.Binding))
            {
                // A wrong password fails the connect. One login form opens, and one other dialog
                // opens and is closed by the answerer.
                Assert.False(adapter.Connect());
                Assert.Equal(1, answerer.Logins);
                Assert.Equal(1, answerer.Others);

                // Within the lockout no login is tried, so the form does not open.
                answerer.Password = "secret";
                Assert.False(adapter.Connect());
                Assert.Equal(1, answerer.Logins);

                // Waits 5.5 s so that the next connect falls after the lockout ends. The answerer
                // then enters the right password and the connect succeeds.
                System.Threading.Thread.Sleep(5500);
                Assert.True(adapter.Connect());
                Assert.Equal(2, answerer.Logins);
                Assert.True(adapter.IsSecureLoggedIn());
                Assert.Equal(3u, adapter.GetCombinedServerStates() & 0xF);
            }
        }
    }
}
