using Syritia.Fdt.Container;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Net;
using System.Threading;
using Syritia.Components;
using Syritia.Fdt.Mediator.Configuration;
using Microsoft.Win32;
using System.IO;
using Syritia.Fdt.UI.Controls;
using System.Runtime.InteropServices;
using System.Collections.Generic;

namespace Syritia.Fdt.Mediator {
	/// <summary>
	/// Class DTMWebUpdate - Checks for web updates of installed DTMs and installs them.
	/// </summary>
	public class DTMWebUpdate  {
		private FdtMediator					 fdtMediator = null;
		private CultureInfo					 cultureInfo = null;		
		private BackgroundWorker			 checkDTMWebUpdateServices = null;
		private EventAttachStatus			 checkDTMWebUpdateServicesWorkerEventAttachStatus = EventAttachStatus.NoEventsAttached;
		private bool						 canCancelWebUpdateServices = false;
		private bool						 triggerUpdateEnded = false;
		private WebDtmUpdateDialog			 updateDialog;

		private const string MSI_LIB = "msi";

		/// <summary>
		/// Tasks executed by the background worker.
		/// </summary>
		private enum AsynArgumentDoTasks
		{
			/// <summary>
			/// Passed as the RunWorkerAsync argument and cast back in the DoWork handler to choose
			/// the task.
			/// </summary>
			DO_UPDATE		= 0,
			DO_DOWNLOAD		= 1
		}

		#region MSI Import
		/// <summary>
		/// Values 0 to 5 are mutually exclusive UI levels. EndDialog, ProgressOnly, HideCancel and
		/// SourceResOnly are flags meant to be OR-ed onto a level.
		/// </summary>
		internal enum MsiInstallUILevel : uint
		{
			NoChange		= 0,
			Default			= 1,
			None			= 2,
			Basic			= 3,
			Reduced			= 4,
			Full			= 5,
			EndDialog		= 0x80,
			ProgressOnly	= 0x40,
			HideCancel		= 0x20,
			SourceResOnly	= 0x100
		}

		#region Nested type: MsiInstallState

		/// <summary>
		/// MSI Installer return codes.
		/// </summary>
		internal enum MsiInstallState
		{
			/// <summary>
			/// Product is not used
			/// </summary>
			NotUsed = -7,

			/// <summary>
			/// Configuration data corrupt
			/// </summary>
			BadConfig = -6,

			/// <summary>
			/// Installation suspended or in progress
			/// </summary>
			Incomplete = -5,

			/// <summary>
			/// Installation source absent
			/// </summary>
			SourceAbsent = -4,

			/// <summary>
			/// Return buffer overflow
			/// </summary>
			MoreData = -3,

			/// <summary>
			/// Invalid function argument
			/// </summary>
			InvalidArg = -2,

			/// <summary>
			/// Unrecognized product or feature
			/// </summary>
			Unknown = -1,

			/// <summary>
			/// Broken State. Application is installed but certain elements are missing (not used)
			/// </summary>
			Broken = 0,

			/// <summary>
			/// Advertised feature
			/// </summary>
			Advertised = 1,

			/// <summary>
			/// Component being removed (action state) - not installed
			/// </summary>
			Removed = 1,

			/// <summary>
			/// Uninstalled (or action state absent but clients remain)
			/// </summary>
			Absent = 2,

			/// <summary>
			/// Installed on local drive - Product is installed for the specified user
			/// </summary>
			Local = 3,

			/// <summary>
			/// Run from source, CD or net - Product is installed for a different user
			/// </summary>
			Source = 4,

			/// <summary>
			/// Use default state
			/// </summary>
			Default = 5
		}
		#endregion

		#region Nested enum MsiError

