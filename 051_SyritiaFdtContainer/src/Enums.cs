/*
 * Value sets shared across the container, such as FDT states, message box buttons and results,
 * tree node kinds, topology scan states, IEC data types and menu items. A member without an
 * explicit value takes the previous member's value plus one, and the first member is zero. Many
 * types add alias names that reuse an earlier member's value, so two names compare equal, and
 * inserting or reordering a member changes every stored or cast number after it.
 */
namespace Syritia.Fdt.Container
{
    public enum IdDtmSupportLevel
    {
        genericSupport,
        profileSupport,
        blockspecificProfileSupport,
        specificSupport,
        identSupport
    }

    /// <summary>
    /// There are 22 members, numbered 0 to 21. The first 21 line up position by position with
    /// faIecDataType, so BOOL is 0 and WSTRING is 20 in both. UNKNOWN (21) has no counterpart
    /// there.
    /// </summary>
    public enum IecDataType
    {
        BOOL,
        SINT,
        INT,
        DINT,
        LINT,
        USINT,
        UINT,
        UDINT,
        ULINT,
        REAL,
        LREAL,
        TIME,
        DATE,
        TIMEOFDAY,
        DATEANDTIME,
        STRING,
        BYTE,
        WORD,
        DWORD,
        LWORD,
        WSTRING,
        UNKNOWN
    }

    public enum IoType
    {
        Input,
        Output,
        InputAndOutput
    }

    public enum ItemErrorDescription
    {
        dtmSpecific,
        noLock,
        notLongerValid,
        outOfResources,
        invalidValue
    }

    public enum ItemKind
    {
        alarm,
        analogInput,
        analogOutput,
        computation,
        contained,
        correction,
        device,
        diagnostic,
        digitalInput,
        digitalOutput,
        discrete,
        discreteInput,
        discreteOutput,
        dynamic,
        frequency,
        frequencyInput,
        frequencyOutput,
        hart,
        input,
        local,
        localDisplay,
        operate,
        output,
        sensorCorrection,
        service,
        tune,
        others
    }

    public enum ItemType
    {
        standard,
        specific
    }

    public enum LevelOfSupport
    {
        full,
        partial,
        /// <summary>
        /// Full is an alias of full, so both are 0 and partial stays 1.
        /// </summary>
        Full = full
    }

    public enum LimitBits
    {
        none,
        low,
        high,
        constant
    }

    public enum Logic
    {
        positive,
        negative
    }

    public enum MessageButtons
    {
        buttonsAbortRetryIgnore,
        buttonsOk,
        buttonsOkCancel,
        buttonsRetryCancel,
        buttonsYesNo,
        buttonsYesNoCancel
    }

    public enum MessageDefault
    {
        buttonAbort,
        buttonRetry,
        buttonIgnore,
        buttonOk,
        buttonCancel,
        buttonYes,
        buttonNo,
        // No default and the optional buttons, and names that callers use for the same defaults.
        None,
        DefaultOptional1,
        DefaultOptional2,
        /// <summary>
        /// Each alias takes its target's value, so DefaultOk equals buttonOk (3) and DefaultRetry
        /// equals buttonRetry (1). The members before them are None at 7, DefaultOptional1 at 8 and
        /// DefaultOptional2 at 9.
        /// </summary>
        DefaultOk = buttonOk,
        DefaultCancel = buttonCancel,
        DefaultNo = buttonNo,
        DefaultRetry = buttonRetry,
    }

    public enum MessageType
    {
        messageExclamation,
        messageInformation,
        messageQuestion,
        messageStop,
        // Names that callers use for the same types.
        Information = messageInformation,
        /// <summary>
        /// Warning is stored as messageExclamation (0) and Error as messageStop (3), so once a
        /// value is stored the two names in each pair cannot be told apart.
        /// </summary>
        Warning = messageExclamation,
        Error = messageStop,
        Question = messageQuestion
    }

    public enum NodeType
    {
        None,
        DtmProxy,
        FdtChannelProxy,
        Project,
        ProcessChannel,
        Virtual,
        Application,
        BridgeDtm,
        // Names that callers use for the same node types; a device in the tree is a DTM proxy.
        Dtm = DtmProxy,
        DTM = DtmProxy,
        Device = DtmProxy,
        ProjectNode = DtmProxy,
        Channel = FdtChannelProxy,
        FdtChannel = FdtChannelProxy,
        ChannelProxy = FdtChannelProxy,
        CHANNEL_PROXY = FdtChannelProxy,
        PROJECT = Project,
        VirtualNodeImpl = Virtual,
        ABSTRACT_VIRTUAL = Virtual,
        /// <summary>
        /// DeviceTypeManager is also DtmProxy (1). When several names share a value, Enum.ToString
        /// may return any one of them, so compare values rather than their string forms.
        /// </summary>
        DeviceTypeManager = DtmProxy,
    }

