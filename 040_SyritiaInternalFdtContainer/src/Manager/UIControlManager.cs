/*
 * Manages the lifetime of DTM user-interface controls on the main form's UI thread. Add and remove
 * requests from any thread are routed to that thread: calls already on it run directly, while
 * others go through the main form invoker, with adds queued and removes awaited. An add resolves a
 * class id or ProgID from the DTM object and creates the control, wrapping a COM control in an
 * ActiveX host. It then raises PreOpen and Opened, calls Init and records the control under a new
 * invoke id. A close has two phases: a control that agrees to release is queued in a cleanup
 * table, and ManageUICleanUp drops its entries and raises Closed only once CloseRemovedUIControl
 * has also reported that id. The constructor records the UI thread id, which every later thread
 * comparison depends on.
 */
#region Using directives
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Resources;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Syritia.Components.Helpers;
using Syritia.Fdt.Container;
using Jigfdt.Fdt100;

#endregion

namespace Syritia.Internal.Fdt.Container.Manager
{
    #region Public enumerations

    /// <summary>
    /// Keeps per-control state in several tables keyed by invoke id. Add and remove work on them
    /// from the UI thread, but CloseRemovedUIControl runs ManageUICleanUp on whatever thread calls
    /// it.
    /// </summary>
    public class UIControlManager : IDisposable
    {
        #region Member variables

        /// <summary>
        /// Static, so every instance logs through the same named source.
        /// </summary>
        private static readonly TraceSource traceSource
            = new TraceSource("Syritia.Fdt.Container.Manager.UIControlManager",
                              SourceLevels.Error);

        /// <summary>
        /// Marshals calls onto the main form's UI thread. Invoke is used where the caller needs the
        /// boxed result, BeginInvoke where the caller does not wait.
        /// </summary>
        private readonly UIControlInvoker mainFormInvoker;
        private readonly ResourceManager resourceManager;
        /// <summary>
        /// Handed to each SyritiaFdtActiveXHost created for a COM control.
        /// </summary>
        private readonly MethodExecutionManager methodExecutionManager;

        #endregion

        #region Member variables

        /// <summary>
        /// Creates and removes invoke ids for project nodes and maps DTM proxies to their ids.
        /// Closing all controls of a DTM reads that DTM's ids from here.
        /// </summary>
        private readonly InvokeIdManager invokeIdObjectManager;
        /// <summary>
        /// Non-modal controls whose Init succeeded, keyed by invoke id. A modal dialog's control is
        /// kept in fdtModalDialogControl instead.
        /// </summary>
        private readonly IDictionary<string, object> activeXControlTable;
        /// <summary>
        /// Project node of each non-modal control; it is filled and emptied together with
        /// activeXControlTable.
        /// </summary>
        private readonly IDictionary<string, ProjectNode> invokeIdProjectNodeTable;
        /// <summary>
        /// Invoke ids whose control agreed to release and now waits for CloseRemovedUIControl.
        /// RemoveUIControlInMainThread fills it and ManageUICleanUp empties it.
        /// </summary>
        private readonly IDictionary<string, UICleanUpProperties> invokeIdToUICleanUpPropertiesTable;
        /// <summary>
        /// Invoke ids reported by CloseRemovedUIControl. An id leaves this list only when
        /// ManageUICleanUp also finds it in the cleanup table.
        /// </summary>
        private readonly IList<string> invokeIdsOfClosedApplications;

        #endregion

        #region Private Delegates

        // These methods should be called from the main thread...
        private delegate object addUIControlDelegate(ProjectNode projectNode,
                                                     object comObject,
                                                     string functionCall,
                                                     bool showDialog,
                                                     bool isInPasteSequence);

        /// <summary>
        /// Matches RemoveUIControlInMainThread, so the invoker can run it; the caller unboxes the
        /// bool it returns.
        /// </summary>
        private delegate object closeUIControlDelegate(string invokeId, bool executeClose);
        /// <summary>
        /// Parameterless signature used to run InitializeGuiThreadBasedSettings through the
        /// invoker.
        /// </summary>
        private delegate object generalInvokeDelegate();
        /// <summary>
        /// Matches RemoveAllUIControlsOfDtmInMainThread for marshalled calls.
        /// </summary>
        private delegate object removeAllUIControlsOfDtmDelegate(DtmProxy dtmProxy);

        #endregion

        #region Member variables