		/// <summary>
		/// flags passed to msi
		/// </summary>
		internal enum MsiError : uint
		{
			/// <summary>
			/// NoError and Success are aliases for 0; the code compares against NoError.
			/// </summary>
			NoError = 0,
			Success = 0,
			FileNotFound = 2,
			AccessDenied = 5,
			InvalidHandle = 6,
			NotEnoughMemory = 8,
			InvalidData = 13,
			OutOfMemory = 14,
			InvalidParameter = 87,
			OpenFailed = 110,
			DiskFull = 112,
			CallNotImplemented = 120,
			BadPathName = 161,
			NoData = 232,
			MoreData = 234,
			NoMoreItems = 259,
			Directory = 267,
			FileInvalid = 1006,
			AppHelpBlock = 1259,
			InstallServiceFailure = 1601,
			InstallUserExit = 1602,
			InstallFailure = 1603,
			InstallSuspend = 1604,
			UnknownProduct = 1605,
			UnknownFeature = 1606,
			UnknownComponent = 1607,
			UnknownProperty = 1608,
			InvalidHandleState = 1609,
			BadConfiguration = 1610,
			IndexAbsent = 1611,
			InstallSourceAbsent = 1612,
			InstallPackageVersion = 1613,
			ProductUninstalled = 1614,
			BadQuerySyntax = 1615,
			InvalidField = 1616,
			InstallAlreadyRunning = 1618,
			InstallPackageOpenFailed = 1619,
			InstallPackageInvalid = 1620,
			InstallUIFailure = 1621,
			InstallLogFailure = 1622,
			InstallLanguageUnsupported = 1623,
			InstallTransformFailure = 1624,
			InstallPackageRejected = 1625,
			FunctionNotCalled = 1626,
			FunctionFailed = 1627,
			InvalidTable = 1628,
			DatatypeMismatch = 1629,
			UnsupportedType = 1630,
			CreateFailed = 1631,
			InstallTempUnwritable = 1632,
			InstallPlatformUnsupported = 1633,
			InstallNotUsed = 1634,
			PatchPackageOpenFailed = 1635,
			PatchPackageInvalid = 1636,
			PatchPackageUnsupported = 1637,
			ProductVersion = 1638,
			InvalidCommandLine = 1639,
			InstallRemoteDisallowed = 1640,
			SuccessRebootInitiated = 1641,
			PatchTargetNotFound = 1642,
			InstallTransformRejected = 1643,
			InstallRemoteProhibited = 1644,
			InvalidDataType = 1804,
			BadUserName = 2202,
			SucessRebootRequired = 3010,
			/// <summary>
			/// E_Fail is an HRESULT above int range, which is why the enum's base type is uint.
			/// </summary>
			E_Fail = 0x80004005
		}
		#endregion

		/// <summary>
		/// Filtered at Error, which is the only level this class traces at.
		/// </summary>
		private static readonly TraceSource traceSource = new TraceSource("Syritia.Fdt.Mediator", SourceLevels.Error);

		/// <summary>
		/// CharSet.Auto makes the marshaler bind the Unicode exports on NT-family Windows.
		/// </summary>
		[DllImport(MSI_LIB, CharSet = CharSet.Auto)]
		static extern MsiError MsiOpenProduct(string product, out IntPtr handle);
        
		[DllImport(MSI_LIB, CharSet = CharSet.Auto)]
		static extern MsiError MsiOpenPackage(string path, out IntPtr handle);
        
		[DllImport(MSI_LIB, CharSet = CharSet.Auto)]
		static extern MsiError MsiCloseHandle(IntPtr handle);
        
		[DllImport(MSI_LIB, CharSet = CharSet.Auto)]
		static extern MsiError MsiGetProductProperty(IntPtr productHandle, string property, string value, ref UInt32 valueSize);
        
		[DllImport(MSI_LIB, CharSet = CharSet.Auto)]
		static extern MsiInstallUILevel MsiSetInternalUI(MsiInstallUILevel level, ref IntPtr parentWindow);
        
		[DllImport(MSI_LIB, CharSet = CharSet.Auto)]
		static extern MsiError MsiInstallProduct(string product, string commandLine);

		[DllImport(MSI_LIB, CharSet = CharSet.Auto)]
		static extern MsiError MsiGetProductInfo(string product, string property, string value, ref UInt32 valueSize);

		[DllImport(MSI_LIB, CharSet = CharSet.Auto)]
		static extern MsiError MsiEnumProducts(uint index, string product);

		[DllImport(MSI_LIB, CharSet = CharSet.Auto)]
		static extern MsiError MsiEnumComponents(uint index, string component);

		[DllImport(MSI_LIB, CharSet = CharSet.Auto)]
		static extern MsiError MsiGetProductCode(string component, string product);

		[DllImport(MSI_LIB, CharSet = CharSet.Auto)]
		static extern MsiError MsiEnumRelatedProducts(string upgradeCode, uint reserved, uint index, string product);

		#endregion MSI Import
		#region Events
		/// <summary>
		/// Occurs when progress of verification has started.
		/// </summary>
		public event EventHandler<Container.ProgressChangedEventArgs> progressStarted = null;