    public enum OnlineStatusFlag
    {
        equal,
        notEqual
    }

    public enum OperationResult
    {
        Success,
        Aborted,
        Error,
        // Names that callers use for the same results.
        OK = Success,
        /// <summary>
        /// UserAbort and Canceled have the same value as Aborted (1). A switch cannot tell them
        /// apart, and it cannot list two of these names as separate cases.
        /// </summary>
        Abort = Aborted,
        UserAbort = Aborted,
        Canceled = Aborted
    }

    public enum OperationState
    {
        engineering,
        commissioning,
        runtime,
        service,
        notSupported,
        // States of a phase before it is set.
        ready,
        Idle
    }

    public enum OperationType
    {
        Cut,
        Copy,
        // Names that callers use for the same operations.
        CutOperation = Cut,
        CopyOperation = Copy
    }

    public enum QualityBits
    {
        bad,
        badConfigurationError,
        badNotConnected,
        badDeviceFailure,
        badSensorFailure,
        badLastKnownValue,
        badCommFailure,
        badOutOfService,
        badWaitingForInitialData,
        uncertain,
        uncertainLastUsableValue,
        uncertainSensorNotAccurate,
        uncertainEUExceeded,
        uncertainSubNormal,
        good,
        goodLocalOverride
    }

    public enum RangeEntry
    {
        NumberData,
        StringData,
        TimeData,
        ChannelReference,
        None,
        // Names that callers use for the same entry.
        Unknown = None,
        /// <summary>
        /// Unknown and Unintialized both equal None (4). A default-initialized RangeEntry is 0,
        /// which is NumberData, not None.
        /// </summary>
        Unintialized = None
    }

    public enum ReduceInputSubmoduleDataLength
    {
        Expected,
        Zero
    }

    public enum ReduceOutputSubmoduleDataLength
    {
        Expected,
        Zero
    }

    /// <summary>
    /// Here nobutton takes 0, so each button is one higher than the same name in MessageDefault;
    /// for example, buttonAbort is 1 here and 0 there. A numeric cast between the two types would
    /// therefore shift the button by one.
    /// </summary>
    public enum ResultMessage
    {
        nobutton,
        buttonAbort,
        buttonRetry,
        buttonIgnore,
        buttonOk,
        buttonCancel,
        buttonYes,
        buttonNo,
        unknown
    }

    public enum ResultState
    {
        provisional,
        final,
        error,
        // Names that callers use for the same states.
        Undefined = provisional,
        Success = final,
        Failed = error
    }

    public enum ResultStatus
    {
        notSupported,
        denied,
        systemResponse,
        ok,
        unknown,
        UserActionComplete
    }

    public enum SharedInput
    {
        IOController,
        IOControllerShare
    }

    public enum ShowUserInterface
    {
        openUserInterface,
        noUserInterface,
        setNextValidAddress,
        Internal
    }

    public enum SignalType
    {
        input,
        output,
        // Names that callers use for the same types.
        Input = input,
        Output = output
    }

    public enum StatusFlag
    {
        ok,
        warning,
        error,
        invalid
    }

    public enum StorageState
    {
        persistent,
        transient
    }

    public enum StructuredElementEntry
    {
        Display,
        DtmVaraibleReference,
        None,
        // Names that callers use for the same entries.
        IDisplay = Display,
        IDtmVariableReference = DtmVaraibleReference
    }

    public enum SubstituteType
    {
        lastValue,
        lastValidValue,
        upperRange,
        lowerRange
    }

    public enum SubstituteValueEntry
    {
        SubstituteType,
        Variant
    }

    public enum ThreadUsage
    {
        UseDedicatedThread,
        UseDefaultThread,
        // Names that callers use for the same usages.
        Off = UseDefaultThread,
        /// <summary>
        /// SingleThreaded equals UseDedicatedThread (0), which is also the value of an unset field
        /// of this type. Off equals UseDefaultThread (1).
        /// </summary>
        SingleThreaded = UseDedicatedThread
    }