        /// <summary>
        /// When false, both AddUIControl overloads return false without creating anything. Removals
        /// are not affected.
        /// </summary>
        private bool showDtmControls = true;
        /// <summary>
        /// Invoke id of the removal in progress, or null when none is running; RemoveUIControl uses
        /// it to ignore re-entrant calls.
        /// </summary>
        private string invokeInsId = null;
        /// <summary>
        /// Empty when no modal dialog is active. While it holds an id, RemoveUIControlInMainThread
        /// acts on fdtModalDialogControl, whatever id it is given.
        /// </summary>
        private string fdtModalDialogInvokeId = string.Empty;
        /// <summary>
        /// Control of the current modal dialog; CreateUIControl sets it together with the modal id
        /// and project node.
        /// </summary>
        private object fdtModalDialogControl = null;
        private ProjectNode fdtModalDialogProjectNode = null;
        /// <summary>
        /// Managed id of the main form's UI thread, compared with the current thread to choose
        /// between a direct and a marshalled call. It stays 0 until the constructor has run
        /// InitializeGuiThreadBasedSettings.
        /// </summary>
        private int uiThreadId;

        #endregion

        #region Dll - Imports

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        public static extern bool EnableWindow(IntPtr HWnd, bool Enabled);

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        public static extern IntPtr GetForegroundWindow();

        /// <summary>
        /// Win32 call that returns the handle of the window with keyboard focus in the calling
        /// thread's message queue. CreateUIControl uses it to restore focus after an open during a
        /// paste sequence.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        public static extern IntPtr GetFocus();

        #endregion

        #region Properties

        /// <summary>
        /// Each read and each write is logged at Verbose level.
        /// </summary>
        public bool ShowDtmControls
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource,
                                                    resourceManager, "Property.ShowDtmControls.Get",
                                                    TraceEventType.Verbose);