		/// <summary>
		/// Occurs when progress of verification has been changed.
		/// </summary>
		public event EventHandler<Container.ProgressChangedEventArgs> progressChanged = null;

		/// <summary>
		/// Occurs when progress of verification has ended.
		/// </summary>
		public event EventHandler<Container.ProgressChangedEventArgs> progressEnded = null;

		/// <summary>
		/// Occurs when update process has ended.
		/// </summary>
		public event EventHandler<CancelEventArgs>		updateEnded = null;
		#endregion Events

		/// <summary>
		/// Initializes a new instance of the <see cref="DTMWebUpdate"/> class.
		/// </summary>
		/// <param name="fdtMediator">Returns a instance of the FDT container.</param>
		public DTMWebUpdate(FdtMediator fdtMediator)
		{
			// Captured on the creating thread for use later on the worker thread.
			cultureInfo = Thread.CurrentThread.CurrentUICulture;
			this.fdtMediator = fdtMediator;
		}

		/// <summary>
		/// Invokes the check for web update method.
		/// </summary>
		public void CheckForWebUpdate()
		{
			InternalStartUpdate();
		}

		/// <summary>
		/// Aborts the update service. 
		/// </summary>
		public void AbortUpdateService()
		{
			// Only a started run can be cancelled. The flag is cleared so that repeated aborts
			// call CancelAsync only once.
			if (canCancelWebUpdateServices)
			{
				checkDTMWebUpdateServices.CancelAsync();
				canCancelWebUpdateServices = false;
			}
		}
		#region Event Invokers
		/// <summary>
		/// Fires the <see cref="progressStarted"/> event.
		/// </summary>
		/// <param name="arg">Event arguments.</param>
		protected void OnProgressStarted(Container.ProgressChangedEventArgs arg)
		{
			if (progressStarted != null)
			{
				progressStarted(this, arg);
			}
			if (updateDialog != null)
			{
				updateDialog.OnStartProgress(arg.Text);
			}
		}
		/// <summary>
		/// Fires the <see cref="progressChanged"/> event.
		/// </summary>
		/// <param name="arg">Event arguments.</param>
		protected void OnProgressChanged(Container.ProgressChangedEventArgs arg)
		{
			if (progressChanged != null)
			{
				progressChanged(this, arg);
			}
			if (updateDialog != null)
			{
				updateDialog.OnProgressChanged(arg.Text, arg.Percent);
			}
		}
		/// <summary>
		/// Fires the <see cref="progressEnded"/> event.
		/// </summary>
		/// <param name="arg">Event arguments.</param>
		protected void OnProgressEnded(Container.ProgressChangedEventArgs arg)
		{
			if (progressEnded != null)
			{
				progressEnded(this, arg);
			}
			if (updateDialog != null)
			{
				updateDialog.OnEndProgress();
			}
		}

		/// <summary>
		/// Fires the <see cref="updateEnded"/> event.
		/// </summary>
		/// <param name="e">System.ComponentModel.CancelEventArgs object.</param>
		protected void OnUpdateEnded(CancelEventArgs e)
		{
			if (updateEnded != null)
			{
				updateEnded(this, e);
			}
		}

		/// <summary>
		/// Starts the download of the selected DTMs.
		/// </summary>
		/// <param name="sender">The sender Object.</param>
		/// <param name="e">EventArgs object.</param>
		protected void updateDialog_StartDownloadOperation(object sender, EventArgs e)
		{
			InternalStartDownload();
		}

		/// <summary>
		/// Updates the dialog_ abort operation.
		/// </summary>
		/// <param name="sender">The sender Object.</param>
		/// <param name="e">EventArgs object.</param>
		protected void updateDialog_AbortOperation(object sender, EventArgs e)
		{
			// Hides the dialog and reports updateEnded with Cancel set to true, whether or not a
			// run was active.
			AbortUpdateService();
			updateDialog.Hide();
			OnUpdateEnded(new CancelEventArgs(true));
		}

