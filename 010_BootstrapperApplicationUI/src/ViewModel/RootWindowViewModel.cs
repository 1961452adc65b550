/*
 * Drives the setup wizard's root window. When it is initialized it builds an ordered list of page
 * views, then tracks which page is showing and exposes six button commands whose enabled state
 * comes from the current page's view model. The bootstrapper engine calls back into it through the
 * exported plan, apply, error and shutdown hooks. The plan hook sets the apply-button text and,
 * for an Arp resume, starts the engine's apply. The error hook sets a flag that ends the elevation
 * wait loops, and ApplyFinished releases the event that IRootViewModel.Apply blocks on. A restart
 * recorded by the apply result or a pending reboot decides whether Shutdown asks the user to
 * restart. Init must run before navigation, since the page list is empty until then.
 */
using BootstrapperApplication.Core;
using BootstrapperApplication.UI.Properties;
using BootstrapperApplication.UI.ViewModel;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media.Imaging;

namespace BootstrapperApplication.UI.ViewModel
{
    /// <summary>
    /// ViewModel for the UI RootWindow
    /// </summary>
    [Export(typeof(IBootstrapperApply))]
    [Export(typeof(IBootstrapperPlan))]
    [Export(typeof(IBootstrapperError))]
    [Export(typeof(IBootstrapperShutdown))]
    [Export(typeof(IViewModel))]
    [ExportMetadata("ViewModel", "RootWindow")]
    public sealed class RootWindowViewModel : ViewModelBase, IRootViewModel, IBootstrapperApply, IBootstrapperPlan, IBootstrapperError, IBootstrapperShutdown
    {
        #region Members

        /// <summary>
        /// The bootstrapper application.
        /// </summary>
        [Import]
        public IBootstrapperApplication BootstrapperApplication { get; set; }

        /// <summary>
        /// The view factory.
        /// </summary>
		[Import]
        public IViewFactory ViewFactory { get; set; }

        /// <summary>
        /// The bootstrapper engine.
        /// </summary>
		[Import]
        public IBootstrapperEngine Engine { get; set; }

        /// <summary>
        /// The bootstrapper bundle model.
        /// </summary>
		[Import]
        public IBootstrapperBundleModel Bundle { get; set; }

        /// <summary>
        /// The known properties.
        /// </summary>
		[Import]
        public IBootstrapperKnownProperties KnownProperties { get; set; }

        /// <summary>
        /// Starts unsignaled. IRootViewModel.Apply resets it, starts the engine apply and blocks on
        /// it until ApplyFinished sets it.
        /// </summary>
        private readonly ManualResetEvent applyResetEvent = new ManualResetEvent(false);
        /// <summary>
        /// Set by ApplyFinished on a required or initiated restart, or by Init when a reboot is
        /// pending; read only by Shutdown.
        /// </summary>
        private bool restartRequired;
        /// <summary>
        /// Set by Error and never cleared here. It ends the elevation polling loops in Apply and
        /// PlanFinished and sends them to the last page instead of applying.
        /// </summary>
        private bool bootstrapperError;

        /// <summary>
        /// Static, so it is shared by all instances and rebuilt on every Init. It holds page ids in
        /// wizard order for the view factory.
        /// </summary>
        private static List<string> pageIds;
        /// <summary>
        /// Index into pages of the page being shown; -1 after SetCurrentPage receives an
        /// out-of-range id.
        /// </summary>
        private int currentPageIndex;
        private IView currentPage;
        /// <summary>
        /// Views created from pageIds in the same order, leaving out any id for which the factory
        /// returns null.
        /// </summary>
        private readonly List<IView> pages = new List<IView>();

        #endregion

