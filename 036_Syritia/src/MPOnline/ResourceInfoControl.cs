/*
 * Shows a PLC resource's online status in a WinForms control: device type, firmware, project and
 * resource names, PLC state, errors, CPU load, forced variables and memory use. Init looks up the
 * device-info, data-access and force services from the channel, starts a background thread and
 * then reads the static values once on the calling thread. The thread polls the dynamic values
 * about every 200 ms and writes labels through SetText, which moves each write onto the UI thread.
 * Device attributes are read by GetValuesFromDevice into a dictionary that is pre-filled with
 * typed defaults. Memory figures come from the device unless the resource profile sets virtual
 * limits, in which case they are computed from the POU info list. Dispose sets the stop flag that
 * is shared under lock(this) and waits for the thread to end.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Runtime.Remoting;
using System.Threading;
using System.Windows.Forms;
using Syritia;
using Syritia.Components.CommonDialogs;
using Syritia.Solvador.Common.LogicAnalyzer;
using Syritia.Solvador.Common.PouInfo;
using Syritia.Solvador.Common.VersionHandling;
using Syritia.Online;
using Syritia.Online.Services;
using Syritia.Properties;
using Syritia.Remoting.Services;
using Syritia.RemotingUI;
using System.Collections;
using CombinedPlcState = Syritia.RemotingUI.CombinedPlcState;
using IDataAccessService = Syritia.Online.Services.IDataAccessService2;
using IDeviceInfoService = Syritia.Online.Services.IDeviceInfoService;
using IForceService = Syritia.Online.Services.IForceService;

namespace Syritia.MPOnline
{
    /// <summary>
    /// UserControl for solvaDor to extract solvaDor specific online data out of an online connection.
    /// </summary>
    public class ResourceInfoControl : UserControl
    {
        /// <summary>
        /// Signature SetText uses to call itself again through BeginInvoke when a label is written
        /// from a thread other than the UI thread.
        /// </summary>
        private delegate void SetTextDelegate(Control control, string text);

        /// <summary>
        /// Holds the same object as onlineChannel, typed as a provider so the three online services
        /// can be looked up by interface type.
        /// </summary>
        private IServiceProvider serviceProvider;
        private IOnlineChannel onlineChannel;
        /// <summary>
        /// Written by the update thread in DynamicDeviceInfoUpdate and read later in the same pass
        /// by DynamicDataAccessUpdate, where the low four bits decide the CPU-load floor; it stays
        /// 0 until the first dynamic pass.
        /// </summary>
        private uint actCombinedClrStates = 0;
        /// <summary>
        /// May be null; when null, the memory calculations in StaticDeviceInfoUpdate count zero
        /// bytes as used.
        /// </summary>
        Syritia.Solvador.Common.PouInfo.PouInfoList pouInfoList;

        /// <summary>
        /// Non-null whenever the update thread runs, because Init returns before starting the
        /// thread if this lookup fails.
        /// </summary>
        private IDeviceInfoService onlDeviceInfoService;
        /// <summary>
        /// May be null; both data-access update methods check for null and then show dashes or hide
        /// the CPU-load row.
        /// </summary>
        private IDataAccessService onlDataAccessService;
        private IForceService onlForceService;

        /// <summary>
        /// May be null; when null, or when a limit is 0, the device-reported memory sizes are shown
        /// unchanged.
        /// </summary>
        private ResourceProfile resourceProfile;
        /// <summary>
        /// Created only when the channel is connected and the device-info service exists, so
        /// Dispose must allow for null.
        /// </summary>
        private System.Threading.Thread updateThread;
        /// <summary>
        /// Read and written only inside lock(this); once set, the update loop ends at the top of
        /// its next pass.
        /// </summary>
        private bool stopUpdateThread = false;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label labelProjectName;
        private System.Windows.Forms.Label labelBuildDate;
        private System.Windows.Forms.Label labelDeviceType;
        private System.Windows.Forms.Label labelRintimeVersion;
        private System.Windows.Forms.Label labelResourceName;
        private System.Windows.Forms.Label labelConfigurationName;
        private System.Windows.Forms.Label labelPlcState;
        private System.Windows.Forms.Label labelErrors;
        private System.Windows.Forms.Label labelCpuLoad;
        private System.Windows.Forms.Label labelVariablesForced;
        private System.Windows.Forms.Label labelProgramMemory;
        private System.Windows.Forms.Label labelDataMemory;
        private System.Windows.Forms.Label labelRetainMemory;
        private System.Windows.Forms.Label labelBootProject;
        private System.Windows.Forms.Label labelSourceOnPlc;
        private System.Windows.Forms.Label labelCpuLoadLabel;
        private System.Windows.Forms.Label labelSystemTick;
        private System.Windows.Forms.Label labelVariablesForcedLabel;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label labelDefaultTask;
        private System.Windows.Forms.GroupBox groupBox5;
        private System.Windows.Forms.CheckBox checkBoxResetBreakpoints;

        private System.Windows.Forms.Label labelLogicAnalyzerLabel;
        private System.Windows.Forms.Label labelLogicAnalyzer;

        /// <summary>
        /// constructor
        /// </summary>
        public ResourceInfoControl()
        {
            // Creates every label before Init or any update method can write to one.
            this.InitializeComponent();
        }


        #region Initialization and closing.
        /// <summary>
        /// Initialize this instance to show online information
        /// </summary>
        /// <param name="channel">channel to communicate with online services</param>
        /// <param name="pouInfoList">information about existing function blocks</param>
        /// <param name="resourceProfile">profile of resource</param>
        public void Init(IOnlineChannel channel, PouInfoList pouInfoList, ResourceProfile resourceProfile)
        {
            // A null channel ends Init with ArgumentNullException, before any service lookup or
            // thread start.
            this.onlineChannel = channel;
            if (channel == null)
            {
                throw new System.ArgumentNullException();
            }

            //Service provider to get access to remote services
            this.serviceProvider = channel;
            if (this.serviceProvider == null)
            {
                throw new System.ArgumentNullException();
            }

            // Both values may be null; they are used only by the memory calculations in
            // StaticDeviceInfoUpdate.
            this.pouInfoList = pouInfoList;
            this.resourceProfile = resourceProfile;

            //Initialize clr values and set them to GUI
            if ((channel != null) && (channel.IsConnected))
            {
                // A communication error during service lookup or the static reads sets the stop
                // flag, so a thread that has already started ends at the top of its next loop.
                try
                {
                    //DeviceInfo Service: Interface to get some basic clr informations like firmware version, resource states
                    this.onlDeviceInfoService = this.serviceProvider.GetService(typeof(IDeviceInfoService)) as IDeviceInfoService;
                    if (this.onlDeviceInfoService == null)
                    {
                        // The control stops initializing after this message, so no device-info
                        // reads are made on the null service.
                        MessageBox.Show(String.Format(Resources.ServiceNotAvailableError, "IDeviceInfoService"), Resources.InvalidDevice);
                        return;
                    }

                    //DataAccess Service: Interface to get any online variables from the solvaDor target
                    this.onlDataAccessService = this.serviceProvider.GetService(typeof(IDataAccessService)) as IDataAccessService;

                    //Force Service: Interface to check, if any forced variables exist or not.
                    this.onlForceService = this.serviceProvider.GetService(typeof(IForceService)) as IForceService;

                    //Start autoamtic online updates
                    this.updateThread = new System.Threading.Thread(new ThreadStart(this.updateThreadMethod));
                    // A background thread does not keep the process alive if the control is never
                    // disposed.
                    this.updateThread.IsBackground = true;
                    // The thread starts before the static reads, so its first dynamic pass can
                    // overlap UpdateStaticValues; the static methods set Text directly and so must
                    // run on the UI thread.
                    this.updateThread.Start();

                    //PX165251: Get (and show) static values directly
                    this.UpdateStaticValues();
                }
                catch (Syritia.Online.SyritiaCommunicationException)
                {
                    // Same lock that the update loop and Dispose use for the flag.
                    lock (this)
                    {
                        this.stopUpdateThread = true;
                    }
                }
            }
        }

        /// <summary>
        /// Updates all static values at once at startup
        /// </summary>
        private void UpdateStaticValues()
        {
            // Runs on the caller's thread; StaticDeviceInfoUpdate relies on the device-info
            // service that Init has already checked for null.
            this.StaticForceUpdate();
            this.StaticDataAccessUpdate();
            this.StaticDeviceInfoUpdate();
        }

        /// <summary>
        /// Updates all dynamic values at once
        /// </summary>
        private void UpdateDynamicValues()
        {
            // Device info runs first so the PLC state used for the CPU-load floor comes from the
            // same pass.
            this.DynamicDeviceInfoUpdate();
            this.DynamicDataAccessUpdate();
        }

        /// <summary>
        /// Updates all dynamic attributes of the on-line device to GUI
        /// </summary>
        private void DynamicDeviceInfoUpdate()
        {
            // The PLC_STATE default is a boxed uint, matching the uint cast below.
            Dictionary<short, object> dict = new Dictionary<short, object>();
            dict.Add(DeviceInfoServiceAttributeIds.PLC_STATE, (uint)0);
            // Stored as a boxed int, which the byte? test below rejects, so a missing value shows
            // as analyzer state 0.
            dict.Add(DeviceInfoServiceAttributeIds.LOGIC_ANALYZER_STATE, 0);

            // Replaces each default with the device's value only where the device returned
            // non-null.
            this.GetValuesFromDevice(dict);

            // A value of any boxed type other than uint throws InvalidCastException here, which
            // the update loop catches by showing question marks and ending.
            this.actCombinedClrStates = (uint)dict[DeviceInfoServiceAttributeIds.PLC_STATE];
            this.SetText(this.labelPlcState, this.StateToString(this.actCombinedClrStates));
            // Bit 0x800 alone decides the errors label; for example, state 0x805 shows "yes" and
            // 0x005 shows "none".
            this.SetText(this.labelErrors, (this.actCombinedClrStates & 0x00000800) == 0 ? Resources.ErrorsNone : Resources.ErrorsYes);


            byte logicAnalyzerState = 0x00;
            // The as operator gives null for anything that is not a boxed byte, so such values
            // fall back to 0.
            byte? logicAnalyzerStateObj = dict[DeviceInfoServiceAttributeIds.LOGIC_ANALYZER_STATE] as byte?;
            if (logicAnalyzerStateObj != null)
            {
                logicAnalyzerState = logicAnalyzerStateObj.Value;
            }
            // Bytes that match no listed LogicAnalyzerState give an empty label.
            this.SetText(this.labelLogicAnalyzer, this.StateToString((LogicAnalyzerState)logicAnalyzerState));
        }

        /// <summary>
        /// Updates all static attributes of the on-line device to GUI
        /// </summary>
        private void StaticDeviceInfoUpdate()
        {
            // The value stored for each id is its default when the device returns null. The casts
            // below expect these exact boxed types, so attributes read as uint, such as
            // SYSTEM_TICK, TIME_STAMP and PLC_STATE, use uint defaults.
            Dictionary<short, object> dict = new Dictionary<short, object>();
            dict.Add(DeviceInfoServiceAttributeIds.VENDOR_ID, "");
            dict.Add(DeviceInfoServiceAttributeIds.VENDOR_IDENTIFIER, "");
            dict.Add(DeviceInfoServiceAttributeIds.DEVICE_NAME, "");
            dict.Add(DeviceInfoServiceAttributeIds.FIRMWARE_VERSION, "");
            dict.Add(DeviceInfoServiceAttributeIds.PLC_TEXT, "");
            dict.Add(DeviceInfoServiceAttributeIds.BOOT_STATUS, false);
            dict.Add(DeviceInfoServiceAttributeIds.DOWNLOAD_STATUS, false);
            // These three defaults are boxed ints because they are cast back to int below; a uint
            // from the device would make the cast throw.
            dict.Add(DeviceInfoServiceAttributeIds.MEMORY_AVAIL, 0);
            dict.Add(DeviceInfoServiceAttributeIds.CODE_SPACE_AVAIL, 0);
            dict.Add(DeviceInfoServiceAttributeIds.FLASH_SPACE_AVAIL, 0);
            dict.Add(DeviceInfoServiceAttributeIds.MEMORY_SIZE, (uint)0);
            dict.Add(DeviceInfoServiceAttributeIds.CODE_SPACE_SIZE, (uint)0);
            dict.Add(DeviceInfoServiceAttributeIds.FLASH_SPACE_SIZE, (uint)0);
            dict.Add(DeviceInfoServiceAttributeIds.TEMPERATURE, "-");
            dict.Add(DeviceInfoServiceAttributeIds.SYSTEM_TICK, (uint)0);
            dict.Add(DeviceInfoServiceAttributeIds.TIME_STAMP, (uint)0);
            // Read back with as string, so this int default, or any other non-string value,
            // becomes null and leaves the label empty.
            dict.Add(DeviceInfoServiceAttributeIds.BOOT_PROJECT_NAME, 0);
            dict.Add(DeviceInfoServiceAttributeIds.PLC_STATE, (uint)0);

            this.GetValuesFromDevice(dict);

            String vendorId = (String)dict[DeviceInfoServiceAttributeIds.VENDOR_ID];
            String vendorIdentifier = dict[DeviceInfoServiceAttributeIds.VENDOR_IDENTIFIER].ToString();
            String deviceName = (String)dict[DeviceInfoServiceAttributeIds.DEVICE_NAME];
            String firmwareVersion = (String)dict[DeviceInfoServiceAttributeIds.FIRMWARE_VERSION];
            String plcText = (String)dict[DeviceInfoServiceAttributeIds.PLC_TEXT];
            Boolean bootState = (Boolean)dict[DeviceInfoServiceAttributeIds.BOOT_STATUS];
            Boolean downloadState = (Boolean)dict[DeviceInfoServiceAttributeIds.DOWNLOAD_STATUS];
            int logicMemoryFree = (int)dict[DeviceInfoServiceAttributeIds.MEMORY_AVAIL];
            int logicMemoryFreeActual = (int)dict[DeviceInfoServiceAttributeIds.CODE_SPACE_AVAIL];
            int retainMemory = (int)dict[DeviceInfoServiceAttributeIds.FLASH_SPACE_AVAIL];
            uint logicMemorySizeInBytes = (uint)dict[DeviceInfoServiceAttributeIds.MEMORY_SIZE];
            uint logicMemorySizeInBytesActual = (uint)dict[DeviceInfoServiceAttributeIds.CODE_SPACE_SIZE];
            uint retainMemorySizeInBytesActual = (uint)dict[DeviceInfoServiceAttributeIds.FLASH_SPACE_SIZE];
            String plcTemperature = (String)dict[DeviceInfoServiceAttributeIds.TEMPERATURE];
            uint sysTick = (uint)dict[DeviceInfoServiceAttributeIds.SYSTEM_TICK];
            uint timeStamp = (uint)dict[DeviceInfoServiceAttributeIds.TIME_STAMP];
            string bootProjectName = dict[DeviceInfoServiceAttributeIds.BOOT_PROJECT_NAME] as string;
            uint combinedClrStates = (uint)dict[DeviceInfoServiceAttributeIds.PLC_STATE];

            // The boot project name is shown only when the boot status flag is true.
            if (bootState == false)
            {
                this.labelBootProject.Text = Resources.NotAvailable;
            }
            else
            {
                this.labelBootProject.Text = bootProjectName;
            }

            this.labelDeviceType.Text = vendorId + " " + deviceName;
            this.labelRintimeVersion.Text = firmwareVersion;
            // A tick of 0 means the value was missing or zero and is shown as "?"; otherwise the
            // raw number is shown with a µs unit.
            if (sysTick != 0)
            {
                this.labelSystemTick.Text = string.Format("{0} µs", sysTick);
            }
            else
            {
                this.labelSystemTick.Text = "?";
            }

            if (timeStamp == 0)
            {
                this.labelBuildDate.Text = "-";
            }
            else
            {
                // The stamp is counted in seconds from 1970-01-01. The DateTime built here has
                // Unspecified kind, which ToLocalTime treats as UTC; for example, 86400 becomes 2
                // Jan 1970 00:00 UTC and is then shifted to local time.
                DateTime dt = new DateTime(1970, 1, 1).AddSeconds(timeStamp);
                dt = dt.ToLocalTime();
                this.labelBuildDate.Text = dt.ToString( CultureInfo.CurrentUICulture);
            }

            // Set to true and never changed, so each inner check below passes whenever its profile
            // limit is above 0.
            bool noConnectionToServer = true;
            if (downloadState)
            {
                this.labelSourceOnPlc.Text = Resources.YesValue;
            }
            else
            {
                this.labelSourceOnPlc.Text = Resources.NoValue;
            }

            // A positive virtual data size replaces the device's figures. Used = non-retain size
            // of the globals plus, for each function block, its non-retain size times its instance
            // count. Example: limit 1000, globals 200, one block of 50 bytes with 4 instances
            // gives 400 used and 600 free.
            if (this.resourceProfile != null && this.resourceProfile.VirtualLimitation.DataSize > 0)
            {
                if (this.pouInfoList != null || noConnectionToServer)
                {
                    logicMemorySizeInBytes = (uint)this.resourceProfile.VirtualLimitation.DataSize;
                    int logicMemoryUsed = 0;
                    if (this.pouInfoList != null)
                    {
                        logicMemoryUsed = this.pouInfoList.GlobalVariables.NonRetainSize;
                        foreach (PouInfo pouInfo in this.pouInfoList.Pous)
                        {
                            if (pouInfo.Type == PouType.FunctionBlock)
                            {
                                logicMemoryUsed += pouInfo.NonRetainSize * pouInfo.NumberOfInstances;
                            }
                        }
                    }
                    // uint minus int is evaluated as long, so using more than the limit gives a
                    // negative number, which is then clamped. Example: 1000 - 1200 = -200 becomes
                    // 0.
                    logicMemoryFree = (int)(logicMemorySizeInBytes - logicMemoryUsed);
                    if (logicMemoryFree < 0)
                    {
                        logicMemoryFree = 0;
                    }
                }
            }
            // The third argument is the free fraction as a double; the +0.01 keeps the divisor
            // non-zero, so a size of 0 gives 0 instead of NaN.
            this.labelDataMemory.Text = String.Format(Resources.FreeUsedMemory, logicMemorySizeInBytes, logicMemoryFree, logicMemoryFree / (logicMemorySizeInBytes + 0.01));
            // Program memory follows the same pattern but adds CodeSize of every POU of any type,
            // once each, with no globals and no instance count.
            if (this.resourceProfile != null && this.resourceProfile.VirtualLimitation.UserCodeSize > 0)
            {
                if (this.pouInfoList != null || noConnectionToServer)
                {
                    logicMemorySizeInBytesActual = (uint)this.resourceProfile.VirtualLimitation.UserCodeSize;
                    int logicMemoryUsed = 0;
                    if (this.pouInfoList != null)
                    {
                        foreach (PouInfo pouInfo in this.pouInfoList.Pous)
                        {
                            logicMemoryUsed += pouInfo.CodeSize;
                        }
                    }
                    logicMemoryFreeActual = (int)(logicMemorySizeInBytesActual - logicMemoryUsed);
                    if (logicMemoryFreeActual < 0)
                    {
                        logicMemoryFreeActual = 0;
                    }
                    // All three branches format alike; they differ only in whether the size and
                    // free values came from the profile or the device.
                    this.labelProgramMemory.Text = String.Format(Resources.FreeUsedMemory, logicMemorySizeInBytesActual, logicMemoryFreeActual, logicMemoryFreeActual / (logicMemorySizeInBytesActual + 0.01));
                }
                else
                {
                    this.labelProgramMemory.Text = String.Format(Resources.FreeUsedMemory, logicMemorySizeInBytesActual, logicMemoryFreeActual, logicMemoryFreeActual / (logicMemorySizeInBytesActual + 0.01));
                }
            }
            else
            {
                this.labelProgramMemory.Text = String.Format(Resources.FreeUsedMemory, logicMemorySizeInBytesActual, logicMemoryFreeActual, logicMemoryFreeActual / (logicMemorySizeInBytesActual + 0.01));
            }
            // Retain memory follows the data-memory pattern, using RetainSize of the globals and
            // of each function block times its instance count.
            if (this.resourceProfile != null && this.resourceProfile.VirtualLimitation.RetainDataSize > 0)
            {
                if (this.pouInfoList != null || noConnectionToServer)
                {
                    retainMemorySizeInBytesActual = (uint)this.resourceProfile.VirtualLimitation.RetainDataSize;
                    int retainMemoryUsed = 0;
                    if (this.pouInfoList != null)
                    {
                        retainMemoryUsed = this.pouInfoList.GlobalVariables.RetainSize;
                        foreach (PouInfo pouInfo in this.pouInfoList.Pous)
                        {
                            if (pouInfo.Type == PouType.FunctionBlock)
                            {
                                retainMemoryUsed += pouInfo.RetainSize * pouInfo.NumberOfInstances;
                            }
                        }
                    }
                    retainMemory = (int)(retainMemorySizeInBytesActual - retainMemoryUsed);
                    if (retainMemory < 0)
                    {
                        retainMemory = 0;
                    }
                }
            }
            this.labelRetainMemory.Text = String.Format(Resources.FreeUsedMemory, retainMemorySizeInBytesActual, retainMemory, retainMemory / (retainMemorySizeInBytesActual + 0.01));
        }

        /// <summary>
        /// Reads the project, configuration and resource names once at startup on the UI thread; a
        /// missing data-access service leaves these labels untouched.
        /// </summary>
        private void StaticDataAccessUpdate()
        {
            if (this.onlDataAccessService == null)
            {
                return;
            }

            try
            {
                //Get names
                IAsyncResult ar = this.onlDataAccessService.BeginReadVariables(
                    new[] { "ProConOS_solvaDor.ApplicationName.ProjectName", 
                                "ProConOS_solvaDor.ApplicationName.ConfigurationName", 
                                "ProConOS_solvaDor.ApplicationName.ResourceName" }, null, null);
                // EndReadVariables is called straight after BeginReadVariables, so the caller
                // waits for the result.
                IOnlineValue[] res = this.onlDataAccessService.EndReadVariables(ar);

                // Dashes are set first, so a result that does not have exactly three entries, or a
                // null entry, still shows "-".
                this.labelProjectName.Text = "-";
                this.labelConfigurationName.Text = "-";
                this.labelResourceName.Text = "-";
                if (res.Length == 3)
                {
                    if (res[0].Value != null)
                    {
                        this.labelProjectName.Text = (String)res[0].Value;
                    }
                    if (res[1].Value != null)
                    {
                        this.labelConfigurationName.Text = (String)res[1].Value;
                    }
                    if (res[2].Value != null)
                    {
                        this.labelResourceName.Text = (String)res[2].Value;
                    }
                }
            }
            catch (Syritia.Online.SyritiaCommunicationException)
            {
                this.labelProjectName.Text = "-";
                this.labelConfigurationName.Text = "-";
                this.labelResourceName.Text = "-";
            }
        }

        /// <summary>
        /// Called from the update thread each pass, so the value labels are written through
        /// SetText.
        /// </summary>
        private void DynamicDataAccessUpdate()
        {
            if (this.onlDataAccessService == null)
            {
                this.labelCpuLoadLabel.Visible = false;
                this.labelCpuLoad.Visible = false;
                return;
            }

            try
            {
                // Reads five load and cycle variables in one request; the index of each entry
                // below follows this order.
                IAsyncResult ar = this.onlDataAccessService.BeginReadVariables(
                    new[] { "Solvador.Pcos.Resource.MaxLoadCount", 
                                "Solvador.Pcos.Resource.LoadCount",
                                "Solvador.Pcos.Resource.MaxLoadTm", 
                                "Solvador.Pcos.Resource.Tm2MaxLoadCalc", 
                                "Solvador.Pcos.Resource.DefaultCycle"  }, null, null);

                IOnlineValue[] res = this.onlDataAccessService.EndReadVariables(ar);
                uint? maxLoadCount = null;
                uint? loadCount = null;
                uint? maxLoadTm = null;
                uint? tm2MaxLoadCalc = null;
                uint? defaultTick = null;
                // This cast runs before the length check, so a result with fewer than three
                // entries throws IndexOutOfRangeException. That exception is not a
                // SyritiaCommunicationException, so it escapes to the update loop, which then
                // shows question marks and ends.
                maxLoadTm = (uint?)res[2].Value;
                // Entries are read only when exactly five come back; otherwise every value except
                // maxLoadTm stays null.
                if (res.Length == 5)
                {
                    if (res[0].Value != null)
                    {
                        maxLoadCount = (uint?)res[0].Value;
                    }
                    if (res[1].Value != null)
                    {
                        loadCount = (uint?)res[1].Value;
                    }
                    if (res[2].Value != null)
                    {
                        maxLoadTm = (uint?)res[2].Value;
                    }
                    if (res[3].Value != null)
                    {
                        tm2MaxLoadCalc = (uint?)res[3].Value;
                    }
                    if (res[4].Value != null)
                    {
                        defaultTick = (uint?)res[4].Value;
                    }
                }

                // Load needs all four load values; the default task time below is handled
                // separately.
                if (!((loadCount.HasValue) && (maxLoadCount.HasValue) 
                    && (maxLoadTm.HasValue) 
                        && (tm2MaxLoadCalc.HasValue)))
                {
                    this.SetText(this.labelCpuLoad, "-");
                }
                else
                {
                    // Load is the count ratio scaled by the time ratio. Example: 30/100 × 500/1000
                    // = 0.15, shown as "15.0%". A zero divisor gives infinity or NaN in floating
                    // point, not an exception.
                    float load = loadCount.Value / (float)maxLoadCount.Value;
                    load *= (float)(tm2MaxLoadCalc.Value / (double)maxLoadTm.Value);


                    // When the low four state bits equal RUNNING, a load below 0.1% is raised to
                    // 0.001 and shown as "0.1%", so a running PLC never shows 0.0%.
                    if ((load < 0.001f) && ((this.actCombinedClrStates & 0x0f) == ((uint)CombinedPlcState.RUNNING)))
                    {
                        load = 0.001f;
                    }

                    this.SetText(this.labelCpuLoad, string.Format("{0:##0.0%}", load));
                }

                if (defaultTick.HasValue)
                {
                    // Lifted uint division truncates; for example, 10500 becomes "10 ms".
                    this.SetText(this.labelDefaultTask, string.Format("{0} ms", defaultTick / 1000));
                }
                else
                {
                    this.SetText(this.labelDefaultTask, "-");
                }
            }
            catch (Syritia.Online.SyritiaCommunicationException)
            {
                this.SetText(this.labelCpuLoad, "-");
                this.SetText(this.labelDefaultTask, "-");
            }
        }

        // This method is called on startup
        private void StaticForceUpdate()
        {
            // Runs once at startup; with no force service both the value and its caption are
            // hidden.
            if (this.onlForceService != null)
            {
                if (this.onlForceService.ForcedVariables.Count == 0)
                {
                    this.labelVariablesForced.Text = Resources.NoValue;
                }
                else
                {
                    this.labelVariablesForced.Text = Resources.YesValue;
                }
            }
            else
            {
                this.labelVariablesForced.Visible = false;
                this.labelVariablesForcedLabel.Visible = false;
            }
        }

        /// <summary>
        /// Keys are copied into a list because assigning dict values while enumerating dict.Keys
        /// directly would throw. The device array is matched to ids by index, so it must have at
        /// least as many entries as ids.
        /// </summary>
        private void GetValuesFromDevice(Dictionary<short, object> dict)
        {
            IList<Object> res = null;
            List<Int16> ids = new List<Int16>(dict.Keys);
            res = this.onlDeviceInfoService.GetAttributes(ids.ToArray());

            for (int i = 0; i < ids.Count; i++)
            {
                if (res[i] != null)
                {
                    dict[ids[i]] = res[i];
                }
            }
        }

        /// <summary>
        /// The low four bits pick the state text, and bit 0x100 set with bit 0x200 clear adds the
        /// no-access suffix. Example: 0x105 gives the text for state 5 followed by the suffix.
        /// </summary>
        private string StateToString(uint states)
        {
            string stateString = "";
            string readAccessStatusString = "";

            CombinedPlcState plcState = (CombinedPlcState)(states & 0x0F);


            //read acccess + write protection flag set and also complete bit is not set
            if ((states & 0x100) != 0 && 
                (states & 0x200) == 0)
            {
                readAccessStatusString = "- " + Resources.NoAccess;
            }

            switch (plcState)
            {
                case CombinedPlcState.ON:
                    stateString = Resources.StateOn;
                    break;
                case CombinedPlcState.LOADING:
                    stateString = Resources.StateLoading;
                    break;
                case CombinedPlcState.STARTING:
                    stateString = Resources.StateStarting;
                    break;
                case CombinedPlcState.RUNNING:
                    stateString = Resources.StateRunning;
                    break;
                case CombinedPlcState.HALT_REQUESTED:
                    stateString = Resources.StateHaltRequested;
                    break;
                case CombinedPlcState.HALT:
                    stateString = Resources.StateHalt;
                    break;
                case CombinedPlcState.STOPPING:
                    stateString = Resources.StateStopping;
                    break;
                case CombinedPlcState.STOP:
                    stateString = Resources.StateStop;
                    break;
                case CombinedPlcState.RESETTING:
                    stateString = Resources.StateResetting;
                    break;
                // Unlisted states give an empty text, so only the suffix may appear.
                default:
                    stateString = "";
                    break;
            }

            stateString = stateString + readAccessStatusString;

            return stateString;
        }

        private string StateToString(LogicAnalyzerState logicAnalyzerState)
        {
            string stateString = string.Empty;

            switch (logicAnalyzerState)
            {
                case LogicAnalyzerState.None:
                    stateString = Resources.LogicAnalyzerNone;
                    break;
                case LogicAnalyzerState.Inactive:
                    stateString = Resources.LogicAnalyzerInactive;
                    break;
                case LogicAnalyzerState.Active:
                    stateString = Resources.LogicAnalyzerActive;
                    break;
                case LogicAnalyzerState.ActiveCont:
                    stateString = Resources.LogicAnalyzerActiveCont;
                    break;
                default:
                    stateString = string.Empty;
                    break;
            }
            return stateString;
        }

        /// <summary>
        /// Each pass checks the stop flag under the lock, refreshes only while the channel reports
        /// connected, then sleeps 200 ms. A disconnected channel keeps the loop alive without
        /// updates. Any exception ends the loop for good.
        /// </summary>
        private void updateThreadMethod()
        {
            while (true)
            {
                lock (this)
                {
                    if (this.stopUpdateThread)
                    {
                        break;
                    }
                }
                if ((this.onlineChannel != null) && (this.onlineChannel.IsConnected))
                {
                    try
                    {
                        this.UpdateDynamicValues();
                    }
                    catch (Exception)
                    {
                        // Marks the values as stale before the loop exits; nothing restarts the
                        // thread afterwards.
                        this.SetToQuestionMark();
                        break;
                    }
                }
                System.Threading.Thread.Sleep(200);
            }
        }

        /// <summary>
        /// The PLC state shows the timeout text and the other value labels show "?"; the device
        /// type, runtime version and logic analyzer labels keep their last text.
        /// </summary>
        private void SetToQuestionMark()
        {
            this.SetText(this.labelBootProject, "?");
            this.SetText(this.labelBuildDate, "?");
            this.SetText(this.labelConfigurationName, "?");
            this.SetText(this.labelCpuLoad, "?");
            this.SetText(this.labelDataMemory, "?");
            this.SetText(this.labelDefaultTask, "?");
            this.SetText(this.labelErrors, "?");
            this.SetText(this.labelPlcState, Resources.Timeout);
            this.SetText(this.labelProgramMemory, "?");
            this.SetText(this.labelProjectName, "?");
            this.SetText(this.labelResourceName, "?");
            this.SetText(this.labelRetainMemory, "?");
            this.SetText(this.labelSourceOnPlc, "?");
            this.SetText(this.labelVariablesForced, "?");
            this.SetText(this.labelSystemTick, "?");
        }

        /// <summary>
        /// Labels may be updated from the update thread, so writes are posted to the UI thread with
        /// BeginInvoke: the update thread never waits for the UI thread, so Dispose can wait for it.
        /// Once the closing screen's handles are gone, the write is dropped.
        /// </summary>
        private void SetText(Control control, string text)
        {
            if (control.InvokeRequired)
            {
                try
                {
                    // On the UI thread the call re-enters SetText, where InvokeRequired is false
                    // and the text is assigned directly.
                    control.BeginInvoke(new SetTextDelegate(this.SetText), new object[] { control, text });
                }
                catch (InvalidOperationException)
                {
                }
            }
            else
            {
                control.Text = text;
            }
        }

        /// <summary>
        /// Value if the breakpoint positions should be reseted after a new download is done.
        /// </summary>
        public bool ResetBreakpoints
        {
            get
            {
                // True unless the user clears it, because the designer creates the box checked.
                return this.checkBoxResetBreakpoints.Checked;
            }
        }
        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Stops the update thread and waits for it, so no update runs after disposal.
            if (disposing)
            {
                if (this.updateThread != null)
                {
                    lock (this)
                    {
                        this.stopUpdateThread = true;
                    }
                    // Join returns only after the loop sees the flag, which can take one 200 ms
                    // sleep plus any device call still running.
                    this.updateThread.Join();
                }

                if (components != null)
                {
                    // Releases designer-owned components only on an explicit dispose, not during
                    // finalization.
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ResourceInfoControl));
            this.labelDeviceType = new System.Windows.Forms.Label();
            this.labelRintimeVersion = new System.Windows.Forms.Label();
            this.labelProjectName = new System.Windows.Forms.Label();
            this.labelBuildDate = new System.Windows.Forms.Label();
            this.labelResourceName = new System.Windows.Forms.Label();
            this.labelConfigurationName = new System.Windows.Forms.Label();
            this.labelBootProject = new System.Windows.Forms.Label();
            this.labelSourceOnPlc = new System.Windows.Forms.Label();
            this.labelLogicAnalyzerLabel = new System.Windows.Forms.Label();
            this.labelPlcState = new System.Windows.Forms.Label();
            this.labelErrors = new System.Windows.Forms.Label();
            this.labelSystemTick = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.labelDefaultTask = new System.Windows.Forms.Label();
            this.labelCpuLoadLabel = new System.Windows.Forms.Label();
            this.labelCpuLoad = new System.Windows.Forms.Label();
            this.labelVariablesForced = new System.Windows.Forms.Label();
            this.labelVariablesForcedLabel = new System.Windows.Forms.Label();
            this.labelLogicAnalyzer = new System.Windows.Forms.Label();
            this.labelProgramMemory = new System.Windows.Forms.Label();
            this.labelDataMemory = new System.Windows.Forms.Label();
            this.labelRetainMemory = new System.Windows.Forms.Label();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.checkBoxResetBreakpoints = new System.Windows.Forms.CheckBox();
            System.Windows.Forms.GroupBox groupBox1 = new System.Windows.Forms.GroupBox();
            System.Windows.Forms.TableLayoutPanel tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            System.Windows.Forms.Label label1 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label6 = new System.Windows.Forms.Label();
            System.Windows.Forms.GroupBox groupBox2 = new System.Windows.Forms.GroupBox();
            System.Windows.Forms.TableLayoutPanel tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            System.Windows.Forms.Label label2 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label3 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label8 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label9 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label26 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label28 = new System.Windows.Forms.Label();
            System.Windows.Forms.GroupBox groupBox3 = new System.Windows.Forms.GroupBox();
            System.Windows.Forms.TableLayoutPanel tableLayoutPanel4 = new System.Windows.Forms.TableLayoutPanel();
            System.Windows.Forms.Label label12 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label13 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label4 = new System.Windows.Forms.Label();
            System.Windows.Forms.TableLayoutPanel tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            System.Windows.Forms.TableLayoutPanel tableLayoutPanel5 = new System.Windows.Forms.TableLayoutPanel();
            System.Windows.Forms.GroupBox groupBox4 = new System.Windows.Forms.GroupBox();
            System.Windows.Forms.TableLayoutPanel tableLayoutPanel6 = new System.Windows.Forms.TableLayoutPanel();
            System.Windows.Forms.Label label16 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label18 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label19 = new System.Windows.Forms.Label();
            groupBox1.SuspendLayout();
            tableLayoutPanel3.SuspendLayout();
            groupBox2.SuspendLayout();
            tableLayoutPanel2.SuspendLayout();
            groupBox3.SuspendLayout();
            tableLayoutPanel4.SuspendLayout();
            tableLayoutPanel1.SuspendLayout();
            tableLayoutPanel5.SuspendLayout();
            groupBox4.SuspendLayout();
            tableLayoutPanel6.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelDeviceType
            // 
            resources.ApplyResources(this.labelDeviceType, "labelDeviceType");
            this.labelDeviceType.Name = "labelDeviceType";
            // 
            // labelRintimeVersion
            // 
            resources.ApplyResources(this.labelRintimeVersion, "labelRintimeVersion");
            this.labelRintimeVersion.Name = "labelRintimeVersion";
            // 
            // labelProjectName
            // 
            resources.ApplyResources(this.labelProjectName, "labelProjectName");
            this.labelProjectName.Name = "labelProjectName";
            // 
            // labelBuildDate
            // 
            resources.ApplyResources(this.labelBuildDate, "labelBuildDate");
            this.labelBuildDate.Name = "labelBuildDate";
            // 
            // labelResourceName
            // 
            resources.ApplyResources(this.labelResourceName, "labelResourceName");
            this.labelResourceName.Name = "labelResourceName";
            // 
            // labelConfigurationName
            // 
            resources.ApplyResources(this.labelConfigurationName, "labelConfigurationName");
            this.labelConfigurationName.Name = "labelConfigurationName";
            // 
            // labelBootProject
            // 
            resources.ApplyResources(this.labelBootProject, "labelBootProject");
            this.labelBootProject.Name = "labelBootProject";
            // 
            // labelSourceOnPlc
            // 
            resources.ApplyResources(this.labelSourceOnPlc, "labelSourceOnPlc");
            this.labelSourceOnPlc.Name = "labelSourceOnPlc";
            // 
            // labelLogicAnalyzerLabel
            // 
            resources.ApplyResources(this.labelLogicAnalyzerLabel, "labelLogicAnalyzerLabel");
            this.labelLogicAnalyzerLabel.Name = "labelLogicAnalyzerLabel";
            // 
            // labelPlcState
            // 
            resources.ApplyResources(this.labelPlcState, "labelPlcState");
            this.labelPlcState.Name = "labelPlcState";
            // 
            // labelErrors
            // 
            resources.ApplyResources(this.labelErrors, "labelErrors");
            this.labelErrors.Name = "labelErrors";
            // 
            // labelSystemTick
            // 
            resources.ApplyResources(this.labelSystemTick, "labelSystemTick");
            this.labelSystemTick.Name = "labelSystemTick";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // labelDefaultTask
            // 
            resources.ApplyResources(this.labelDefaultTask, "labelDefaultTask");
            this.labelDefaultTask.Name = "labelDefaultTask";
            // 
            // labelCpuLoadLabel
            // 
            resources.ApplyResources(this.labelCpuLoadLabel, "labelCpuLoadLabel");
            this.labelCpuLoadLabel.Name = "labelCpuLoadLabel";
            // 
            // labelCpuLoad
            // 
            resources.ApplyResources(this.labelCpuLoad, "labelCpuLoad");
            this.labelCpuLoad.Name = "labelCpuLoad";
            // 
            // labelVariablesForced
            // 
            resources.ApplyResources(this.labelVariablesForced, "labelVariablesForced");
            this.labelVariablesForced.Name = "labelVariablesForced";
            // 
            // labelVariablesForcedLabel
            // 
            resources.ApplyResources(this.labelVariablesForcedLabel, "labelVariablesForcedLabel");
            this.labelVariablesForcedLabel.Name = "labelVariablesForcedLabel";
            // 
            // labelLogicAnalyzer
            // 
            resources.ApplyResources(this.labelLogicAnalyzer, "labelLogicAnalyzer");
            this.labelLogicAnalyzer.Name = "labelLogicAnalyzer";
            // 
            // labelProgramMemory
            // 
            resources.ApplyResources(this.labelProgramMemory, "labelProgramMemory");
            this.labelProgramMemory.Name = "labelProgramMemory";
            // 
            // labelDataMemory
            // 
            resources.ApplyResources(this.labelDataMemory, "labelDataMemory");
            this.labelDataMemory.Name = "labelDataMemory";
            // 
            // labelRetainMemory
            // 
            resources.ApplyResources(this.labelRetainMemory, "labelRetainMemory");
            this.labelRetainMemory.Name = "labelRetainMemory";
            // 
            // groupBox1
            // 
            resources.ApplyResources(groupBox1, "groupBox1");
            groupBox1.Controls.Add(tableLayoutPanel3);
            groupBox1.Name = "groupBox1";
            groupBox1.TabStop = false;
            // 
            // tableLayoutPanel3
            // 
            resources.ApplyResources(tableLayoutPanel3, "tableLayoutPanel3");
            tableLayoutPanel3.Controls.Add(label1, 0, 0);
            tableLayoutPanel3.Controls.Add(this.labelDeviceType, 1, 0);
            tableLayoutPanel3.Controls.Add(label6, 0, 1);
            tableLayoutPanel3.Controls.Add(this.labelRintimeVersion, 1, 1);
            tableLayoutPanel3.Name = "tableLayoutPanel3";
            // 
            // label1
            // 
            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";
            // 
            // label6
            // 
            resources.ApplyResources(label6, "label6");
            label6.Name = "label6";
            // 
            // groupBox2
            // 
            resources.ApplyResources(groupBox2, "groupBox2");
            groupBox2.Controls.Add(tableLayoutPanel2);
            groupBox2.Name = "groupBox2";
            groupBox2.TabStop = false;
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(tableLayoutPanel2, "tableLayoutPanel2");
            tableLayoutPanel2.Controls.Add(label2, 0, 0);
            tableLayoutPanel2.Controls.Add(this.labelProjectName, 1, 0);
            tableLayoutPanel2.Controls.Add(label3, 0, 1);
            tableLayoutPanel2.Controls.Add(this.labelBuildDate, 1, 1);
            tableLayoutPanel2.Controls.Add(label8, 2, 0);
            tableLayoutPanel2.Controls.Add(label9, 2, 1);
            tableLayoutPanel2.Controls.Add(this.labelResourceName, 3, 0);
            tableLayoutPanel2.Controls.Add(this.labelConfigurationName, 3, 1);
            tableLayoutPanel2.Controls.Add(label26, 0, 2);
            tableLayoutPanel2.Controls.Add(this.labelBootProject, 1, 2);
            tableLayoutPanel2.Controls.Add(label28, 2, 2);
            tableLayoutPanel2.Controls.Add(this.labelSourceOnPlc, 3, 2);
            tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // label2
            // 
            resources.ApplyResources(label2, "label2");
            label2.Name = "label2";
            // 
            // label3
            // 
            resources.ApplyResources(label3, "label3");
            label3.Name = "label3";
            // 
            // label8
            // 
            resources.ApplyResources(label8, "label8");
            label8.Name = "label8";
            // 
            // label9
            // 
            resources.ApplyResources(label9, "label9");
            label9.Name = "label9";
            // 
            // label26
            // 
            resources.ApplyResources(label26, "label26");
            label26.Name = "label26";
            // 
            // label28
            // 
            resources.ApplyResources(label28, "label28");
            label28.Name = "label28";
            // 
            // groupBox3
            // 
            resources.ApplyResources(groupBox3, "groupBox3");
            groupBox3.Controls.Add(tableLayoutPanel4);
            groupBox3.Name = "groupBox3";
            groupBox3.TabStop = false;
            // 
            // tableLayoutPanel4
            // 
            resources.ApplyResources(tableLayoutPanel4, "tableLayoutPanel4");
            tableLayoutPanel4.Controls.Add(this.labelLogicAnalyzerLabel, 0, 6);
            tableLayoutPanel4.Controls.Add(label12, 0, 0);
            tableLayoutPanel4.Controls.Add(this.labelPlcState, 1, 0);
            tableLayoutPanel4.Controls.Add(label13, 0, 1);
            tableLayoutPanel4.Controls.Add(this.labelErrors, 1, 1);
            tableLayoutPanel4.Controls.Add(label4, 0, 2);
            tableLayoutPanel4.Controls.Add(this.labelSystemTick, 1, 2);
            tableLayoutPanel4.Controls.Add(this.label5, 0, 3);
            tableLayoutPanel4.Controls.Add(this.labelDefaultTask, 1, 3);
            tableLayoutPanel4.Controls.Add(this.labelCpuLoadLabel, 0, 4);
            tableLayoutPanel4.Controls.Add(this.labelCpuLoad, 1, 4);
            tableLayoutPanel4.Controls.Add(this.labelVariablesForced, 1, 5);
            tableLayoutPanel4.Controls.Add(this.labelVariablesForcedLabel, 0, 5);
            tableLayoutPanel4.Controls.Add(this.labelLogicAnalyzer, 1, 6);
            tableLayoutPanel4.Name = "tableLayoutPanel4";
            // 
            // label12
            // 
            resources.ApplyResources(label12, "label12");
            label12.Name = "label12";
            // 
            // label13
            // 
            resources.ApplyResources(label13, "label13");
            label13.Name = "label13";
            // 
            // label4
            // 
            resources.ApplyResources(label4, "label4");
            label4.Name = "label4";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(tableLayoutPanel1, "tableLayoutPanel1");
            tableLayoutPanel1.Controls.Add(groupBox1, 0, 0);
            tableLayoutPanel1.Controls.Add(groupBox2, 0, 1);
            tableLayoutPanel1.Controls.Add(tableLayoutPanel5, 0, 2);
            tableLayoutPanel1.Controls.Add(this.groupBox5, 0, 3);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // tableLayoutPanel5
            // 
            resources.ApplyResources(tableLayoutPanel5, "tableLayoutPanel5");
            tableLayoutPanel5.Controls.Add(groupBox3, 0, 0);
            tableLayoutPanel5.Controls.Add(groupBox4, 1, 0);
            tableLayoutPanel5.Name = "tableLayoutPanel5";
            // 
            // groupBox4
            // 
            resources.ApplyResources(groupBox4, "groupBox4");
            groupBox4.Controls.Add(tableLayoutPanel6);
            groupBox4.Name = "groupBox4";
            groupBox4.TabStop = false;
            // 
            // tableLayoutPanel6
            // 
            resources.ApplyResources(tableLayoutPanel6, "tableLayoutPanel6");
            tableLayoutPanel6.Controls.Add(label16, 0, 0);
            tableLayoutPanel6.Controls.Add(this.labelProgramMemory, 1, 0);
            tableLayoutPanel6.Controls.Add(label18, 0, 1);
            tableLayoutPanel6.Controls.Add(label19, 0, 2);
            tableLayoutPanel6.Controls.Add(this.labelDataMemory, 1, 1);
            tableLayoutPanel6.Controls.Add(this.labelRetainMemory, 1, 2);
            tableLayoutPanel6.Name = "tableLayoutPanel6";
            // 
            // label16
            // 
            resources.ApplyResources(label16, "label16");
            label16.Name = "label16";
            // 
            // label18
            // 
            resources.ApplyResources(label18, "label18");
            label18.Name = "label18";
            // 
            // label19
            // 
            resources.ApplyResources(label19, "label19");
            label19.Name = "label19";
            // 
            // groupBox5
            // 
            resources.ApplyResources(this.groupBox5, "groupBox5");
            this.groupBox5.Controls.Add(this.checkBoxResetBreakpoints);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.TabStop = false;
            // 
            // checkBoxResetBreakpoints
            // 
            this.checkBoxResetBreakpoints.Checked = true;
            this.checkBoxResetBreakpoints.CheckState = System.Windows.Forms.CheckState.Checked;
            resources.ApplyResources(this.checkBoxResetBreakpoints, "checkBoxResetBreakpoints");
            this.checkBoxResetBreakpoints.Name = "checkBoxResetBreakpoints";
            this.checkBoxResetBreakpoints.UseVisualStyleBackColor = true;
            // 
            // ResourceInfoControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(tableLayoutPanel1);
            this.Name = "ResourceInfoControl";
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            tableLayoutPanel3.ResumeLayout(false);
            tableLayoutPanel3.PerformLayout();
            groupBox2.ResumeLayout(false);
            groupBox2.PerformLayout();
            tableLayoutPanel2.ResumeLayout(false);
            tableLayoutPanel2.PerformLayout();
            groupBox3.ResumeLayout(false);
            groupBox3.PerformLayout();
            tableLayoutPanel4.ResumeLayout(false);
            tableLayoutPanel4.PerformLayout();
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            tableLayoutPanel5.ResumeLayout(false);
            tableLayoutPanel5.PerformLayout();
            groupBox4.ResumeLayout(false);
            groupBox4.PerformLayout();
            tableLayoutPanel6.ResumeLayout(false);
            tableLayoutPanel6.PerformLayout();
            this.groupBox5.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