		/// <summary>
		/// Attaches the web update services background worker events.
		/// </summary>
		private void AttachDTMWebUpdateServicesBackgroundWorkerEvents()
		{
			// Prevents the handlers from being attached twice to the same worker, which would run
			// DoWork twice and raise each progress event twice.
			if (checkDTMWebUpdateServicesWorkerEventAttachStatus == EventAttachStatus.NoEventsAttached)
			{
				checkDTMWebUpdateServices.DoWork += new DoWorkEventHandler(checkDTMWebUpdateServices_DoWork);
				checkDTMWebUpdateServices.ProgressChanged += new ProgressChangedEventHandler(checkDTMWebUpdateServices_ProgressChanged);
				checkDTMWebUpdateServices.RunWorkerCompleted += new RunWorkerCompletedEventHandler(checkDTMWebUpdateServices_RunWorkerCompleted);
				checkDTMWebUpdateServicesWorkerEventAttachStatus = EventAttachStatus.EventsAttached;
			}
		}

		/// <summary>
		/// Checks the DTM web update services_ do work.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="System.ComponentModel.DoWorkEventArgs"/> instance containing the event data.</param>
		private void checkDTMWebUpdateServices_DoWork(object sender, DoWorkEventArgs e)
		{
			// e.Argument is the task value given to RunWorkerAsync; any other value does nothing.
			if ((AsynArgumentDoTasks)e.Argument == AsynArgumentDoTasks.DO_UPDATE)
			{
				InternalCheckForWebUpdate(sender as BackgroundWorker, e);
			}
			else if ((AsynArgumentDoTasks)e.Argument == AsynArgumentDoTasks.DO_DOWNLOAD)
			{
				InternalDownloadAndInstall(sender as BackgroundWorker, e);
			}
		}

		/// <summary>
		/// Checks the DTM web update services_ progress changed.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="System.ComponentModel.ProgressChangedEventArgs"/> instance containing the event data.</param>
		private void checkDTMWebUpdateServices_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
		{
			String userState = "";
	
			// UserState is optional, and without it the progress text is empty. The percent is
			// narrowed to short for the container's event arguments.
			if (e.UserState != null)
			{
				userState = e.UserState.ToString();
			}

			OnProgressChanged(new Container.ProgressChangedEventArgs("", "", userState, (short)e.ProgressPercentage, true));
		}

		/// <summary>
		/// Checks the DTM web update services_ run worker completed.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="System.ComponentModel.RunWorkerCompletedEventArgs"/> instance containing the event data.</param>
		private void checkDTMWebUpdateServices_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			// A worker exception is traced in full, its message becomes the final progress text,
			// and progress is ended before returning.
			if (e.Error != null)
			{
				traceSource.TraceEvent(TraceEventType.Error, 0, e.Error.ToString());
				OnProgressChanged(new Container.ProgressChangedEventArgs("", e.Error.Message, "", 100, false));
				OnProgressEnded(new Container.ProgressChangedEventArgs("", "", "", 100, true));
				return;
			}
			if (e.Cancelled)
			{
				OnProgressChanged(new Container.ProgressChangedEventArgs("", "", "", 100, false));
			}
			else
			{
				OnProgressChanged(new Container.ProgressChangedEventArgs("", "", "", 100, false));
			}
			OnProgressEnded(new Container.ProgressChangedEventArgs("", "", "", 100, true));
			// Raised only after a download run. The error path above returns before this point, so
			// a run that threw never raises updateEnded.
			if (triggerUpdateEnded == true)
			{
				OnUpdateEnded(new CancelEventArgs(false));
			}

		}
		#endregion Event Invokers

		#region Internal web update process
		/// <summary>
		/// Start the update process
		/// </summary>
		private void InternalStartUpdate()
		{
			// A fresh worker is created for each run. The attach status is reset so the handlers
			// are attached to this new instance exactly once.
			checkDTMWebUpdateServices = new BackgroundWorker();
			checkDTMWebUpdateServices.WorkerReportsProgress = true;
			checkDTMWebUpdateServices.WorkerSupportsCancellation = true;
			checkDTMWebUpdateServicesWorkerEventAttachStatus = EventAttachStatus.NoEventsAttached;
			// attach events
			AttachDTMWebUpdateServicesBackgroundWorkerEvents();

			canCancelWebUpdateServices = true;
			checkDTMWebUpdateServices.RunWorkerAsync(AsynArgumentDoTasks.DO_UPDATE);
		}

