/*
 * Drives the installer's UI start-up and exposes itself through five composition contracts.
 * ShowDialog fills the default installation path and turns the command line into a plan action and
 * a silent flag. It then asks for a language on first start, sets the UI culture and evaluates the
 * bundle's conditions. Next it starts detection and polls until the engine's DetectFinished
 * callback flips a flag. Unless DetectRelatedBundle reported a downgrade, it creates the root
 * view, plans the action and either shows the view or applies it silently. Views and view models
 * are picked from the export provider by matching their "View" and "ViewModel" metadata ids.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using BootstrapperApplication.Core;

namespace BootstrapperApplication.UI
{
    /// <summary>
    /// One instance serves as UI, native UI, detect callback sink, view factory and view model
    /// locator, so the detect callbacks write the same fields that ShowDialog reads.
    /// </summary>
    [Export(typeof(IBootstrapperUI))]
    [Export(typeof(IBootstrapperNativeUI))]
    [Export(typeof(IBootstrapperDetect))]
    [Export(typeof(IViewFactory))]
    [Export(typeof(IViewModelLocator))]
    public sealed class BootstrapperApplicationUI : IBootstrapperUI, IBootstrapperNativeUI, IViewFactory, IViewModelLocator, IBootstrapperDetect
    {
        #region fields

        /// <summary>
        /// Static, so other code can read IsMBAFirstStartUp without an instance; it is set only
        /// when no language was stored before ShowDialog ran.
        /// </summary>
        private static bool isMBAFirstStartUp = false;
        /// <summary>
        /// Written by DetectStarting and DetectFinished and polled by ShowDialog; the wait only
        /// ends if DetectFinished runs on another thread while the polling thread sleeps.
        /// </summary>
        private bool isDetectFinished = false;
        /// <summary>
        /// Cleared by a silent switch in ReadCommandLine; it decides whether the dispatcher and
        /// culture are set, whether message boxes appear, and whether views are shown or applied
        /// without a window.
        /// </summary>
        internal bool ShowUI { get; set; } = true;

        /// <summary>
        /// Holds the last operation reported by DetectRelatedBundle, or the enum default if none
        /// arrived; only Downgrade changes what ShowDialog does.
        /// </summary>
        private RelatedOperation relatedBundleOperation;

        private IView languageSelectorView;
        private IView rootView;

        #endregion

        #region properties

        public static bool IsMBAFirstStartUp { get => isMBAFirstStartUp; }

        [Import]
        public IBootstrapperExportProvider ExportProvider { get; set; }

        [Import]
        public IBootstrapperApplication BootstrapperApplication { get; set; }

        [Import]
        public IBootstrapperApplicationData BootstrapperApplicationData { get; set; }

        [Import]
        public IBootstrapperEngine Engine { get; set; }

        [Import]
        public IBootstrapperBundleModel Bundle { get; set; }

        [Import]
        public IBootstrapperLogger Logger { get; set; }

        [Import]
        public IBootstrapperCultureModel CultureModel { get; set; }

        [Import]
        public IBootstrapperPackageModel PackageModel { get; set; }
        
        [Import]
        public IBootstrapperKnownProperties KnownProperties { get; set; }

        /// <summary>
        /// Zero until the root view exists, or when the created view is not an IRootView.
        /// </summary>
        public IntPtr WindowHandle => GetWindowHandle(rootView);

        #endregion

        #region public methods

        /// <summary>
        /// Chooses the plan action from the installed state and the switches, which also set the
        /// silent mode, the installation path and the Npcap choice.
        /// </summary>
        internal PlanAction ReadCommandLine(string[] args)
        {
            PlanAction planAction;
            
            // An installed bundle defaults to Modify and anything else to Install; the switches
            // below can override this.
            if (KnownProperties.IsBundleInstalled)
            {
                planAction = PlanAction.Modify;
            }
            else
            {
                planAction = PlanAction.Install;
            }

            // Arguments are checked in order and the later action switch wins, so "/uninstall
            // /repair" yields Repair; matching is case-insensitive through ToUpper.
            foreach (string arg in args)
            {
                if(arg.ToUpper() == "/S" || arg.ToUpper() == "-S" || arg.ToUpper() == "/QUIET" || arg.ToUpper() == "-QUIET")
                {
                    ShowUI = false;
                }

                if (arg.ToUpper() == "/UNINSTALL" || arg.ToUpper() == "-UNINSTALL")
                {
                    planAction = PlanAction.Uninstall;
                }

                if (arg.ToUpper() == "/REPAIR" || arg.ToUpper() == "-REPAIR")
                {
                    planAction = PlanAction.Repair;
                }

                // Contains matches the switch anywhere in the argument; Split takes the text after
                // the first '=' up to any next one, so "/InstallationPath=D:\Tools" gives path
                // "D:\Tools" and root "D:\".
                if (arg.ToUpper().Contains("/INSTALLATIONPATH=") || arg.ToUpper().Contains("-INSTALLATIONPATH="))
                {
                    string path;
                    string diskDrive;

                    try
                    {
                        path = arg.Split('=')[1];
                        diskDrive = Path.GetPathRoot(path);
                    }
                    catch (Exception)
                    {
                        path = string.Empty;
                        diskDrive = string.Empty;
                    }

                    // The path is kept only when its root is an existing directory; a relative
                    // path such as "Tools" has an empty root and is ignored, as is any path whose
                    // parsing threw.
                    if (Directory.Exists(diskDrive))
                    {
                        Engine.InstallationPath = path;
                    }
                }

                // Opting out writes the string "false" to INSTALL_NPCAP, the same variable the
                // Npcap page writes.
                if (arg.ToUpper() == "/NONPCAP" || arg.ToUpper() == "-NONPCAP")
                {
                    Engine.SetStringVariableValue("INSTALL_NPCAP", "false");
                }
            }

            return planAction;
        }

        public bool? ShowDialog()
        {
            CultureInfo selectedLanguageCulture = CultureInfo.InvariantCulture;

            // The default is filled before the command line is read, so a valid installation path
            // switch replaces it.
            if (String.IsNullOrEmpty(Engine.InstallationPath))
            {
                Engine.InstallationPath = Engine.DefaultInstallationPath;
            }

            PlanAction planAction = ReadCommandLine(Environment.GetCommandLineArgs());

            if (ShowUI)
            {
                // The thread running ShowDialog becomes the dispatcher used by InvokeIfRequired
                // and the one whose culture is set below; in silent mode Current is not assigned
                // here.
                BootstrapperApplicationDispatcher.Current = Dispatcher.CurrentDispatcher;
            }

            this.Logger.LogInformation("Prepare bootstrapper UI window.");

            // Language selection
            if (String.IsNullOrEmpty(Engine.SelectedLanguage))
            {
                // An empty stored language marks the first start, which is the only case in which
                // the language selector is created.
                isMBAFirstStartUp = true;

                languageSelectorView = this.CreateView("LanguageSelectorWindow");

                // In silent mode this returns English without showing a window; a null culture
                // from the selector ends ShowDialog with false.
                selectedLanguageCulture = Show((ILanguageSelectorView)languageSelectorView);

                if (selectedLanguageCulture != null)
                {
                    Engine.SelectedLanguage = selectedLanguageCulture.Name;
                    languageSelectorView.ViewModel.Visible = false;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                selectedLanguageCulture = new CultureInfo(Engine.SelectedLanguage);
            }

            // Set the culture for the Thread if we want to display the GUI
            if (ShowUI)
            {
                CultureInfo.CurrentUICulture = new CultureInfo(selectedLanguageCulture.Name);
                CultureInfo.DefaultThreadCurrentUICulture = new CultureInfo(selectedLanguageCulture.Name);
                // Current was assigned under the same ShowUI condition above, so it is not null
                // here.
                BootstrapperApplicationDispatcher.Current.Thread.CurrentUICulture = new CultureInfo(selectedLanguageCulture.Name);
            }

            // Condition checking
            var conditions = this.BootstrapperApplicationData.GetAllConditions();
            // The first failing condition stops start-up with false; in silent mode no message is
            // shown.
            foreach (IBootstrapperConditionModel condition in conditions)
            {
                if (!Engine.EvaluateCondition(condition.ConditionValue))
                {
                    if (ShowUI)
                    {
                        bool comesFromWxl = false;
                        
                        // Messages may hold per-language parts separated by '|', each prefixed
                        // "culture:"; with SelectedLanguage "de-DE", "en-US:Needs X|de-DE:Braucht
                        // X" shows only "Braucht X".
                        string[] ConditionMessageLanguageSplit = condition.ConditionMessage.Split('|');
                        foreach (string message in ConditionMessageLanguageSplit)
                        {
                            if (message.Contains(string.Format("{0}:", Engine.SelectedLanguage)))
                            {
                                MessageBox.Show(message.Replace(string.Format("{0}:", Engine.SelectedLanguage), ""), global::BootstrapperApplication.UI.Properties.Resources.ConditionFailedHeader, MessageBoxButton.OK, MessageBoxImage.Error);
                                comesFromWxl = true;
                            }
                        }

                        // No part named the selected language, so the whole raw message is shown.
                        if(!comesFromWxl)
                            MessageBox.Show(condition.ConditionMessage, global::BootstrapperApplication.UI.Properties.Resources.ConditionFailedHeader, MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                    
                    return false;
                }
            }

            // By running the detection phase before creating main window we try to avoid flickering
            Engine.Detect();

            // Wait until detection is ready
            do
            {
                Thread.Sleep(100);
            }
            while (!this.isDetectFinished);

            // Any reported operation other than Downgrade, including none at all, continues to the
            // root window.
            if (relatedBundleOperation != RelatedOperation.Downgrade)
            {
                // Create and show the 'normal' UI if we don't want to cancel application because higher version is installed
                rootView = this.CreateView("RootWindow");

                Engine.Plan(planAction);

                // Returns null if CreateView produced no IRootView, since Show only handles root
                // views; in silent mode it returns true after applying the view model.
                return this.Show(rootView);
            }

            if (ShowUI)
            {
                // A downgrade shows the bundle name in an information box when the UI is on, and
                // start-up ends with false either way.
                MessageBox.Show(string.Format(global::BootstrapperApplication.UI.Properties.Resources.CommonDowngradeInfoText, Bundle.BundleName), global::BootstrapperApplication.UI.Properties.Resources.CommonDowngradeHeader, MessageBoxButton.OK, MessageBoxImage.Information);
            }
            
            return false;
        }

        /// <summary>
        /// Returns the first exported IView whose "View" metadata equals id, with its view model
        /// attached when one is found; a missing view or any exception is logged and yields null.
        /// </summary>
        public IView CreateView(string id)
        {
            IView view = null;

            try
            {
                this.Logger.LogInformation("Create view '{0}'.", id);

                view = this.ExportProvider.GetExports<IView>((type, metadata) => HasViewId(metadata, id)).FirstOrDefault();

                if (view != null)
                {
                    // Set view model
                    IViewModel viewModel = this.GetViewModel(view);
                    if (viewModel != null)
                    {
                        view.ViewModel = viewModel;
                    }
                }
                else
                {
                    this.Logger.LogError("The view '{0}' does not exist.", id);
                }
            }
            catch (Exception ex)
            {
                this.Logger.LogError("Failed to create view '{0}': {1}.", id, ex.Message);
            }

            return view;
        }

        /// <summary>
        /// The view's id comes from the ExportMetadata attribute on its own class and is matched
        /// against each view model export's "ViewModel" metadata, so a view marked "NpcapPage" gets
        /// NpcapPageViewModel. Lookup failures are logged and return null.
        /// </summary>
        public IViewModel GetViewModel(IView view)
        {
            string viewId = GetId(view, "View");

            IViewModel viewModel = null;

            try
            {
                this.Logger.LogInformation("Get view model '{0}'.", viewId);

                viewModel = this.ExportProvider.GetExports<IViewModel>((type, metadata) => HasViewModelId(metadata, viewId)).FirstOrDefault();

                if (viewModel == null)
                {
                    this.Logger.LogError("The view model '{0}' does not exist.", viewId);
                }
            }
            catch (Exception ex)
            {
                this.Logger.LogError("Failed to get view model '{0}': {1}.", viewId, ex.Message);
            }

            return viewModel;
        }

        #endregion

        #region private methods

        /// <summary>
        /// The view model is initialised first; silent mode skips the window and calls Apply
        /// instead, reporting true. Non-root views, including null, give null.
        /// </summary>
        private bool? Show(IView view)
        {
            if (view is IRootView rootView)
            {
                InitRootViewModel(rootView);

                if (ShowUI)
                {
                    return rootView.Show();
                }
                else
                {
                    ApplyRootViewModel(rootView);

                    return true;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the selector's choice only with the UI on; in silent mode, or when no view was
        /// created, English is returned.
        /// </summary>
        private CultureInfo Show(ILanguageSelectorView view)
        {
            if (view is ILanguageSelectorView languageSelectorView)
            {
                InitLanguageSelectorViewModel(languageSelectorView);

                if (ShowUI)
                {
                    return languageSelectorView.Show();
                }
            }

            // return English if ShowUI is false
            return new CultureInfo("en");
        }

        private static bool HasViewId(IDictionary<string, object> metadata, string id)
        {
            return HasId(metadata, "View", id);
        }

        private static bool HasViewModelId(IDictionary<string, object> metadata, string id)
        {
            return HasId(metadata, "ViewModel", id);
        }

        private static bool HasId(IDictionary<string, object> metadata, string metadataKey, string id)
        {
            return GetId(metadata, metadataKey) == id;
        }

        /// <summary>
        /// Reads the attribute from the object's runtime type and returns the value's text, or an
        /// empty string when the value is null.
        /// </summary>
        private static string GetId(object obj, string metadataKey)
        {
            var attribute = obj.GetType().GetCustomAttributes(typeof(ExportMetadataAttribute)).FirstOrDefault(temp => ((ExportMetadataAttribute)temp).Name == metadataKey);
            return ((ExportMetadataAttribute)attribute).Value?.ToString() ?? string.Empty;
        }

        /// <summary>
        /// A missing key or a null value becomes an empty string, so exports without the key match
        /// only an empty id.
        /// </summary>
        private static string GetId(IDictionary<string, object> metadata, string metadataKey)
        {
            if (!metadata.TryGetValue(metadataKey, out object result))
            {
                result = null;
            }

            var stringResult = result?.ToString();

            if (stringResult == null)
            {
                stringResult = string.Empty;
            }
            return stringResult;
        }

        /// <summary>
        /// Non-root views and null give IntPtr.Zero.
        /// </summary>
        private static IntPtr GetWindowHandle(IView view)
        {
            if (view is IRootView rootView)
            {
                return rootView.WindowHandle;
            }

            return IntPtr.Zero;
        }

        /// <summary>
        /// Init runs only when the view model implements IRootViewModel; other view models are left
        /// untouched.
        /// </summary>
        private static void InitRootViewModel(IView view)
        {
            if (view.ViewModel is IRootViewModel rootViewModel)
            {
                rootViewModel.Init();
            }
        }

        private static void InitLanguageSelectorViewModel(IView view)
        {
            if (view.ViewModel is ILanguageSelectorViewModel languageSelectorViewModel)
            {
                languageSelectorViewModel.Init();
            }
        }

        private static void ApplyRootViewModel(IRootView rootView)
        {
            if (rootView.ViewModel is IRootViewModel rootViewModel)
            {
                rootViewModel.Apply();
            }
        }
        #endregion

        /// <summary>
        ///     Sent when detection starts.
        /// </summary>
        public void DetectStarting()
        {
            // Clears the flag so that the polling in ShowDialog waits for the detection now
            // starting.
            this.isDetectFinished = false;
        }

        /// <summary>
        ///     Sent when a related bundle is detected.
        /// </summary>
        /// <param name="relatedOperation">Operation the detected related bundle will take.</param>
        public void DetectRelatedBundle(RelatedOperation relatedOperation)
        {
            // Each report overwrites the previous one, so with several related bundles only the
            // last operation counts.
            this.relatedBundleOperation = relatedOperation;
        }

        /// <summary>
        ///     Sent when detection has finished.
        /// </summary>
        public void DetectFinished()
        {
            this.isDetectFinished = true;
        }
    }
}