                return showDtmControls;
            }
            set
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource,
                                                    resourceManager, "Property.ShowDtmControls.Set",
                                                    TraceEventType.Verbose);

                showDtmControls = value;
            }
        }

        /// <summary>
        /// While this holds a non-empty id, removals target the modal dialog control.
        /// CreateUIControl sets it when it opens a dialog and clears it when Init throws.
        /// </summary>
        public string FdtModalDialogInvokeId
        {
            get
            {
                return fdtModalDialogInvokeId;
            }
            set
            {
                fdtModalDialogInvokeId = value;
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// A null resource manager is only logged as a warning. The other three arguments are
        /// required, and a null one throws ArgumentNullException.
        /// </summary>
        public UIControlManager(ResourceManager resourceManager,
                                MethodExecutionManager methodExecutionManager,
                                InvokeIdManager invokeIdObjectManager,
                                UIControlInvoker mainFormInvoker)
        {
            this.resourceManager = resourceManager;
            if (this.resourceManager == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, null,
                                               "ArgumentNullException.ResourceManager",
                                               TraceEventType.Warning);
            }

            this.invokeIdObjectManager = invokeIdObjectManager;
            if (this.invokeIdObjectManager == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager,
                                               "ArgumentNullException.InvokeIdToObjectManager",
                                               TraceEventType.Error);

                throw new ArgumentNullException("invokeIdObjectManager");
            }

            this.methodExecutionManager = methodExecutionManager;
            if (this.methodExecutionManager == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager,
                                               "ArgumentNullException.MethodExecutionManager",
                                               TraceEventType.Error);

                throw new ArgumentNullException("methodExecutionManager");
            }

            this.mainFormInvoker = mainFormInvoker;
            if (mainFormInvoker == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager,
                                               "ArgumentNullException.MainFormInvokeDelegate",
                                               TraceEventType.Error);

                throw new ArgumentNullException("mainFormInvokeDelegate");
            }

            TraceWrapper.WriteMessageToLogDebug(traceSource,
                                                this.resourceManager,
                                                "UIControlManager.UIControlManager",
                                                TraceEventType.Verbose);

            //initialize member variables...
            this.activeXControlTable = new Dictionary<string, object>(3);
            this.invokeIdProjectNodeTable = new Dictionary<string, ProjectNode>(3);
            this.invokeIdToUICleanUpPropertiesTable = new Dictionary<string, UICleanUpProperties>(3);
            this.invokeIdsOfClosedApplications = new List<string>(3);

            this.invokeInsId = null;

            // set UI-Thread ID of invocation thread...
            mainFormInvoker.Invoke(new generalInvokeDelegate(InitializeGuiThreadBasedSettings), new object[0]);

            //start cleanup thread...
            InitializeCleanUpThread();
        }

        #endregion

        #region Public events

        /// <summary>
        /// Raised when CreateUIControl opens a control as a modal dialog, after Init has run and
        /// after the modal fields are set.
        /// </summary>
        public event EventHandler<ShowModalDialogEventArgs> ShowModalDialog;

        /// <summary>
        /// Raised once the invoke id exists and before Init runs. For a COM control the argument
        /// carries the ActiveX host; otherwise it carries the created control.
        /// </summary>
        public event EventHandler<ActiveXControlOpenedEventArgs> ActiveXControlOpened;

        /// <summary>
        /// A subscriber sets Handled to stop an open. IsUIControlOpen raises this same event only
        /// to ask whether a control is already shown.
        /// </summary>
        public event EventHandler<ActiveXControlPreOpenEventArgs> ActiveXControlPreOpen;

        /// <summary>
        /// Raised by ManageUICleanUp after the control's entries have been removed from the tables.
        /// </summary>
        public event EventHandler<ActiveXControlClosedEventArgs> ActiveXControlClosed;

        /// <summary>
        /// Raised once per invoke id while all controls of a DTM are being closed; subscribers
        /// report OpenEditors and Cancel.
        /// </summary>
        public event EventHandler<ActiveXControlClosingEventArgs> ActiveXControlClosing;

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Routes to the virtual overload so a derived class can release its own resources.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
            //do nothing here...
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Adds the UI-Control of the given function call for a project node as a non-modal control.
        /// .NET controls are directly hosted in the UI. A COM control is hosted in an ActiveX host.
        /// </summary>
        /// <param name="projectNode">Project node of the DTM.</param>
        /// <param name="comObject">The DTM object providing the control information.</param>
        /// <param name="functionCall">Requested FCT (FunctionCall).</param>
        /// <param name="isInPasteSequence">Indicates if the focus shall be restored after opening.</param>
        /// <returns>True if the control was added or its creation was queued on the main thread.</returns>
        public bool AddUIControl(ProjectNode projectNode, object comObject, string functionCall,
                                 bool isInPasteSequence)
        {
            // Stays false when ShowDtmControls is off.
            bool result = false;

            if (this.showDtmControls)
            {
                // On the UI thread the control is created at once, and the real result is
                // returned.
                if (uiThreadId == Thread.CurrentThread.ManagedThreadId)
                {
                    //we are in the main thread...
                    result = (bool)this.AddUIControlInMainFormThread(projectNode, comObject,
                                                                     functionCall,
                                                                     false, //openDialog = false !
                                                                     isInPasteSequence);
                }
                else
                {
                    // Queued without waiting, so this method never sees the result of the
                    // creation.
                    this.mainFormInvoker.BeginInvoke(new addUIControlDelegate(AddUIControlInMainFormThread),
                                                     new object[] { projectNode, comObject, functionCall,
                                                     false, //openDialog = false !
                                                     isInPasteSequence }, null, null);
                    // True only means the request was queued; a later failure is logged, not
                    // reported to the caller.
                    result = true;
                }
            }

            return result;
        }

        /// <summary>
        /// Routes the call the same way as the other overload, but passes openDialog through, so a
        /// true value opens the control as a modal dialog.
        /// </summary>
        public bool AddUIControl(ProjectNode projectNode, object comObject, string functionCall,
                                 bool openDialog, bool isInPasteSequence)
        {
            bool result = false;

            if (this.showDtmControls)
            {
                if (uiThreadId == Thread.CurrentThread.ManagedThreadId)
                {
                    //we are in the main thread...
                    result = (bool)this.AddUIControlInMainFormThread(projectNode, comObject,
                                                                     functionCall, openDialog,
                                                                     isInPasteSequence);
                }
                else
                {
                    this.mainFormInvoker.BeginInvoke(new addUIControlDelegate(AddUIControlInMainFormThread),
                                                     new object[] { projectNode, comObject, functionCall, openDialog,
                                                     isInPasteSequence }, null, null);
                    result = true;
                }
            }
            return result;
        }

        /// <summary>
        /// Asks the control, on the UI thread, whether it can be released and returns its answer.
        /// With executeClose true, an accepted release is also queued for cleanup.
        /// </summary>
        public bool RemoveUIControl(string invokeId, bool executeClose)
        {
            // While a removal is in progress, further calls return true at once. ExecuteDoEvents
            // below pumps messages, and those messages can lead to such calls.
            if (invokeInsId != null)
            {
                //don't "do double removements"...
                return true;
            }

            // Pending window messages are processed before the removal starts.
            ExecuteDoEvents();

            // Set before the UI-thread call and cleared after it, so calls that arrive in between
            // are ignored.
            this.invokeInsId = invokeId;

            bool result;
            if (uiThreadId == Thread.CurrentThread.ManagedThreadId)
            {
                result = (bool)this.RemoveUIControlInMainThread(invokeId, executeClose);
            }
            else
            {
                // Synchronous: the call waits for the UI thread and unboxes the bool it returns.
                result = (bool)this.mainFormInvoker.Invoke(new closeUIControlDelegate(this.RemoveUIControlInMainThread),
                                                           new object[] { invokeId, executeClose });
            }

            this.invokeInsId = null;

            return result;
        }

        /// <summary>
        /// Returns false as soon as one control of the DTM may not close. It returns true when all
        /// of them may close, or when the proxy has no invoke ids.
        /// </summary>
        public bool RemoveAllUIControlsOfDtm(DtmProxy dtmProxy)
        {
            bool result;
            if (uiThreadId == Thread.CurrentThread.ManagedThreadId)
            {
                result = (bool)this.RemoveAllUIControlsOfDtmInMainThread(dtmProxy);
            }
            else
            {
                result = (bool)this.mainFormInvoker.Invoke(new removeAllUIControlsOfDtmDelegate(this.RemoveAllUIControlsOfDtmInMainThread),
                                                           new object[] { dtmProxy });
            }

            return result;
        }

        /// <summary>
        /// May be called before or after the matching RemoveUIControl; whichever of the two comes
        /// second lets ManageUICleanUp finish the close. An id that is already listed is ignored.
        /// </summary>
        public void CloseRemovedUIControl(string invokeId)
        {
            if (!this.invokeIdsOfClosedApplications.Contains(invokeId))
            {
                this.invokeIdsOfClosedApplications.Add(invokeId);

                //clean up application if possible...
                ManageUICleanUp();
            }
        }

        /// <summary>
        /// Raises PreOpen without creating anything. True means a subscriber handled the request,
        /// which callers read as the control already being open.
        /// </summary>
        public bool IsUIControlOpen(ProjectNode projectNode, string functionCall)
        {
            ActiveXControlPreOpenEventArgs activeXControlPreOpenEventArgs = new ActiveXControlPreOpenEventArgs(projectNode, functionCall);

            OnActiveXControlPreOpen(activeXControlPreOpenEventArgs);

            return activeXControlPreOpenEventArgs.Handled;
        }

        #endregion

        #region Non-public methods

        /// <summary>
        /// Called once by the constructor. Cleanup runs only through ManageUICleanUp, from the
        /// remove and close calls.
        /// </summary>
        private void InitializeCleanUpThread()
        {
            //do not do any action, since this should bring performance advantages...
        }
        #region AddUIControlInMainFormThread

        /// <summary>
        /// Adds the given DTM control (given by the function call) as a child to the given project node.
        /// </summary>
        private object AddUIControlInMainFormThread(ProjectNode projectNode, object comObject,
                                                    string functionCall, bool openDialog,
                                                    bool isInPasteSequence)
        {
            // Stays false on every early exit: a missing argument, no ActiveX information, or
            // neither a GUID nor a ProgID.
            bool isResultOk = false;
            string activeXControlGuid;
            string activeXControlProgId = string.Empty;

            try
            {
                // Each argument check throws ArgumentNullException. The catch at the end of this
                // method logs it, so callers only see false.
                if (string.IsNullOrEmpty(projectNode.Name))
                {
                    throw new ArgumentNullException("name");
                }

                if (comObject == null)
                {
                    throw new ArgumentNullException("comObject");
                }

                if (string.IsNullOrEmpty(functionCall))
                {
                    throw new ArgumentNullException("functionCall");
                }

                TraceWrapper.WriteMessageToLogDebug(traceSource, this.resourceManager,
                                                    "UIControlManager.AddUIControl", projectNode.Name,
                                                    "Placeholder.FunctionCall", functionCall,
                                                    TraceEventType.Verbose);

                // Retrieve ClassID of the ActiveX...
                IDtmActiveXInformation dtmActiveXInformation = comObject as IDtmActiveXInformation;
                // The DTM must implement IDtmActiveXInformation to supply the control's class id
                // or ProgID.
                if (dtmActiveXInformation == null)
                {
                    throw new ArgumentNullException("dtmActiveXInformation");
                }

                try
                {
                    // The GUID is preferred; the ProgID is requested only when no GUID is given.
                    activeXControlGuid = dtmActiveXInformation.GetActiveXGuid(functionCall);
                    if (string.IsNullOrEmpty(activeXControlGuid))
                    {
                        activeXControlProgId = dtmActiveXInformation.GetActiveXProgId(functionCall);
                    }
                }
                catch (Exception e)
                {
                    TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager,
                                                   "Error.DtmThrowException(GetActiveXProgIdGuid) ",
                                                   e.Message, TraceEventType.Critical);

                    // If the DTM throws, both values stay empty, so no control is created.
                    activeXControlGuid = null;
                }

                // Goes on when at least one of the GUID and the ProgID is non-empty.
                if (!(string.IsNullOrEmpty(activeXControlGuid) && string.IsNullOrEmpty(activeXControlProgId)))
                {
                    // Create the control...
                    Type controlType = null;

                    try
                    {
                        // The GUID string is parsed first; a malformed string raises
                        // FormatException, which is handled below.
                        if (!string.IsNullOrEmpty(activeXControlGuid))
                        {
                            Guid controlClassId = new Guid(activeXControlGuid);
                            controlType = ActivationContextHelper.GetTypeFromCLSID(controlClassId,
                                                           ActivationContextHelper.HandlingPreference.ActivationContextPreferred,
                                                           false);
                        }

                        // Fallback used when no GUID was given or it did not resolve to a type.
                        // The resolved type's GUID then becomes the class id handed to the ActiveX
                        // host.
                        if (!string.IsNullOrEmpty(activeXControlProgId) && controlType == null)
                        {
                            controlType = ActivationContextHelper.GetTypeFromProgID(activeXControlProgId, 
                                ActivationContextHelper.HandlingPreference.ActivationContextPreferred, true);
                            activeXControlGuid = controlType.GUID.ToString();
                        }

                        if (controlType == null)
                        {
                            throw new ArgumentNullException("controlType");
                        }
                    }
                    catch (FormatException formatException)
                    {
                        // The value given as a GUID is not in GUID format, so the same string is
                        // retried as a ProgID, and the resolved type's GUID replaces it.
                        TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager,
                            "FormatException.ClassId", formatException.Message,
                            TraceEventType.Information);

                        controlType = ActivationContextHelper.GetTypeFromProgID(activeXControlGuid, 
                            ActivationContextHelper.HandlingPreference.ActivationContextPreferred, false);
                        if (controlType == null)
                        {
                            throw new ArgumentNullException("controlType");
                        }
                        var classId = controlType.GUID;
                        activeXControlGuid = classId.ToString();

                        if (string.IsNullOrEmpty(activeXControlGuid))
                        {
                            throw new ArgumentNullException("classId");
                        }
                    }

                    // Reached only with a resolved type and a class id string. Exceptions other
                    // than ArgumentNullException are not caught in this method.
                    isResultOk = CreateUIControl(controlType, projectNode, activeXControlGuid, comObject, functionCall, openDialog, isInPasteSequence);
                }
            }
            catch (ArgumentNullException ane)
            {
                TraceWrapper.WriteMessageToLog(traceSource, null,
                                               "ArgumentNullException.DtmEnvironment", ane.Message,
                                               TraceEventType.Error);
            }

            return isResultOk;
        }

        #endregion

        #region RemoveUIControlInMainThread

        /// <summary>
        /// Returns the boxed result of PrepareToRelease, or false when no control is found or the
        /// call throws. Only an accepted release with executeClose true is queued in the cleanup
        /// table; ManageUICleanUp empties the other tables later.
        /// </summary>
        private object RemoveUIControlInMainThread(string invokeId, bool executeClose)
        {
            object activeXControl;
            bool canBeClosed = false;

            TraceWrapper.WriteMessageToLogDebug(traceSource, this.resourceManager,
                                                "UIControlManager.CloseUIControl", invokeId,
                                                TraceEventType.Verbose);
            IDtmActiveXControl dtmActiveXControl = null;

            // A pending modal dialog takes precedence over the table lookup.
            if (fdtModalDialogInvokeId != string.Empty)
            {
                dtmActiveXControl = fdtModalDialogControl as IDtmActiveXControl;
            }
            else if (this.activeXControlTable.TryGetValue(invokeId, out activeXControl))
            {
                dtmActiveXControl = activeXControl as IDtmActiveXControl;
            }

            // A missing control is only logged, and canBeClosed stays false.
            if (dtmActiveXControl == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager,
                                               "ArgumentNullException.DtmActiveXControl",
                                               TraceEventType.Warning);
            }

            try
            {
                if (dtmActiveXControl != null)
                {
                    canBeClosed = dtmActiveXControl.PrepareToRelease();
                }
            }
            catch (Exception e)
            {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager,
                                               "Error.DtmThrowException(PrepareToRelease) ",
                                               e.Message, TraceEventType.Critical);

                canBeClosed = false;
            }

            if (canBeClosed)
            {
                // An id that is already queued is not added again, because Dictionary.Add would
                // reject the duplicate key.
                if (executeClose && !this.invokeIdToUICleanUpPropertiesTable.ContainsKey(invokeId))
                {
                    //tell the UI cleanup to cleanup this UI on the next run...
                    this.invokeIdToUICleanUpPropertiesTable.Add(invokeId,
                                                                new UICleanUpProperties(executeClose));

                    // Finishes the close at once if CloseRemovedUIControl has already reported
                    // this id.
                    this.ManageUICleanUp();
                }
            }

            return canBeClosed;
        }

        #endregion

        #region RemoveAllUIControlsOfDtmInMainThread

        /// <summary>
        /// Asks subscribers, through the Closing event, whether each invoke id of the DTM may
        /// close. It removes no table entries itself.
        /// </summary>
        private object RemoveAllUIControlsOfDtmInMainThread(DtmProxy dtmProxy)
        {
            bool result = true;

            TraceWrapper.WriteMessageToLogDebug(traceSource, this.resourceManager,
                                                "UIControlManager.RemoveAllUIControlsOfDtm",
                                                TraceEventType.Verbose);

            if (dtmProxy == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager,
                                               "ArgumentNullException.DtmProxy",
                                               TraceEventType.Error);

                throw new ArgumentNullException("dtmProxy");
            }

            // A proxy with no registered ids leaves the result true.
            if (this.invokeIdObjectManager.ContainsValue(dtmProxy))
            {
                string[] invokeIds = this.invokeIdObjectManager.GetInvokeIds(dtmProxy);

                if (invokeIds.Length > 0)
                {
                    foreach (var invokeId in invokeIds)
                    {
                        // Stops at the first id that may not close; ids checked before it are not
                        // affected.
                        result = InvokeCloseControl(invokeId);
                        if (!result)
                        {
                            return false;
                        }
                    }
                }
            }

            return result;
        }

        #endregion

        /// <summary>
        /// Returns true without creating a control when a PreOpen subscriber handles the request.
        /// Otherwise it creates the instance, obtains an invoke id, raises Opened and calls Init.
        /// For a non-modal control it then records the control and node under that id.
        /// </summary>
        private bool CreateUIControl(Type controlType, ProjectNode projectNode, string classId,
                                     object comObject, string functionCall, bool showDialog, bool isInPasteSequence)
        {
            // remember active window (only a paste sequence restores it; user32 is not there on every platform)
            IntPtr lastFocus = isInPasteSequence ? GetFocus() : IntPtr.Zero;
            object control = null;
            bool isResultOk = false;

            try
            {
                //fire event to give subscribers the possibility to determine,
                //if execution should be cancelled or carried on...
                ActiveXControlPreOpenEventArgs syritiaDtmActiveXControlPreOpenEventArgs = new ActiveXControlPreOpenEventArgs(projectNode, functionCall);

                this.OnActiveXControlPreOpen(syritiaDtmActiveXControlPreOpenEventArgs);

                // A handled request returns before anything is created, and also before the focus
                // restore at the end.
                if (syritiaDtmActiveXControlPreOpenEventArgs.Handled)
                {
                    //stop here, return true...
                    return true;
                }

                //create control instance...
                object createdControl;
                try
                {
                    // Uses the type's parameterless constructor; for a COM type this creates the
                    // COM object.
                    createdControl = Activator.CreateInstance(controlType);
                    if (createdControl == null)
                    {
                        throw new ArgumentNullException("createdControl");
                    }
                }
                catch (Exception ex)
                {
                    TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager,
                                                   "Error.Activator.CreateInstance", ex.Message,
                                                   TraceEventType.Critical);

                    // A failed creation stops here with an ArgumentNullException, so no invoke id
                    // is created, no Opened event fires, and the method returns false.
                    throw new ArgumentNullException("createdControl");
                }

                // A COM instance is replaced by an ActiveX host built from the class id string,
                // and the host's inner control is read only after the Opened event. A .NET control
                // is used as it is.
                bool isControlComObject = Marshal.IsComObject(createdControl);
                if (isControlComObject)
                {
                    createdControl = new SyritiaFdtActiveXHost(classId, this.resourceManager, methodExecutionManager);
                }
                else
                {
                    control = createdControl;
                }

                //create invokeId...
                string invokeId = this.invokeIdObjectManager.CreateInvokeIdForNewEntry(projectNode);

                //fire event to give subscribers the possibility to determine, 
                //if execution should be cancelled or carried on...
                ActiveXControlOpenedEventArgs syritiaDtmActiveXControlEventArgs = new ActiveXControlOpenedEventArgs(projectNode, createdControl, functionCall, invokeId, showDialog);

                // Subscribers receive the invoke id and the host or control before Init runs. For
                // a COM control, the host's ActiveXControl is read only after this event, and a
                // null value aborts the open.
                this.OnActiveXControlOpened(syritiaDtmActiveXControlEventArgs);

                if (isControlComObject)
                {
                    control = ((SyritiaFdtActiveXHost)createdControl).ActiveXControl;
                    if (control == null)
                    {
                        throw new ArgumentNullException("control");
                    }
                }

                // call Init
                IDtmActiveXControl dtmActiveXControl = control as IDtmActiveXControl;

                // The .NET control and the hosted ActiveX control alike must implement
                // IDtmActiveXControl.
                if (dtmActiveXControl == null)
                {
                    throw new ArgumentNullException("dtmActiveXControl");
                }

                try
                {
                    // Saved and put back after Init, so a culture change made by the control does
                    // not stay on the UI thread.
                    CultureInfo originalUICulture = System.Threading.Thread.CurrentThread.CurrentUICulture;

                    isResultOk = dtmActiveXControl.Init(invokeId, functionCall, (IDtm) comObject);
                    
                    Thread.CurrentThread.CurrentUICulture = originalUICulture;
                    
                    // A modal open stores the control in the modal fields instead of the tables
                    // and raises ShowModalDialog after Init, whatever Init returned.
                    if (showDialog)
                    {
                        fdtModalDialogInvokeId = invokeId;
                        fdtModalDialogControl = control;
                        fdtModalDialogProjectNode = projectNode;
                        OnShowModalDialog(new ShowModalDialogEventArgs());
                    }
                }
                catch (Exception e)
                {
                    TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager,
                                                   "Error.DtmThrowException(Init) ", e.Message,
                                                   TraceEventType.Critical);

                    // The invoke id is released and the modal id cleared, so later removals do not
                    // target this control.
                    this.invokeIdObjectManager.Remove(invokeId);
                    fdtModalDialogInvokeId = string.Empty;

                    isResultOk = false;
                }

                if (isResultOk)
                {
                    // A modal control stays only in the modal fields, so ManageUICleanUp never
                    // matches it.
                    if (!showDialog)
                    {
                        this.activeXControlTable.Add(invokeId, control);
                        this.invokeIdProjectNodeTable.Add(invokeId, projectNode);
                    }

                    TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager,
                                                   "UIControlManager.AddUIControl.Success",
                                                   TraceEventType.Information);
                }
                else
                {
                    TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager,
                                                   "UIControlManager.AddUIControl.Failed",
                                                   TraceEventType.Error);
                }
            }
            catch (ArgumentNullException ane)
            {
                // Catches every missing value above, including a failed creation; the result is
                // false.
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager,
                                               "Error.UIControlManager.CreateUIControl",
                                               ane.Message, TraceEventType.Critical);

                isResultOk = false;
            }

            // but if in paste-sequence, it should not be changed...

            if (isInPasteSequence)
            {
                //restore lastFocus as activ window...
                if (lastFocus != IntPtr.Zero)
                {
                    // FromHandle returns null when the focused window is not a Windows Forms
                    // control, and focus is then left alone.
                    Control ctrl = Control.FromHandle(lastFocus);

                    if (ctrl != null)
                    {
                        ctrl.Focus();
                    }
                }
            }

            return isResultOk;
        }

        /// <summary>
        /// Run through the invoker from the constructor, so it records the id of the thread that
        /// owns the main form. The id is returned boxed to fit the delegate.
        /// </summary>
        private object InitializeGuiThreadBasedSettings()
        {
            return this.uiThreadId = Thread.CurrentThread.ManagedThreadId;
        }

        /// <summary>
        /// With zero open editors the control may close whatever Cancel says; otherwise a
        /// subscriber's Cancel blocks the close.
        /// </summary>
        private bool InvokeCloseControl(string invokeId)
        {
            ActiveXControlClosingEventArgs syritiaDtmActiveXControlClosingEventArgs = new ActiveXControlClosingEventArgs(invokeId, false);

            OnActiveXControlClosing(syritiaDtmActiveXControlClosingEventArgs);

            //if no editor is open, the control can be closed...
            if (syritiaDtmActiveXControlClosingEventArgs.OpenEditors == 0)
            {
                return true;
            }

            return !syritiaDtmActiveXControlClosingEventArgs.Cancel;
        }

        /// <summary>
        /// Processes pending window messages on the calling thread; RemoveUIControl ignores the
        /// returned object.
        /// </summary>
        private static object ExecuteDoEvents()
        {
            Application.DoEvents();

            return null;
        }

        /// <summary>
        /// Finishes the close of each id that is both in the cleanup table and in the closed list.
        /// The id is removed from the invoke id manager, activeXControlTable,
        /// invokeIdProjectNodeTable and the closed list, and then Closed is raised. Example:
        /// RemoveUIControl("a", true) queues "a", but nothing more happens until
        /// CloseRemovedUIControl("a") lists it; that call's run then removes "a" everywhere.
        /// </summary>
        private void ManageUICleanUp()
        {
            TraceWrapper.WriteMessageToLogDebug(traceSource, this.resourceManager,
                                                "UIControl.ManageUICleanUp", TraceEventType.Verbose);

            // With no reported closes nothing can match, so the table is not scanned.
            if (this.invokeIdsOfClosedApplications.Count > 0)
            {
                // Finished ids are collected here and removed after the loop, because removing
                // entries from the dictionary while enumerating it would break the enumerator.
                IList<string> removedControlsInvokeIds = new List<string>(3);

                lock (this.invokeIdToUICleanUpPropertiesTable)
                {
                    foreach (KeyValuePair<string, UICleanUpProperties> invokeIdUICleanUpPropertiesTablePair 
                        in this.invokeIdToUICleanUpPropertiesTable)
                    {
                        UICleanUpProperties currentUICleanUpProperties =
                            invokeIdUICleanUpPropertiesTablePair.Value;
                        string currentInvokeId = invokeIdUICleanUpPropertiesTablePair.Key;

                        if (invokeIdsOfClosedApplications.Contains(currentInvokeId))
                        {
                            this.invokeIdObjectManager.Remove(currentInvokeId);

                            object activeXControl;
                            this.activeXControlTable.TryGetValue(currentInvokeId, out activeXControl);
                            this.activeXControlTable.Remove(currentInvokeId);

                            this.invokeIdProjectNodeTable.Remove(currentInvokeId);

                            if (invokeIdsOfClosedApplications.Contains(currentInvokeId))
                            {
                                invokeIdsOfClosedApplications.Remove(currentInvokeId);
                            }

                            // ExecuteClose is true here, since entries enter the table only when
                            // executeClose is true.
                            this.OnActiveXControlClosed(new ActiveXControlClosedEventArgs(currentInvokeId,
                                                                                          currentUICleanUpProperties.ExecuteClose));

                            if (!removedControlsInvokeIds.Contains(currentInvokeId))
                            {
                                removedControlsInvokeIds.Add(currentInvokeId);
                            }
                        }
                        else
                        {
                            currentUICleanUpProperties.CleanUpCycleNumber++;
                        }
                    }
                }
                
                // Second pass that removes the finished ids from the cleanup table.
                foreach (string invokeId in removedControlsInvokeIds)
                {
                    if (this.invokeIdToUICleanUpPropertiesTable.ContainsKey(invokeId))
                    {
                        this.invokeIdToUICleanUpPropertiesTable.Remove(invokeId);
                    }
                }
            }
        }
        #endregion

        #region Event methods

        /// <summary>
        /// Each raiser checks for subscribers first, so with no subscriber the event is skipped and
        /// the args keep the values they were created with.
        /// </summary>
        protected virtual void OnShowModalDialog(ShowModalDialogEventArgs args)
        {
            if (this.ShowModalDialog != null)
            {
                this.ShowModalDialog(this, args);
            }
        }

        protected virtual void OnActiveXControlOpened(ActiveXControlOpenedEventArgs args)
        {
            if (this.ActiveXControlOpened != null)
            {
                this.ActiveXControlOpened(this, args);
            }
        }

        protected virtual void OnActiveXControlPreOpen(ActiveXControlPreOpenEventArgs args)
        {
            if (this.ActiveXControlPreOpen != null)
            {
                this.ActiveXControlPreOpen(this, args);
            }
        }

        protected virtual void OnActiveXControlClosed(ActiveXControlClosedEventArgs args)
        {
            if (this.ActiveXControlClosed != null)
            {
                this.ActiveXControlClosed(this, args);
            }
        }

        protected virtual void OnActiveXControlClosing(ActiveXControlClosingEventArgs args)
        {
            if (this.ActiveXControlClosing != null)
            {
                this.ActiveXControlClosing(this, args);
            }
        }

        #endregion
    }

    #endregion

    #region Struct containing UI cleanup config set...

    /// <summary>
    /// Close request stored per invoke id in the cleanup table; its ExecuteClose value is passed on
    /// in the Closed event.
    /// </summary>
    internal struct UICleanUpProperties
    {
        #region Member variables

        private bool executeClose;
        /// <summary>
        /// The one-argument constructor sets it to 0.
        /// </summary>
        private int cleanUpCycleNumber;

        #endregion

        #region Properties

        public bool ExecuteClose
        {
            get
            {
                return executeClose;
            }

            set
            {
                executeClose = value;
            }
        }

        public int CleanUpCycleNumber
        {
            get
            {
                return cleanUpCycleNumber;
            }

            set
            {
                cleanUpCycleNumber = value;
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Lets a caller set the cycle count directly; RemoveUIControlInMainThread uses the
        /// one-argument form.
        /// </summary>
        public UICleanUpProperties(bool executeClose, int cleanUpCycleNumer)
        {
            this.executeClose = executeClose;
            this.cleanUpCycleNumber = cleanUpCycleNumer;
        }

        public UICleanUpProperties(bool executeClose)
        {
            this.executeClose = executeClose;
            this.cleanUpCycleNumber = 0;
        }

        #endregion
    }

    #endregion
}