		/// <summary>
		/// Downloads and installs the selected DTMs.
		/// </summary>
		private void InternalStartDownload()
		{
			// Cancellation is disabled while the worker is replaced, so AbortUpdateService cannot
			// act on the instance being swapped out.
			canCancelWebUpdateServices = false;
			checkDTMWebUpdateServices = new BackgroundWorker();
			checkDTMWebUpdateServices.WorkerReportsProgress = true;
			checkDTMWebUpdateServices.WorkerSupportsCancellation = true;
			checkDTMWebUpdateServicesWorkerEventAttachStatus = EventAttachStatus.NoEventsAttached;
			// attach events
			AttachDTMWebUpdateServicesBackgroundWorkerEvents();

			canCancelWebUpdateServices = true;
			checkDTMWebUpdateServices.RunWorkerAsync(AsynArgumentDoTasks.DO_DOWNLOAD);
		}

		private void InternalCheckForWebUpdate(BackgroundWorker backgroundWorker, DoWorkEventArgs doWorkEventArgs)
		{
			// Check runs and download runs take the same lock, so they execute one at a time.
			lock(this)
			{
				// Worker threads do not take the UI culture of the thread that created this
				// object, so the culture captured in the constructor is applied here.
				Thread.CurrentThread.CurrentUICulture = cultureInfo;
				
				IList<string> vedors					= GetRegisteredWebUpdateVendors();
				IDictionary<string, IDtmWebUpdateItem> modules		= null;
				IList<IDtmWebUpdateItem> updates		= new List<IDtmWebUpdateItem>(50);

				// A new dialog is built for every check, and its download and abort events lead
				// back into this object.
				updateDialog = new WebDtmUpdateDialog(fdtMediator.SyritiaFdtContainer);
				updateDialog.StartDownloadOperation			+= new EventHandler(updateDialog_StartDownloadOperation);
				updateDialog.AbortOperation					+= new EventHandler(updateDialog_AbortOperation);

				IDtmWebUpdateItem webUpdateItem;
				IDtmWebUpdate	vendorService;
				IList<IDtmWebUpdateItem> checkRswItems;
				// Getting the catalog from the Mediator
				IDtmCatalog catalog = fdtMediator.SyritiaFdtContainer.DtmCatalog;
				FdtMediatorConfiguration config = (FdtMediatorConfiguration)fdtMediator.ConfigurationService.ReadConfiguration("Syritia.Fdt.Mediator.Configuration");
			
				int counter = 0;
				updateDialog.Open();
				OnProgressStarted(new Container.ProgressChangedEventArgs("", "Checking for updates", "", 0, true));
				foreach(string vendor in vedors)
				{
					// Percent is reported before counter is incremented, so with 4 vendors the
					// steps are 0, 25, 50 and 75, and the final 100 comes from OnProgressEnded. An
					// empty vendor list skips the loop, so Count is never a zero divisor.
					OnProgressChanged(new Container.ProgressChangedEventArgs("", string.Format("Vendor:{0}", vendor), "", (short)(counter * 100 / vedors.Count), true));
					counter++;
					// Check if the user has cancelled
					if(backgroundWorker.CancellationPending)
					{
						// Cancelling returns before UpdateList, so the dialog is not given a
						// partial list.
						OnProgressEnded(new Container.ProgressChangedEventArgs("", "", "", 100, true));
						return;
					}

					vendorService = GetDtmWebUpdateService(vendor);
					vendorService.SetLANSettings(config.LANSettingProxyAddress, config.LANSettingProxyPort, config.LANSettingUseSystemCredential, config.LANSettingProxyIENoProxy);
					modules = GetVendorInstalledModules(vendorService, catalog);

					if(modules.Count > 0)
					{
						foreach(string id in modules.Keys)
						{
							webUpdateItem = modules[id];
							
							// Check if the user has cancelled
							if(backgroundWorker.CancellationPending)
							{
								OnProgressEnded(new Container.ProgressChangedEventArgs("", "", "", 100, true));
								return;
							}

							checkRswItems = vendorService.SendUpdate(webUpdateItem);
							if(checkRswItems.Count > 0)
							{
								foreach(IDtmWebUpdateItem item in checkRswItems)
								{
									// An offered item is listed whenever its version string
									// differs from the installed one. This is string inequality,
									// not an ordered compare.
									if(item.Version != webUpdateItem.Version)
									{
										updates.Add(item);
									}
								}
							}
						}
					}
				}

				updateDialog.UpdateList(updates);
				OnProgressEnded(new Container.ProgressChangedEventArgs("", "", "", 100, true));
				// Cleared so that completing the check does not raise updateEnded, and the dialog
				// stays open for the user's selection. Only a finished download run sets the flag.
				triggerUpdateEnded = false;
			}
		}