    public enum TopologyScanState
    {
        NotSpecified,
        RemovingSubtopology,
        Scanning,
        Matching,
        BuildingTopology,
        PreparingIteration,
        Cancelation,
        // The wait for the user's choice, and names that callers use for the same states.
        WaitForExternalSelection,
        /// <summary>
        /// Each alias maps onto a state above. ScanningComplete is Matching (3), RemovingDtms is
        /// RemovingSubtopology (1) and None is NotSpecified (0). WaitForExternalSelection is 7.
        /// </summary>
        None = NotSpecified,
        Scan = Scanning,
        Match = Matching,
        BuildTopology = BuildingTopology,
        PrepareIteration = PreparingIteration,
        RemoveSubTopology = RemovingSubtopology,
        RemovingDtms = RemovingSubtopology,
        ScanningComplete = Matching,
    }

    public enum UIMenuItemID
    {
        SetOnline,
        SetOffline,
        SetAllOnline,
        UploadParameter,
        DownloadParameter,
        CanScanTopology,
        CanScanTopology2,
        // Names that the menus use for the same items, and the ones only the menus have.
        Connect = SetOnline,
        CONNECT = SetOnline,
        EnumStructureConnect = SetOnline,
        DisConnrct = SetOffline,
        DISCONNECT = SetOffline,
        EnumStructureDisconnect = SetOffline,
        Upload = UploadParameter,
        UPLOAD = UploadParameter,
        Downlaod = DownloadParameter,
        DOWNLOAD = DownloadParameter,
        ScanTopology = CanScanTopology,
        DTM_TOPOLOGY_SCAN = CanScanTopology,
        EnumStructureScanTopology = CanScanTopology,
        ScanTopology2 = CanScanTopology2,
        DTM_IDTM2_TOPOLOGY_SCAN = CanScanTopology2,
        EnumStructureChannelScanTopology = CanScanTopology2,
        /// <summary>
        /// A member without a value follows the one before it, which is an alias of
        /// CanScanTopology2 (6). DeviceDocking therefore gets 7 and differs from every other item.
        /// </summary>
        DeviceDocking
    }

    public enum UnitEntry
    {
        EnumeratorVariable,
        ChannelReference,
        None,
        /// <summary>
        /// NotInitialized is None (2). A default-initialized UnitEntry is 0, which is
        /// EnumeratorVariable.
        /// </summary>
        NotInitialized = None
    }

    public enum Usage
    {
        contained,
        input,
        output,
        eventSource,
        eventSink
    }

    public enum UserLevel
    {
        observer,
        /// <summary>
        /// The @ prefix lets the keyword operator be used as a member name.
        /// </summary>
        @operator,
        maintenance,
        planningEngineer,
        // Levels that the mediator and the container hand on.
        Anonymous,
        Operator,
        Maintenance,
        PlanningEngineer,
        Expert,
        Service
    }

    public enum ValueEntry
    {
        Display,
        Variant,
        // Names that callers use for the same entries.
        eDisplay = Display,
        eVariant = Variant
    }

    public enum VariantEntry
    {
        StringData,
        NumberData,
        TimeData,
        EnumeratorVariable,
        BitEnumeratorVariable,
        BinaryVariable,
        StructuredVariable,
        /// <summary>
        /// None is 7 here, so a default-initialized VariantEntry is StringData (0), not None.
        /// </summary>
        None
    }

    public enum faDataAligment
    {
        left,
        right
    }

    public enum faDataFormat
    {
        littleEndian,
        bigEndian
    }

    /// <summary>
    /// TimeOfDay (13) and DateAndTime (14) differ only in letter case from TIMEOFDAY and
    /// DATEANDTIME in IecDataType. Mapping between the two types by name therefore needs a
    /// case-insensitive comparison for these members.
    /// </summary>
    public enum faIecDataType
    {
        BOOL,
        SINT,
        INT,
        DINT,
        LINT,
        USINT,
        UINT,
        UDINT,
        ULINT,
        REAL,
        LREAL,
        TIME,
        DATE,
        TimeOfDay,
        DateAndTime,
        STRING,
        BYTE,
        WORD,
        DWORD,
        LWORD,
        WSTRING
    }

    public enum faSignalClassification
    {
        io,
        safeIo
    }

    public enum scanMode
    {
        allAddresses,
        openGUI
    }
}