        /// <summary>
        /// Create a new <see cref="RootWindowViewModel"/>.
        /// </summary>
        public RootWindowViewModel()
        {
            // Each command wraps a RelayCommand whose execute and can-execute delegates read the
            // current page's buttons. SetCurrentPage later points each ButtonCommand at the
            // matching button object of the newly shown page.
            PrintCommand = new ButtonCommand(new RelayCommand(Print, CanPrint));
            PreviousCommand = new ButtonCommand(new RelayCommand(SelectPreviousPage, CanSelectPreviousPage));
            NextCommand = new ButtonCommand(new RelayCommand(SelectNextPage, CanSelectNextPage));
            ApplyCommand = new ButtonCommand(new RelayCommand(Apply, CanApply));
            FinishCommand = new ButtonCommand(new RelayCommand(Finish, CanFinish));
            CancelCommand = new ButtonCommand(new RelayCommand(Cancel, CanCancel));
        }

        /// <summary>
        /// Gets whether to show the security page.
        /// </summary>
        public bool ShowSecurityPage
        {
            get
            {
                try
                {
                    // Convert.ToBoolean on a string gives false for null and accepts "True" or
                    // "False" in any case. Any other text throws FormatException, which the catch
                    // turns into false, as it does for errors from the engine lookup.
                    var value = Convert.ToBoolean(Engine.GetStringVariableValue("ShowSecurityPage"));
                    return value;
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Gets whether to show the npcap page.
        /// </summary>
        public bool ShowNpcapPage
        {
            get
            {
                try
                {
                    // Parsed the same way as ShowSecurityPage; Init reads it once to decide
                    // whether NpcapPage joins the page list.
                    return Convert.ToBoolean(Engine.GetStringVariableValue("ShowNpcapPage"));
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Gets or sets the text for ApplyButton
        /// </summary>
        public string ApplyButtonText { get; set; }

        /// <summary>
        /// The current page view.
        /// </summary>
        public IView CurrentPage
        {
            get => currentPage;
            set
            {
                // Acts only on a real change: it hides the old page's view model, shows the new
                // one, and raises notices for both CurrentPage and the derived
                // CurrentPageViewModel so bindings to either refresh.
                if (currentPage != value)
                {
                    if (currentPage != null)
                    {
                        currentPage.ViewModel.Visible = false;
                    }

                    currentPage = value;

                    if (currentPage != null)
                    {
                        currentPage.ViewModel.Visible = true;
                    }

                    OnPropertyChanged("CurrentPage");
                    OnPropertyChanged("CurrentPageViewModel");
                }
            }
        }

        /// <summary>
        /// The current page view model
        /// </summary>
        public IPageViewModel CurrentPageViewModel => CurrentPage?.ViewModel as IPageViewModel;

        /// <summary>
        /// Gets the title
        /// </summary>
        public string Title { get; private set; }

        public ButtonCommand PrintCommand { get; private set; }

        /// <summary>
        /// Gets the previous command.
        /// </summary>
        public ButtonCommand PreviousCommand { get; private set; }

        /// <summary>
        /// Gets the next command.
        /// </summary>
        public ButtonCommand NextCommand { get; private set; }

        /// <summary>
        /// Gets the apply command.
        /// </summary>
        public ButtonCommand ApplyCommand { get; private set; }

        /// <summary>
        /// Gets the finish command.
        /// </summary>
        public ButtonCommand FinishCommand { get; private set; }

        /// <summary>
        /// Gets the cancel command.
        /// </summary>
        public ButtonCommand CancelCommand { get; private set; }

        /// <summary>
        /// Set to true by Finish or false by Cancel just before the dispatcher shutdown is
        /// requested; null until one of them runs.
        /// </summary>
        public bool? DialogResult { get; private set; }

        #region Shield images for UAC-Shield

        // http://msdn.microsoft.com/en-us/library/windows/desktop/bb762539(v=vs.85).aspx
        [Flags]
        public enum SHGSI : uint
        {
            SHGSI_ICONLOCATION = 0,
            SHGSI_ICON = 0x000000100,
            SHGSI_SYSICONINDEX = 0x000004000,
            SHGSI_LINKOVERLAY = 0x000008000,
            SHGSI_SELECTED = 0x000010000,
            SHGSI_LARGEICON = 0x000000000,
            SHGSI_SMALLICON = 0x000000001,
            SHGSI_SHELLICONSIZE = 0x000000004
        }

        // http://msdn.microsoft.com/en-us/library/windows/desktop/bb762538(v=vs.85).aspx
        public enum SHSTOCKICONID : uint
        {
            SIID_DOCNOASSOC = 0,
            SIID_DOCASSOC = 1,
            SIID_APPLICATION = 2,
            SIID_FOLDER = 3,
            SIID_FOLDEROPEN = 4,
            SIID_DRIVE525 = 5,
            SIID_DRIVE35 = 6,
            SIID_DRIVEREMOVE = 7,
            SIID_DRIVEFIXED = 8,
            SIID_DRIVENET = 9,
            SIID_DRIVENETDISABLED = 10,
            SIID_DRIVECD = 11,
            SIID_DRIVERAM = 12,
            SIID_WORLD = 13,
            SIID_SERVER = 15,
            SIID_PRINTER = 16,
            SIID_MYNETWORK = 17,
            SIID_FIND = 22,
            SIID_HELP = 23,
            SIID_SHARE = 28,
            SIID_LINK = 29,
            SIID_SLOWFILE = 30,
            SIID_RECYCLER = 31,
            SIID_RECYCLERFULL = 32,
            SIID_MEDIACDAUDIO = 40,
            SIID_LOCK = 47,
            SIID_AUTOLIST = 49,
            SIID_PRINTERNET = 50,
            SIID_SERVERSHARE = 51,
            SIID_PRINTERFAX = 52,
            SIID_PRINTERFAXNET = 53,
            SIID_PRINTERFILE = 54,
            SIID_STACK = 55,
            SIID_MEDIASVCD = 56,
            SIID_STUFFEDFOLDER = 57,
            SIID_DRIVEUNKNOWN = 58,
            SIID_DRIVEDVD = 59,
            SIID_MEDIADVD = 60,
            SIID_MEDIADVDRAM = 61,
            SIID_MEDIADVDRW = 62,
            SIID_MEDIADVDR = 63,
            SIID_MEDIADVDROM = 64,
            SIID_MEDIACDAUDIOPLUS = 65,
            SIID_MEDIACDRW = 66,
            SIID_MEDIACDR = 67,
            SIID_MEDIACDBURN = 68,
            SIID_MEDIABLANKCD = 69,
            SIID_MEDIACDROM = 70,
            SIID_AUDIOFILES = 71,
            SIID_IMAGEFILES = 72,
            SIID_VIDEOFILES = 73,
            SIID_MIXEDFILES = 74,
            SIID_FOLDERBACK = 75,
            SIID_FOLDERFRONT = 76,
            SIID_SHIELD = 77,
            SIID_WARNING = 78,
            SIID_INFO = 79,
            SIID_ERROR = 80,
            SIID_KEY = 81,
            SIID_SOFTWARE = 82,
            SIID_RENAME = 83,
            SIID_DELETE = 84,
            SIID_MEDIAAUDIODVD = 85,
            SIID_MEDIAMOVIEDVD = 86,
            SIID_MEDIAENHANCEDCD = 87,
            SIID_MEDIAENHANCEDDVD = 88,
            SIID_MEDIAHDDVD = 89,
            SIID_MEDIABLURAY = 90,
            SIID_MEDIAVCD = 91,
            SIID_MEDIADVDPLUSR = 92,
            SIID_MEDIADVDPLUSRW = 93,
            SIID_DESKTOPPC = 94,
            SIID_MOBILEPC = 95,
            SIID_USERS = 96,
            SIID_MEDIASMARTMEDIA = 97,
            SIID_MEDIACOMPACTFLASH = 98,
            SIID_DEVICECELLPHONE = 99,
            SIID_DEVICECAMERA = 100,
            SIID_DEVICEVIDEOCAMERA = 101,
            SIID_DEVICEAUDIOPLAYER = 102,
            SIID_NETWORKCONNECT = 103,
            SIID_INTERNET = 104,
            SIID_ZIPFILE = 105,
            SIID_SETTINGS = 106,
            SIID_DRIVEHDDVD = 132,
            SIID_DRIVEBD = 133,
            SIID_MEDIAHDDVDROM = 134,
            SIID_MEDIAHDDVDR = 135,
            SIID_MEDIAHDDVDRAM = 136,
            SIID_MEDIABDROM = 137,
            SIID_MEDIABDR = 138,
            SIID_MEDIABDRE = 139,
            SIID_CLUSTEREDDRIVE = 140,
            SIID_MAX_ICONS = 175
        }

        // http://msdn.microsoft.com/en-us/library/windows/desktop/bb762540(v=vs.85).aspx
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct SHSTOCKICONINFO
        {
            /// <summary>
            /// cbSize must hold the marshalled size of this struct before the shell call, as
            /// UACShieldImageSource sets it; szPath is a fixed buffer of 260 characters.
            /// </summary>
            public uint cbSize;
            public IntPtr hIcon;
            public int iSysIconIndex;
            public int iIcon;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string szPath;
        }

        //http://msdn.microsoft.com/en-us/library/windows/desktop/bb762179(v=vs.85).aspx
        [DllImport("Shell32.dll")]
        public static extern int SHGetStockIconInfo(SHSTOCKICONID siid, SHGSI uFlags, ref SHSTOCKICONINFO psii);

        /// <summary>
        /// UAC-Shield BitmapSource 
        /// http://stackoverflow.com/a/10224722/
        /// </summary>
        /// <returns>UAC-Shield in case of not elevation, else null</returns>
        public BitmapSource UACShieldImageSource
        {
            get
            {
                BitmapSource elevated = null;
                // Returns null when the bundle already runs elevated, so the shield appears only
                // while applying would still ask for elevation.
                if (!KnownProperties.IsWixBundleElevated)
                {
                    // On OS major version 6 or later, the small stock shield icon comes from
                    // SHGetStockIconInfo; older systems use the System.Drawing shield icon.
                    if (Environment.OSVersion.Version.Major >= 6)
                    {
                        SHSTOCKICONINFO sii = new SHSTOCKICONINFO();
                        sii.cbSize = (UInt32)Marshal.SizeOf(typeof(SHSTOCKICONINFO));
                        // ThrowExceptionForHR throws for a failing HRESULT, so on failure the
                        // getter throws instead of returning an image.
                        Marshal.ThrowExceptionForHR(SHGetStockIconInfo(SHSTOCKICONID.SIID_SHIELD, SHGSI.SHGSI_ICON | SHGSI.SHGSI_SMALLICON, ref sii));
                        elevated = Imaging.CreateBitmapSourceFromHIcon(sii.hIcon, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
                    }
                    else
                    {
                        elevated = Imaging.CreateBitmapSourceFromHIcon(SystemIcons.Shield.Handle, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
                    }
                }
                return elevated;
            }
        }

        #endregion

        #region Comands

        /// <summary>
        /// Each can-execute check reads the matching button on the current page, and a missing page
        /// gives false. Previous and Next are also bounded by the index: with 8 pages at index 7, 7
        /// + 1 &lt; 8 fails, so Next is off. Apply further requires a next page to exist, because a
        /// successful apply moves forward.
        /// </summary>
        private bool CanPrint() => CurrentPageViewModel?.PrintButton.Enabled ?? false;

        private bool CanSelectPreviousPage() => CurrentPageViewModel?.PreviousButton.Enabled == true && (currentPageIndex - 1) >= 0;

        private bool CanSelectNextPage() => CurrentPageViewModel?.NextButton.Enabled == true && (currentPageIndex + 1) < pages.Count;

        private bool CanApply() => CurrentPageViewModel?.ApplyButton.Enabled == true && CanSelectNextPage();
        private bool CanFinish() => CurrentPageViewModel?.FinishButton.Enabled == true;
        public bool CanCancel() => CurrentPageViewModel?.CancelButton.Enabled ?? false;

        private void Print()
        {
            // The execute methods check the button again, so a call made while the button is
            // disabled does nothing.
            if (CurrentPageViewModel?.PrintButton.Enabled ?? false)
            {
                // Print stays disabled while the dialog is open and is re-enabled afterwards.
                // Printing happens only when the user confirms and the page provides a paginator.
                CurrentPageViewModel.PrintButton.Enabled = false;
                var dialog = new PrintDialog();
                if (dialog.ShowDialog() == true)
                {
                    if (CurrentPageViewModel is IPrintProvider provider)
                    {
                        dialog.PrintDocument(provider.DocumentPaginator, "Software License Terms");
                    }
                }
                CurrentPageViewModel.PrintButton.Enabled = true;
            }
        }

        private void SelectPreviousPage()
        {
            if (CurrentPageViewModel?.PreviousButton.Enabled == true)
            {
                int pageId = currentPageIndex - 1;
                if (pageId >= 0)
                {
                    SetCurrentPage(pageId);
                }
            }
        }

        private void SelectNextPage()
        {
            if (CurrentPageViewModel?.NextButton.Enabled == true)
            {
                int pageId = currentPageIndex + 1;

                if (pageId < pages.Count)
                {
                    // Leaving the Npcap page starts planning with the engine's current command, so
                    // the plan reflects the choices made so far before the next page appears.
                    if (CurrentPage is NpcapPageView)
                    {
                        Engine.Plan(Engine.Command);
                    }
                    SetCurrentPage(pageId);
                }
            }
        }

        private void SelectLastPage()
        {
            // Targets the final entry of pages, which is FinishPage in both lists Init builds when
            // every view is created.
            int id = pages.Count - 1;
            if (id < pages.Count)
            {
                SetCurrentPage(id);
            }
        }

        private void Apply()
        {
            // When not elevated, asks the engine to elevate with the process's main window as
            // owner. It then polls every 100 ms until elevation is reported or Error has set
            // bootstrapperError.
            if (!KnownProperties.IsWixBundleElevated)
            {
                Engine.Elevate(Process.GetCurrentProcess().MainWindowHandle);
            }

            do
            {
                Thread.Sleep(100);
            }
            while (!KnownProperties.IsWixBundleElevated && !bootstrapperError);

            // Only with the apply button enabled and a next page present. If elevated without
            // error, it starts the engine apply and advances, normally to ProgressPage. Otherwise
            // it jumps to the last page.
            if (CurrentPageViewModel?.ApplyButton.Enabled == true && CanSelectNextPage())
            {
                if (KnownProperties.IsWixBundleElevated && !bootstrapperError)
                {
                    Engine.Apply();
                    SelectNextPage();
                }
                else
                {
                    SelectLastPage();
                }
            }
        }

        private void Finish()
        {
            if (CurrentPageViewModel?.FinishButton.Enabled == true)
            {
                // DialogResult is recorded before the dispatcher shutdown ends the UI loop.
                DialogResult = true;

                BootstrapperApplicationDispatcher.Current.InvokeShutdown();
            }
        }

        private void Cancel()
        {
            if (CurrentPageViewModel?.CancelButton.Enabled == true)
            {
                DialogResult = false;

                BootstrapperApplicationDispatcher.Current.InvokeShutdown();
            }
        }

        private void SetCurrentPage(int pageId)
        {
            IView page = null;

            // An out-of-range id, including -1 from IndexOf on a missing id, clears the current
            // page and sets the index to -1. In that case every command receives a null button.
            if (pageId >= 0 && pageId < pages.Count)
            {
                page = pages[pageId];
            }

            if (page != null)
            {
                currentPageIndex = pageId;

                CurrentPage = page;
            }
            else
            {
                currentPageIndex = -1;

                CurrentPage = null;
            }

            // Re-points every command at the new page's button objects, so the enabled states
            // follow whichever page is shown.
            PrintCommand.Button = CurrentPageViewModel?.PrintButton;
            PreviousCommand.Button = CurrentPageViewModel?.PreviousButton;
            NextCommand.Button = CurrentPageViewModel?.NextButton;
            ApplyCommand.Button = CurrentPageViewModel?.ApplyButton;
            FinishCommand.Button = CurrentPageViewModel?.FinishButton;
            CancelCommand.Button = CurrentPageViewModel?.CancelButton;

            // Picks the text from the engine's command. PlanFinished maps WixBundleAction
            // differently: for example, Modify gives the repair text there but the change text
            // here.
            switch (Engine.Command)
            {
                case PlanAction.Install:
                    ApplyButtonText = Resources.ApplyButtonInstallText;
                    break;
                case PlanAction.Modify:
                    ApplyButtonText = Resources.ApplyButtonChangeText;
                    break;
                case PlanAction.Repair:
                    ApplyButtonText = Resources.ApplyButtonRepairText;
                    break;
                case PlanAction.Uninstall:
                    ApplyButtonText = Resources.ApplyButtonRemoveText;
                    break;
                default:
                    ApplyButtonText = "Apply";
                    break;
            }
        }

        #endregion

        #region IBootstrapperApply

        public void ApplyStarting()
        {
        }

        public void ApplyFinished(ApplyRestart applyRestart)
        {
            // Both restart outcomes count as needing a restart. The event is set in every case, so
            // the waiter in IRootViewModel.Apply always resumes.
            if (applyRestart == ApplyRestart.RestartRequired || applyRestart == ApplyRestart.RestartInitiated)
            {
                restartRequired = true;
            }

            applyResetEvent.Set();
        }

        #endregion

        #region IRootViewModel

        void IRootViewModel.Init()
        {
            // A fresh install gets welcome, license, optional security and Npcap pages, then path,
            // apply, progress and finish; an installed bundle gets the maintenance list. With both
            // optional flags false, the fresh list has six ids and FinishPage sits at index 5.
            if (!KnownProperties.IsBundleInstalled)
            {
                // Start of custom section: 
                // Add here further pages for your own additional setup steps
                pageIds = new List<string>
                {                    
                    "WelcomePage",
                    "LicensePage"
                };
                if (ShowSecurityPage)
                {
                    pageIds.Add("SecurityPage");
                }                
                if (ShowNpcapPage)
                {
                    pageIds.Add("NpcapPage");
                }
                pageIds.Add("PathPage");
                pageIds.Add("ApplyPage");
                pageIds.Add("ProgressPage");
                pageIds.Add("FinishPage");
                // End of custom section: 
            }
            else
            {
                pageIds = new List<string>
                {
                    "MaintenanceWelcomePage",
                    "MaintenanceTypePage",
                    "ApplyPage",
                    "ProgressPage",
                    "FinishPage"
                };
            }

            // Built from the upper-cased bundle name; a null BundleName makes ToUpper throw.
            Title = $"CONTOSO SYSTEMS - {Bundle.BundleName.ToUpper()}-SETUP";

            foreach (string pageId in pageIds)
            {
                IView page = ViewFactory.CreateView(pageId);
                if (page != null)
                {
                    pages.Add(page);
                }
            }

            // For an Arp resume that is not the first start, ProgressPage is shown directly;
            // PlanFinished then performs the apply for this resume type. The index comes from
            // pageIds and is used on pages.
            if (BootstrapperApplication.ResumeType == ResumeType.Arp && !BootstrapperApplicationUI.IsMBAFirstStartUp)
            {
                SetCurrentPage(pageIds.IndexOf("ProgressPage"));
                return;
            }

            // With a pending reboot, a restart is recorded and the last page is shown. If that
            // page is a FinishPageView, its view model is told a restart is required.
            if (BootstrapperApplication.ResumeType == ResumeType.RebootPending || KnownProperties.IsRebootPending)
            {
                restartRequired = true;

                SelectLastPage();

                if ((currentPage as FinishPageView)?.ViewModel is FinishPageViewModel viewModel)
                {
                    viewModel.SetRestartRequired();
                }
            }
            else
            {
                // In every other case the wizard starts at the first page.
                SetCurrentPage(0);
            }
        }

        void IRootViewModel.Apply()
        {
            // Resetting before the apply keeps an earlier signal from releasing the wait at once;
            // WaitOne blocks until ApplyFinished sets the event.
            applyResetEvent.Reset();

            Engine.Apply();

            applyResetEvent.WaitOne();
        }

        #endregion

        #region IBootstrapperPlan

        public void PlanStarting()
        {
            // Shows the waiting text while planning runs, and the change notice updates the button
            // immediately.
            ApplyButtonText = Resources.ApplyButtonWaitText;
            OnPropertyChanged("ApplyButtonText");
        }

        public void PlanFinished()
        {
            // Maps the bundle action to the apply-button text, with both patch actions sharing the
            // update text.
            switch (KnownProperties.WixBundleAction)
            {
                case LaunchAction.Install:
                    ApplyButtonText = Resources.ApplyButtonInstallText;
                    break;
                case LaunchAction.Upgrade:
                    ApplyButtonText = Resources.ApplyButtonChangeText;
                    break;
                case LaunchAction.Modify:
                    ApplyButtonText = Resources.ApplyButtonRepairText;
                    break;
                case LaunchAction.Uninstall:
                    ApplyButtonText = Resources.ApplyButtonRemoveText;
                    break;
                case LaunchAction.PatchUpdate:
                case LaunchAction.PatchRemove:
                    ApplyButtonText = Resources.ApplyButtonUpdateText;
                    break;
                default:
                    ApplyButtonText = "Apply";
                    break;
            }

            // For an Arp resume, finishing the plan leads straight into apply, with the same
            // elevation request and polling as Apply. Pages are not changed on success, since Init
            // already showed ProgressPage.
            if (BootstrapperApplication.ResumeType == ResumeType.Arp)
            {
                if (!KnownProperties.IsWixBundleElevated)
                {
                    Engine.Elevate(Process.GetCurrentProcess().MainWindowHandle);
                }

                do
                {
                    Thread.Sleep(100);
                }
                while (!KnownProperties.IsWixBundleElevated && !bootstrapperError);

                if (KnownProperties.IsWixBundleElevated && !bootstrapperError)
                {
                    Engine.Apply();
                }
                else
                {
                    SelectLastPage();
                }
            }

            // Display correct text at apply button
            OnPropertyChanged("ApplyButtonText");
        }

        #endregion

        #region IBootstrapperError

        public void Error()
        {
            // This one-way flag stops the elevation waits and steers Apply and PlanFinished to the
            // last page.
            bootstrapperError = true;
        }

        #endregion

        #region IBootstrapperShutdown

        public bool Shutdown()
        {
            // Ask for required restart only if elevated (and restart was indeed required)
            var result = false;
            // Asks only when elevated and a restart was recorded. OK returns true; Cancel, or no
            // prompt at all, returns false.
            if (KnownProperties.IsWixBundleElevated && restartRequired)
            {
                if (MessageBox.Show(Resources.CommonRebootRequiredInfoText, Resources.CommonRebootRequiredHeader, MessageBoxButton.OKCancel, MessageBoxImage.Information) == MessageBoxResult.OK)
                {
                    result = true;
                }
            }
            return result; // false == do not restart
        }

        #endregion

    }
}