		/// <summary>
		/// Downloads and installs the DTMs selected in the update dialog.
		/// </summary>
		/// <param name="backgroundWorker">The background worker.</param>
		/// <param name="doWorkEventArgs">The <see cref="System.ComponentModel.DoWorkEventArgs"/> instance containing the event data.</param>
		private void InternalDownloadAndInstall(BackgroundWorker backgroundWorker, DoWorkEventArgs doWorkEventArgs)
		{
			lock (this)
			{
				IList<IDtmWebUpdateItem> listOfItemsForDownload = updateDialog.SelectedDTMs;
				// With nothing selected, no progress events are raised, but the display is still
				// ended and updateEnded still follows.
				if (listOfItemsForDownload.Count > 0)
				{
					OnProgressStarted(new Container.ProgressChangedEventArgs("", "Downloading", "", 0, true));
					int counter = 0;
					foreach (IDtmWebUpdateItem item in listOfItemsForDownload)
					{
						// Check if the user has cancelled
						if (backgroundWorker.CancellationPending)
						{
							OnProgressEnded(new Syritia.Fdt.Container.ProgressChangedEventArgs("", "", "", 100, true));
							return;
						}
						// Same scheme as the vendor loop: with 3 selected DTMs the steps are 0, 33
						// and 66.
						OnProgressChanged(new Container.ProgressChangedEventArgs("", string.Format("Installing: {0}", item.ModuleName), "", (short)(counter * 100 / listOfItemsForDownload.Count), true));
						counter++;
			
						// An exception here ends the run. BackgroundWorker passes it to
						// RunWorkerCompleted as e.Error, and the remaining items are not
						// installed.
						DownloadAndInstall(item);
					}
					OnProgressEnded(new Syritia.Fdt.Container.ProgressChangedEventArgs("", "", "", 100, true));
				}
				updateDialog.EndDisplay();
				triggerUpdateEnded = true;
			}
		}

		/// <summary>
		/// Gets the resources of the selected vendor.
		/// </summary>
		/// <param name="vendorService">Returns the vendor service.</param>
		/// <param name="catalog">Returns the catalog to checj for updatable resources.</param>
		/// <returns></returns>
		private IDictionary<string, IDtmWebUpdateItem> GetVendorInstalledModules(
			IDtmWebUpdate vendorService, 
			IDtmCatalog catalog)
		{
			IDictionary<string, IDtmWebUpdateItem> modules = new Dictionary<string, IDtmWebUpdateItem>(50);

			foreach(IDtmProxy currDtmProxy in catalog.DtmTypes)
			{
				// Vendor names must match exactly, and only installed DTM types are considered.
				if(currDtmProxy.Vendor == vendorService.Vendor && currDtmProxy.IsInstalled == true)
				{
					IDtmWebUpdateItem item = null;
					string id;
					string productCode	= GetModuleID(currDtmProxy.ProgId, out id);
					// Several DTM types can share one installer and therefore one upgrade code, so
					// the dictionary keeps one item per code. Types without an upgrade code are
					// skipped.
					if(productCode.Length > 0 && modules.ContainsKey(productCode) == false)
					{
						item = GetModuleItem(productCode, id, vendorService);
						if(item != null)
						{
							modules.Add(productCode, item);
						}
					}
				}
			}
			return modules;
		}
		/// <summary>
		/// Gets the module item.
		/// </summary>
		/// <param name="productCode">The upgrade code of the module.</param>
		/// <param name="id">Returns a id tag.</param>
		/// <param name="vendorService">Returns the vendor service.</param>
		/// <returns>IDtmWebUpdateItem Item.</returns>
		private IDtmWebUpdateItem GetModuleItem(string productCode, string id, IDtmWebUpdate vendorService)
		{
			uint buffersize		= 255;
			string versionString = new string(' ', 255);
			string productName = new string(' ', 255);
			string webServiceURI = new string(' ', 255);
			// The space-filled strings act as 255-character output buffers. After each call
			// buffersize holds the length written, so Substring drops the padding. buffersize is
			// reset to 255 before every call because the call overwrites it.
			string updateRateString = new string(' ', 255);
			IntPtr activeSession = IntPtr.Zero;
			IntPtr productHandle = IntPtr.Zero;
			DtmWebUpdateItem item = new DtmWebUpdateItem();
			item.SystemTag = Guid.Empty;
			item.ModuleID = productCode;
			item.Vendor = vendorService.Vendor;
			// Determine latest version
			productCode = GetLatestProductCodeFromUpgradeCode(productCode);

			if(productCode.Length == 0)
			{
				return null;
			}

			buffersize = 255;
			MsiGetProductInfo(productCode, "VersionString", versionString, ref buffersize);
			item.Version = versionString.Substring(0, (int)buffersize);
			int buildNumber = 0;
			// Dots are removed before parsing, so "2.10.3" becomes 2103. A version that is still
			// not an integer, or that overflows int, leaves BuildNumber at 0.
			int.TryParse(item.Version.Replace(".", ""), out buildNumber);
			item.BuildNumber = buildNumber;

			buffersize = 255;
			MsiGetProductInfo(productCode, "ProductName", productName, ref buffersize);
			item.ModuleName = productName.Substring(0, (int)buffersize);

			// Suppress the internal installer UI.
			MsiSetInternalUI(MsiInstallUILevel.None, ref activeSession);			

			// The update rate and service URI are product properties and need an open handle. If
			// the product cannot be opened, the module is left out of the check.
			if(MsiOpenProduct(productCode, out productHandle) == MsiError.NoError)
			{
				buffersize = 255;
				MsiGetProductProperty(productHandle, vendorService.MsiUpdateRatePropertyKey, updateRateString, ref buffersize);
				item.UpdateRate = updateRateString.Substring(0, (int)buffersize);
				buffersize = 255;
				MsiGetProductProperty(productHandle, vendorService.MsiUpdateURIPropertyKey, webServiceURI, ref buffersize);
				item.WebServiceURI = webServiceURI.Substring(0, (int)buffersize);
				item.BuildTime = String.Empty;
				item.Comment = String.Empty;
				MsiCloseHandle(productHandle);
				return item;
			}

			return null;
		}
		private string GetLatestProductCodeFromUpgradeCode(string upgradeCode)
		{
			uint buffersize;
			string productVersion, relatedProduct;
			uint index = 0;
			int minor = 0;
			int major = 0;
			int build = 0;
			int lastMinor = 0;
			int lastMajor = 0;
			int lastBuild = 0;

			string lastProduct = string.Empty;

			MsiError result = MsiError.NoError;
			// Enumeration stops at the first result other than NoError, which includes NoMoreItems
			// after the last related product. An upgrade code with no installed products yields an
			// empty string.
			while(result == MsiError.NoError)
			{
				
				relatedProduct = new string(' ', 255);

				// Get related product codes for upgrade code
				result = MsiEnumRelatedProducts(upgradeCode, 0, index++, relatedProduct);
				if(result == MsiError.NoError)
				{
					// Get related product information
					productVersion = new string(' ', 255);
					buffersize = 255;
					MsiGetProductInfo(relatedProduct, "VersionString", productVersion, ref buffersize);
					string[] verionNumbers = productVersion.Substring(0, (int)buffersize).Split(new char[] { '.' });

					// Only versions with exactly three parts are parsed. For any other shape,
					// major, minor and build keep the values parsed for the previous related
					// product.
					if(verionNumbers.Length == 3)
					{
						int.TryParse(verionNumbers[0], out major);
						int.TryParse(verionNumbers[1], out minor);
						int.TryParse(verionNumbers[2], out build);
					}
					// Decide which is the latest
					bool updateLast = false;
					// Picks the highest version by comparing major, then minor, then build as
					// numbers, so 1.2.10 beats 1.2.9, which a string compare would not. A tie
					// keeps the product found first. Since the running maximum starts at 0.0.0, a
					// product of exactly 0.0.0 is never chosen.
					if(major >= lastMajor)
					{
						if(major > lastMajor)
						{
							updateLast = true;
						}
						else
						{
							if(minor >= lastMinor)
							{
								if(minor > lastMinor)
								{
									updateLast = true;
								}
								else
								{
									if(build > lastBuild)
									{
										updateLast = true;
									}
								}
							}
						}
					}
					if(updateLast == true)
					{
						// Update since this is newer version
						lastProduct = relatedProduct;
						lastMajor = major;
						lastMinor = minor;
						lastBuild = build;
					}
				}
			}

			return lastProduct;
		}
		/// <summary>
		/// Gets the module ID for a DTM according the its ProgId in registry.
		/// </summary>
		/// <param name="dtmProgId">Returns the ProdId for he DTM.</param>
		/// <param name="idTag">id tag</param>
		/// <returns>The module id for a DTM</returns>
		private string GetModuleID(string dtmProgId, out string idTag)
		{
			string upgradeCode  = String.Empty;
			idTag = String.Empty;
			// Open prodId Key
			RegistryKey key = Registry.ClassesRoot.OpenSubKey(dtmProgId);
			if(key != null)
			{
				// Open CLSID Key and retrieve value (name of the class id)
				key = key.OpenSubKey("CLSID");
			}
			if(key != null)
			{
				idTag = key.GetValue("") as string;
			}
			// Open CLSID Key
			key = Registry.ClassesRoot.OpenSubKey("CLSID");
			// Open CLSID[id]
			key = key.OpenSubKey(idTag);
			if(key != null)
			{
				// Open UpgradeCode Key
				key = key.OpenSubKey("UpgradeCode");
			}
			if(key != null)
			{
				// Retreive default string, which must exist
				upgradeCode = key.GetValue("") as string;
			}

			return upgradeCode;
		}

		/// <summary>
		/// Gets the IDtmWebUpdate service for the given vendor, if there is one.
		/// </summary>
		/// <param name="vendor">Returns the name of the vendor.</param>
		/// <returns>The vendor service.</returns>
		private IDtmWebUpdate GetDtmWebUpdateService(string vendor)
		{
				return DTMWebUpdateFactory.CreateServiceInstance(vendor);
		}

		/// <summary>
		/// Gets the register web update vendors.
		/// </summary>
		/// <returns>IList with all vendors.</returns>
		private IList<string> GetRegisteredWebUpdateVendors()
		{
			// The vendor list is fixed in code. Each name must equal IDtmProxy.Vendor of the
			// installed DTMs and is also passed to DTMWebUpdateFactory.
			List<string> vendors = new List<string>(255);
			vendors.Add("Example Devices GmbH");

			return vendors;
		}

		/// <summary>
		/// Downloads the installs the selected DTM.
		/// </summary>
		/// <param name="item">IDTMWebUpdateItem object of the choosen module.</param>
		private void DownloadAndInstall(IDtmWebUpdateItem item)
		{
			// Create the Web Client.
			WebClient web = new WebClient();
			// GetTempFileName already creates an empty file, which DownloadFile overwrites.
			string msiPath = Path.GetTempFileName();
			RegistryKey subKey		= null;
			RegistryKey baseKey		= null;
			baseKey = Microsoft.Win32.Registry.CurrentUser;
			subKey = baseKey.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Internet Settings");
			// A missing ProxyEnable value converts to false, and a nonzero DWORD converts to true.
			bool ProxyEnable = Convert.ToBoolean(subKey.GetValue("ProxyEnable"));
			string ProxyServer = subKey.GetValue("ProxyServer") as string;
			// NoProxyProxyIE selects the proxy. A value of 2 uses the system proxy server when it
			// is enabled and set, and 1 uses the item's address and port when the system proxy is
			// off. Otherwise the WebClient keeps its default proxy.
			if (ProxyEnable == true && !string.IsNullOrEmpty(ProxyServer) && item.NoProxyProxyIE == 2)
			{
				web.Proxy = new WebProxy(ProxyServer);
			}
			if (ProxyEnable == false && item.NoProxyProxyIE == 1)
			{   
				// ProxyPort is a string converted to Int16, so it must be numeric and at most
				// 32767, for example "8080".
				web.Proxy = new WebProxy(item.ProxyAddress, Convert.ToInt16(item.ProxyPort));
			}
			if (item.SystemCredential == true)
			{
				web.Proxy.Credentials = CredentialCache.DefaultCredentials;
			}
			web.DownloadFile(item.DownloadURI, msiPath);

			IntPtr productHandle;
			// The download is installed only if it opens as an MSI package.
			if(MsiOpenPackage(msiPath, out productHandle) == MsiError.NoError)
			{
				string property = new string(' ', 255);
				UInt32 valueSize = 255;
				MsiGetProductProperty(productHandle, "SICKUPDATEURI", property, ref valueSize);
				MsiGetProductProperty(productHandle, "SICKUPDATERATE", property, ref valueSize);
				MsiCloseHandle(productHandle);
				// The installer UI level set by MsiSetInternalUI during the check (None) still
				// applies to this install, because that setting belongs to the process.
				MsiInstallProduct(msiPath, "");
			}
			// The temporary file is deleted whether or not it opened as a package.
			File.Delete(msiPath);
		}
		#endregion
	}
}
