/*
 * Serves localized message texts. Every public string property passes its own name, through
 * nameof, as the key to one lazily built ResourceManager for the "ToolResources.Messages"
 * resources in this assembly, and adds the shared resourceCulture. Both fields are static, so a
 * single culture setting applies to every lookup from every caller. No text is stored here, so a
 * change to Culture takes effect at the next property read. A null culture makes ResourceManager
 * use the calling thread's current UI culture. No call order is needed, because the first read of
 * any property builds the manager.
 */
namespace ToolResources
{
    using System.Globalization;
    using System.Resources;

    /// <summary>
    /// The class is static with no constructor, so both fields start as null and are shared for the
    /// life of the application domain. Nothing here resets the manager once it has been built.
    /// </summary>
    public static class Messages
    {
        /// <summary>
        /// Null until ResourceManager is first read, then the one instance that every property goes
        /// through. It is assigned without locking, so two threads reading at the same moment may
        /// each build one and the later write wins. Both use the same base name and assembly.
        /// </summary>
        static private ResourceManager resourceManager;
        /// <summary>
        /// Null by default and changed only through the Culture setter. When null is passed to
        /// GetString, ResourceManager falls back to the current UI culture, so leaving this unset
        /// gives each thread texts in its own UI culture.
        /// </summary>
        static private CultureInfo resourceCulture;

        /// <summary>
        /// Returns the cached ResourceManager instance used by this class.
        /// </summary>
        public static global::System.Resources.ResourceManager ResourceManager
        {
            // Every string property calls this getter on each read, so this is the only place
            // where the manager is created.
            get
            {
                // The base name must match the namespace-qualified name of the embedded resources.
                // A mismatch does not fail here. It throws MissingManifestResourceException at the
                // first GetString call that finds no resource set at all. Satellite assemblies for
                // other cultures are resolved relative to the assembly of this type.
                if ((resourceManager == null))
                    resourceManager = new ResourceManager("ToolResources.Messages", typeof(ToolResources.Messages).Assembly);
                // After the first call this returns the same instance, so any caller holding it
                // sees the same cached resource sets as the properties.
                return resourceManager;
            }
        }

        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        public static CultureInfo Culture
        {
            // Returns the value last assigned, or null if nothing has been assigned. Null means
            // lookups follow each thread's current UI culture rather than one fixed culture.
            get { return resourceCulture; }
            // Stores the value in a static field, so it changes the language for every caller and
            // thread at once. Assigning null restores per-thread behaviour. The value is not
            // checked: a culture without matching satellite resources falls back through its
            // parent cultures to the neutral resources.
            set { resourceCulture = value; }
        }

        /// <summary>
        /// The resource key is the property name itself, through nameof. If this property is
        /// renamed without renaming the resource entry, the getter returns null instead of the
        /// text.
        /// </summary>
        public static string ApplicationNotificationHeader
        {
            get
            {
                // GetString returns null, not an exception, when a resource set exists but lacks
                // this key. Code that formats or displays the result must handle null.
                return ResourceManager.GetString(nameof(ApplicationNotificationHeader), resourceCulture);
            }
        }

        /// <summary>
        /// ApplyingPriceListFailed, ApplyingPriceReleaseListFailed and ApplyingReleaseListFailed
        /// are three independent entries. The combined one is not built from the other two, so each
        /// needs its own translation.
        /// </summary>
        public static string ApplyingPriceListFailed
        {
            get
            {
                return ResourceManager.GetString(nameof(ApplyingPriceListFailed), resourceCulture);
            }
        }

        /// <summary>
        /// Looked up like its neighbours: the key is the literal property name, and resourceCulture
        /// picks the language.
        /// </summary>
        public static string ApplyingPriceReleaseListFailed
        {
            get
            {
                return ResourceManager.GetString(nameof(ApplyingPriceReleaseListFailed), resourceCulture);
            }
        }

        public static string ApplyingReleaseListFailed
        {
            get
            {
                return ResourceManager.GetString(nameof(ApplyingReleaseListFailed), resourceCulture);
            }
        }

        /// <summary>
        /// This key and ArticleWithoutPriceInfo below are separate entries. Choosing between them
        /// is left to the caller; this class does no counting.
        /// </summary>
        public static string ArticlesWithoutPriceInfoInPriceList
        {
            get
            {
                return ResourceManager.GetString(nameof(ArticlesWithoutPriceInfoInPriceList), resourceCulture);
            }
        }

        public static string ArticleWithoutPriceInfo
        {
            get
            {
                return ResourceManager.GetString(nameof(ArticleWithoutPriceInfo), resourceCulture);
            }
        }

        /// <summary>
        /// Only the text is returned. Whatever count the name refers to is checked by the caller,
        /// not here.
        /// </summary>
        public static string AtLeastTwoSignalsMustBeAvailable
        {
            get
            {
                return ResourceManager.GetString(nameof(AtLeastTwoSignalsMustBeAvailable), resourceCulture);
            }
        }

        /// <summary>
        /// The lookup is repeated on every read and nothing is stored in this class.
        /// ResourceManager keeps loaded resource sets, so repeated reads do not reload the
        /// resources.
        /// </summary>
        public static string BindSignalsToDeviceFailed
        {
            get
            {
                return ResourceManager.GetString(nameof(BindSignalsToDeviceFailed), resourceCulture);
            }
        }

        /// <summary>
        /// BlockedDevice and BlockedDevices are distinct keys for singular and plural wording. The
        /// caller picks one by the number of items.
        /// </summary>
        public static string BlockedDevice
        {
            get
            {
                return ResourceManager.GetString(nameof(BlockedDevice), resourceCulture);
            }
        }

        public static string BlockedDevices
        {
            get
            {
                return ResourceManager.GetString(nameof(BlockedDevices), resourceCulture);
            }
        }

        /// <summary>
        /// Like the blocked-device pair, CanNotAddStation and CanNotAddStations are separate single
        /// and multiple forms. Nothing here chooses between them.
        /// </summary>
        public static string CanNotAddStation
        {
            get
            {
                return ResourceManager.GetString(nameof(CanNotAddStation), resourceCulture);
            }
        }

        public static string CanNotAddStations
        {
            get
            {
                return ResourceManager.GetString(nameof(CanNotAddStations), resourceCulture);
            }
        }

        /// <summary>
        /// The newer-version and older-version texts are two entries. This class compares no
        /// versions; it only returns whichever text the caller asks for.
        /// </summary>
        public static string CanNotOpenDocumentNewerVersion
        {
            get
            {
                return ResourceManager.GetString(nameof(CanNotOpenDocumentNewerVersion), resourceCulture);
            }
        }

        public static string CanNotOpenDocumentOlderVersion
        {
            get
            {
                return ResourceManager.GetString(nameof(CanNotOpenDocumentOlderVersion), resourceCulture);
            }
        }

        /// <summary>
        /// Because the text is fetched at each read, a caller that keeps the returned string holds
        /// the language that applied at that moment. A later change to Culture does not update it.
        /// </summary>
        public static string CanNotOpenFile
        {
            get
            {
                return ResourceManager.GetString(nameof(CanNotOpenFile), resourceCulture);
            }
        }

        public static string ClipboardDataNoLongerAvailable
        {
            get
            {
                return ResourceManager.GetString(nameof(ClipboardDataNoLongerAvailable), resourceCulture);
            }
        }

        /// <summary>
        /// ConfigurationDataLengthMaxExceeded, ParameterDataLengthMaxExceeded and
        /// ProcessDataLengthMaxExceeded are independent keys. Any limit they describe is enforced
        /// elsewhere.
        /// </summary>
        public static string ConfigurationDataLengthMaxExceeded
        {
            get
            {
                return ResourceManager.GetString(nameof(ConfigurationDataLengthMaxExceeded), resourceCulture);
            }
        }

        /// <summary>
        /// The clipboard and drag-and-drop texts are two entries, so changing one does not change
        /// the other.
        /// </summary>
        public static string DataDoesNotFitIntoClipboard
        {
            get
            {
                return ResourceManager.GetString(nameof(DataDoesNotFitIntoClipboard), resourceCulture);
            }
        }

        public static string DataDoesNotFitIntoDragAndDropStorage
        {
            get
            {
                return ResourceManager.GetString(nameof(DataDoesNotFitIntoDragAndDropStorage), resourceCulture);
            }
        }

        public static string DeviceAndStationHaveDifferentProductSystem
        {
            get
            {
                return ResourceManager.GetString(nameof(DeviceAndStationHaveDifferentProductSystem), resourceCulture);
            }
        }

        public static string DeviceBindingRemoved
        {
            get
            {
                return ResourceManager.GetString(nameof(DeviceBindingRemoved), resourceCulture);
            }
        }

        /// <summary>
        /// The singular key here and DeviceBindingsSignalGroupRemoved below differ by one letter.
        /// Each is looked up by its exact spelling, and ResourceManager matches names
        /// case-sensitively by default.
        /// </summary>
        public static string DeviceBindingSignalGroupRemoved
        {
            get
            {
                return ResourceManager.GetString(nameof(DeviceBindingSignalGroupRemoved), resourceCulture);
            }
        }

        public static string DeviceBindingsSignalGroupRemoved
        {
            get
            {
                return ResourceManager.GetString(nameof(DeviceBindingsSignalGroupRemoved), resourceCulture);
            }
        }

        /// <summary>
        /// As with every property, a missing entry in the chosen culture is looked up in the parent
        /// cultures and then in the neutral resources before null is returned.
        /// </summary>
        public static string DeviceDoesNotProvideSufficientSupplyCurrent
        {
            get
            {
                return ResourceManager.GetString(nameof(DeviceDoesNotProvideSufficientSupplyCurrent), resourceCulture);
            }
        }

        public static string DeviceHasNoPrice
        {
            get
            {
                return ResourceManager.GetString(nameof(DeviceHasNoPrice), resourceCulture);
            }
        }

        public static string DeviceIsNotReleased
        {
            get
            {
                return ResourceManager.GetString(nameof(DeviceIsNotReleased), resourceCulture);
            }
        }

        public static string DeviceNotApprovedForBusCoupler
        {
            get
            {
                return ResourceManager.GetString(nameof(DeviceNotApprovedForBusCoupler), resourceCulture);
            }
        }

        /// <summary>
        /// The IO and station planning-scenario variants are two keys that sit next to each other
        /// in alphabetical order. Adding a new message means adding both a property and a resource
        /// entry with the same name.
        /// </summary>
        public static string DeviceNotAvailableForIOPlanningScenario
        {
            get
            {
                return ResourceManager.GetString(nameof(DeviceNotAvailableForIOPlanningScenario), resourceCulture);
            }
        }

        public static string DeviceNotAvailableForStationPlanningScenario
        {
            get
            {
                return ResourceManager.GetString(nameof(DeviceNotAvailableForStationPlanningScenario), resourceCulture);
            }
        }

        /// <summary>
        /// DoesNotMatchCondition and the three DoesNotMatchRequired keys below are unrelated
        /// lookups. No text is composed from another.
        /// </summary>
        public static string DoesNotMatchCondition
        {
            get
            {
                return ResourceManager.GetString(nameof(DoesNotMatchCondition), resourceCulture);
            }
        }

        public static string DoesNotMatchRequiredAmbientCondition
        {
            get
            {
                return ResourceManager.GetString(nameof(DoesNotMatchRequiredAmbientCondition), resourceCulture);
            }
        }

        public static string DoesNotMatchRequiredDeviceClasses
        {
            get
            {
                return ResourceManager.GetString(nameof(DoesNotMatchRequiredDeviceClasses), resourceCulture);
            }
        }

        public static string DoesNotMatchRequiredProductFamilies
        {
            get
            {
                return ResourceManager.GetString(nameof(DoesNotMatchRequiredProductFamilies), resourceCulture);
            }
        }

        public static string EnterSignalGroupName
        {
            get
            {
                return ResourceManager.GetString(nameof(EnterSignalGroupName), resourceCulture);
            }
        }

        /// <summary>
        /// Export and import texts are each one fixed string. The getters take no arguments, so any
        /// file name or detail has to be inserted by the caller.
        /// </summary>
        public static string ExportFailed
        {
            get
            {
                return ResourceManager.GetString(nameof(ExportFailed), resourceCulture);
            }
        }

        public static string ExportFileSuccessfullyWritten
        {
            get
            {
                return ResourceManager.GetString(nameof(ExportFileSuccessfullyWritten), resourceCulture);
            }
        }

        public static string FileDoesNotExist
        {
            get
            {
                return ResourceManager.GetString(nameof(FileDoesNotExist), resourceCulture);
            }
        }

        public static string ImportFailed
        {
            get
            {
                return ResourceManager.GetString(nameof(ImportFailed), resourceCulture);
            }
        }

        /// <summary>
        /// The key is passed to the resource file with exactly this spelling. Correcting the
        /// spelling of the property alone would make the lookup miss and return null.
        /// </summary>
        public static string InputValueToHighTotalNumberSignalsLimited
        {
            get
            {
                return ResourceManager.GetString(nameof(InputValueToHighTotalNumberSignalsLimited), resourceCulture);
            }
        }

        public static string IntrinsicallySafePartitionPlateInserted
        {
            get
            {
                return ResourceManager.GetString(nameof(IntrinsicallySafePartitionPlateInserted), resourceCulture);
            }
        }

        public static string InvalidDALIDeviceBinding
        {
            get
            {
                return ResourceManager.GetString(nameof(InvalidDALIDeviceBinding), resourceCulture);
            }
        }

        /// <summary>
        /// InvalidDetailValue and InvalidDetailValueInput are distinct entries; both getters follow
        /// the same pattern and share resourceCulture.
        /// </summary>
        public static string InvalidDetailValue
        {
            get
            {
                return ResourceManager.GetString(nameof(InvalidDetailValue), resourceCulture);
            }
        }

        public static string InvalidDetailValueInput
        {
            get
            {
                return ResourceManager.GetString(nameof(InvalidDetailValueInput), resourceCulture);
            }
        }

        public static string InvalidDeviceScenarioTemplate
        {
            get
            {
                return ResourceManager.GetString(nameof(InvalidDeviceScenarioTemplate), resourceCulture);
            }
        }

        public static string InvalidDeviceTypeInSafetyRelatedSegmentCircuit
        {
            get
            {
                return ResourceManager.GetString(nameof(InvalidDeviceTypeInSafetyRelatedSegmentCircuit), resourceCulture);
            }
        }

        /// <summary>
        /// When resourceCulture is null, two threads with different UI cultures that read this at
        /// the same time get texts in their own languages.
        /// </summary>
        public static string InvalidFileFormat
        {
            get
            {
                return ResourceManager.GetString(nameof(InvalidFileFormat), resourceCulture);
            }
        }

        public static string InvalidIOSystemScenarioTemplate
        {
            get
            {
                return ResourceManager.GetString(nameof(InvalidIOSystemScenarioTemplate), resourceCulture);
            }
        }

        public static string InvalidMaterialNumber
        {
            get
            {
                return ResourceManager.GetString(nameof(InvalidMaterialNumber), resourceCulture);
            }
        }

        /// <summary>
        /// InvalidNegativeNumber, InvalidNumberExpression, NotAValidNumber, NumberIsTooGreat and
        /// ValueIsOutOfRange are separate texts. No value is checked or passed in here.
        /// </summary>
        public static string InvalidNegativeNumber
        {
            get
            {
                return ResourceManager.GetString(nameof(InvalidNegativeNumber), resourceCulture);
            }
        }

        public static string InvalidNumberExpression
        {
            get
            {
                return ResourceManager.GetString(nameof(InvalidNumberExpression), resourceCulture);
            }
        }

        public static string InvalidPriceListEntry
        {
            get
            {
                return ResourceManager.GetString(nameof(InvalidPriceListEntry), resourceCulture);
            }
        }

        public static string InvalidPriceListFile
        {
            get
            {
                return ResourceManager.GetString(nameof(InvalidPriceListFile), resourceCulture);
            }
        }

        /// <summary>
        /// The safety-bridge island, satellite and satellite-number texts are three keys; each
        /// getter resolves only its own name.
        /// </summary>
        public static string InvalidSafetyBridgeIslandNode
        {
            get
            {
                return ResourceManager.GetString(nameof(InvalidSafetyBridgeIslandNode), resourceCulture);
            }
        }

        public static string InvalidSafetyBridgeSatellite
        {
            get
            {
                return ResourceManager.GetString(nameof(InvalidSafetyBridgeSatellite), resourceCulture);
            }
        }

        public static string InvalidSafetyBridgeSatelliteNumber
        {
            get
            {
                return ResourceManager.GetString(nameof(InvalidSafetyBridgeSatelliteNumber), resourceCulture);
            }
        }

        public static string InvalidSafetyRelatedSegmentCircuitMember
        {
            get
            {
                return ResourceManager.GetString(nameof(InvalidSafetyRelatedSegmentCircuitMember), resourceCulture);
            }
        }

        /// <summary>
        /// InvalidSectionMember, InvalidSegmentMember and InvalidSegmentMemberScenario are distinct
        /// keys despite their shared prefix. ResourceManager does not match names by prefix.
        /// </summary>
        public static string InvalidSectionMember
        {
            get
            {
                return ResourceManager.GetString(nameof(InvalidSectionMember), resourceCulture);
            }
        }

        public static string InvalidSegmentMember
        {
            get
            {
                return ResourceManager.GetString(nameof(InvalidSegmentMember), resourceCulture);
            }
        }

        public static string InvalidSegmentMemberScenario
        {
            get
            {
                return ResourceManager.GetString(nameof(InvalidSegmentMemberScenario), resourceCulture);
            }
        }

        public static string InvalidSegmentTerminalUsedInSafetyRelatedSegmentCircuit
        {
            get
            {
                return ResourceManager.GetString(nameof(InvalidSegmentTerminalUsedInSafetyRelatedSegmentCircuit), resourceCulture);
            }
        }

        /// <summary>
        /// Each property reads both static fields with no lock, so a culture assignment on another
        /// thread may or may not be seen by a read running at the same time.
        /// </summary>
        public static string InvalidUsingOfSDOBlockSwitching
        {
            get
            {
                return ResourceManager.GetString(nameof(InvalidUsingOfSDOBlockSwitching), resourceCulture);
            }
        }

        public static string LeftAlignmentOfPLCExtensionsNotAvailable
        {
            get
            {
                return ResourceManager.GetString(nameof(LeftAlignmentOfPLCExtensionsNotAvailable), resourceCulture);
            }
        }

        /// <summary>
        /// Loading-failure text for the price list, kept separate from the three applying-failure
        /// keys above.
        /// </summary>
        public static string LoadingPriceListFailed
        {
            get
            {
                return ResourceManager.GetString(nameof(LoadingPriceListFailed), resourceCulture);
            }
        }

        public static string LowVoltageSegmentScenarioAdded
        {
            get
            {
                return ResourceManager.GetString(nameof(LowVoltageSegmentScenarioAdded), resourceCulture);
            }
        }

        public static string MaxAmpacityExceeded
        {
            get
            {
                return ResourceManager.GetString(nameof(MaxAmpacityExceeded), resourceCulture);
            }
        }

        /// <summary>
        /// This key and MaximumCurrentLoadGroupExceededItem below are two entries. Combining a
        /// summary with per-item lines, if wanted, is done by the caller.
        /// </summary>
        public static string MaximumCurrentLoadGroupExceeded
        {
            get
            {
                return ResourceManager.GetString(nameof(MaximumCurrentLoadGroupExceeded), resourceCulture);
            }
        }

        public static string MaximumCurrentLoadGroupExceededItem
        {
            get
            {
                return ResourceManager.GetString(nameof(MaximumCurrentLoadGroupExceededItem), resourceCulture);
            }
        }

        public static string MaximumSupplyCurrentSegmentCircuitReached
        {
            get
            {
                return ResourceManager.GetString(nameof(MaximumSupplyCurrentSegmentCircuitReached), resourceCulture);
            }
        }

        public static string MaxNumberOfPLCExtensionsHasBeenReached
        {
            get
            {
                return ResourceManager.GetString(nameof(MaxNumberOfPLCExtensionsHasBeenReached), resourceCulture);
            }
        }

        /// <summary>
        /// The plural and singular satellite-per-island texts are explicit separate keys. The
        /// caller picks one by its own count; this class never inspects a number.
        /// </summary>
        public static string MaxNumberOfSatellitesPerIslandExceededPlural
        {
            get
            {
                return ResourceManager.GetString(nameof(MaxNumberOfSatellitesPerIslandExceededPlural), resourceCulture);
            }
        }

        public static string MaxNumberOfSatellitesPerIslandExceededSingular
        {
            get
            {
                return ResourceManager.GetString(nameof(MaxNumberOfSatellitesPerIslandExceededSingular), resourceCulture);
            }
        }

        /// <summary>
        /// The SDI and SDO block-device limit texts have parallel names but are independent
        /// entries.
        /// </summary>
        public static string MaxNumberOfSDIBlockDevicesExceeded
        {
            get
            {
                return ResourceManager.GetString(nameof(MaxNumberOfSDIBlockDevicesExceeded), resourceCulture);
            }
        }

        public static string MaxNumberOfSDOBlockDevicesExceeded
        {
            get
            {
                return ResourceManager.GetString(nameof(MaxNumberOfSDOBlockDevicesExceeded), resourceCulture);
            }
        }

        public static string MaxNumberOfSignalsPerSystemCablingExceeded
        {
            get
            {
                return ResourceManager.GetString(nameof(MaxNumberOfSignalsPerSystemCablingExceeded), resourceCulture);
            }
        }

        public static string MaxNumberOfSubNetNodesExceeded
        {
            get
            {
                return ResourceManager.GetString(nameof(MaxNumberOfSubNetNodesExceeded), resourceCulture);
            }
        }

        /// <summary>
        /// Like every getter here, the property has no setter; the text can only change through the
        /// resource files or the Culture value.
        /// </summary>
        public static string MaxPowerSupplyExceeded
        {
            get
            {
                return ResourceManager.GetString(nameof(MaxPowerSupplyExceeded), resourceCulture);
            }
        }

        public static string MaxProductQuantityPerStationExceeded
        {
            get
            {
                return ResourceManager.GetString(nameof(MaxProductQuantityPerStationExceeded), resourceCulture);
            }
        }

        public static string MaxSafetyBridgeIslandSupported
        {
            get
            {
                return ResourceManager.GetString(nameof(MaxSafetyBridgeIslandSupported), resourceCulture);
            }
        }

        public static string MaxSafetyBridgeSatellitesExceeded
        {
            get
            {
                return ResourceManager.GetString(nameof(MaxSafetyBridgeSatellitesExceeded), resourceCulture);
            }
        }

        /// <summary>
        /// An unknown key returns null rather than throwing. Only a missing resource set for every
        /// culture in the fallback chain raises MissingManifestResourceException.
        /// </summary>
        public static string MaxStationsReached
        {
            get
            {
                return ResourceManager.GetString(nameof(MaxStationsReached), resourceCulture);
            }
        }

        /// <summary>
        /// The two supply-current keys here are matched character for character, so their spelling
        /// must stay identical in the property name and the resource entry.
        /// </summary>
        public static string MaxSupplyCurrentPowerSupplyExcceeded
        {
            get
            {
                return ResourceManager.GetString(nameof(MaxSupplyCurrentPowerSupplyExcceeded), resourceCulture);
            }
        }

        public static string MaxSupplyCurrentSegmentExcceeded
        {
            get
            {
                return ResourceManager.GetString(nameof(MaxSupplyCurrentSegmentExcceeded), resourceCulture);
            }
        }

        public static string MissingBuscouplerApprovalForDevice
        {
            get
            {
                return ResourceManager.GetString(nameof(MissingBuscouplerApprovalForDevice), resourceCulture);
            }
        }

        /// <summary>
        /// Returned as stored. Any text meant for a tooltip is used as it comes back from the
        /// resources.
        /// </summary>
        public static string MissingPriceToolTip
        {
            get
            {
                return ResourceManager.GetString(nameof(MissingPriceToolTip), resourceCulture);
            }
        }

        public static string NetworkConnectionDeleted
        {
            get
            {
                return ResourceManager.GetString(nameof(NetworkConnectionDeleted), resourceCulture);
            }
        }

        public static string NoFreeDeviceFeatureAvailableForScenario
        {
            get
            {
                return ResourceManager.GetString(nameof(NoFreeDeviceFeatureAvailableForScenario), resourceCulture);
            }
        }

        /// <summary>
        /// The key keeps this exact spelling, and it differs from
        /// IntrinsicallySafePartitionPlateInserted above; the two lookups are independent.
        /// </summary>
        public static string NoIntrinsicallySafePartionPlateFound
        {
            get
            {
                return ResourceManager.GetString(nameof(NoIntrinsicallySafePartionPlateFound), resourceCulture);
            }
        }

        public static string NoPowerInDeviceAvailable
        {
            get
            {
                return ResourceManager.GetString(nameof(NoPowerInDeviceAvailable), resourceCulture);
            }
        }

        /// <summary>
        /// The three NoProduct texts differ by what their names refer to, but each is a plain
        /// lookup with no arguments.
        /// </summary>
        public static string NoProductCouldBeDeterminedForCurrentStationSettings
        {
            get
            {
                return ResourceManager.GetString(nameof(NoProductCouldBeDeterminedForCurrentStationSettings), resourceCulture);
            }
        }

        public static string NoProductCouldBeDeterminedForSignal
        {
            get
            {
                return ResourceManager.GetString(nameof(NoProductCouldBeDeterminedForSignal), resourceCulture);
            }
        }

        public static string NoProductsCouldBeDeterminedForDesiredPlanning
        {
            get
            {
                return ResourceManager.GetString(nameof(NoProductsCouldBeDeterminedForDesiredPlanning), resourceCulture);
            }
        }

        /// <summary>
        /// NoSignalTypeScenarioCanBeInserted and its IntoSection variant are two keys. Which one
        /// applies is decided by the calling code.
        /// </summary>
        public static string NoSignalTypeScenarioCanBeInserted
        {
            get
            {
                return ResourceManager.GetString(nameof(NoSignalTypeScenarioCanBeInserted), resourceCulture);
            }
        }

        public static string NoSignalTypeScenarioCanBeInsertedIntoSection
        {
            get
            {
                return ResourceManager.GetString(nameof(NoSignalTypeScenarioCanBeInsertedIntoSection), resourceCulture);
            }
        }

        public static string NotAValidNumber
        {
            get
            {
                return ResourceManager.GetString(nameof(NotAValidNumber), resourceCulture);
            }
        }

        public static string NotSupportedUserDeviceSection
        {
            get
            {
                return ResourceManager.GetString(nameof(NotSupportedUserDeviceSection), resourceCulture);
            }
        }

        public static string NumberIsTooGreat
        {
            get
            {
                return ResourceManager.GetString(nameof(NumberIsTooGreat), resourceCulture);
            }
        }

        /// <summary>
        /// The limit texts for nodes, IOL masters, PCP nodes and summation frames are separate
        /// entries. Any limits they describe are not stored in this class.
        /// </summary>
        public static string NumberOfIOLMasterMaxExceeded
        {
            get
            {
                return ResourceManager.GetString(nameof(NumberOfIOLMasterMaxExceeded), resourceCulture);
            }
        }

        public static string NumberOfNodesMaxExceeded
        {
            get
            {
                return ResourceManager.GetString(nameof(NumberOfNodesMaxExceeded), resourceCulture);
            }
        }

        public static string OptimizationTimeout
        {
            get
            {
                return ResourceManager.GetString(nameof(OptimizationTimeout), resourceCulture);
            }
        }

        /// <summary>
        /// Height and width page-setting texts are distinct keys, so the caller must request the
        /// one that matches the invalid dimension.
        /// </summary>
        public static string PageSettingsInvalidHeight
        {
            get
            {
                return ResourceManager.GetString(nameof(PageSettingsInvalidHeight), resourceCulture);
            }
        }

        public static string PageSettingsInvalidWidth
        {
            get
            {
                return ResourceManager.GetString(nameof(PageSettingsInvalidWidth), resourceCulture);
            }
        }

        public static string ParameterDataLengthMaxExceeded
        {
            get
            {
                return ResourceManager.GetString(nameof(ParameterDataLengthMaxExceeded), resourceCulture);
            }
        }

        public static string PcpNodesMaxExceeded
        {
            get
            {
                return ResourceManager.GetString(nameof(PcpNodesMaxExceeded), resourceCulture);
            }
        }

        public static string PlantDetailUpdated
        {
            get
            {
                return ResourceManager.GetString(nameof(PlantDetailUpdated), resourceCulture);
            }
        }

        /// <summary>
        /// The key keeps this spelling; the property name and the resource entry must agree exactly
        /// for the lookup to succeed.
        /// </summary>
        public static string PLCBusConnectorNotAvailabe
        {
            get
            {
                return ResourceManager.GetString(nameof(PLCBusConnectorNotAvailabe), resourceCulture);
            }
        }

        public static string PLCExtensionBusConnectorInserted
        {
            get
            {
                return ResourceManager.GetString(nameof(PLCExtensionBusConnectorInserted), resourceCulture);
            }
        }

        public static string PLCExtensionModuleInserted
        {
            get
            {
                return ResourceManager.GetString(nameof(PLCExtensionModuleInserted), resourceCulture);
            }
        }

        public static string PLCExtensionNotAvailable
        {
            get
            {
                return ResourceManager.GetString(nameof(PLCExtensionNotAvailable), resourceCulture);
            }
        }

        public static string PowerInDeviceAdded
        {
            get
            {
                return ResourceManager.GetString(nameof(PowerInDeviceAdded), resourceCulture);
            }
        }

        public static string PrintProjectFailed
        {
            get
            {
                return ResourceManager.GetString(nameof(PrintProjectFailed), resourceCulture);
            }
        }

        public static string ProcessDataLengthMaxExceeded
        {
            get
            {
                return ResourceManager.GetString(nameof(ProcessDataLengthMaxExceeded), resourceCulture);
            }
        }

        /// <summary>
        /// The two ProfiSafePLC texts are independent lookups sharing only the manager and culture.
        /// </summary>
        public static string ProfiSafePLCCanNotBeReset
        {
            get
            {
                return ResourceManager.GetString(nameof(ProfiSafePLCCanNotBeReset), resourceCulture);
            }
        }

        public static string ProfiSafePLCExpected
        {
            get
            {
                return ResourceManager.GetString(nameof(ProfiSafePLCExpected), resourceCulture);
            }
        }

        public static string ProjectSuccessfullyUpdated
        {
            get
            {
                return ResourceManager.GetString(nameof(ProjectSuccessfullyUpdated), resourceCulture);
            }
        }

        /// <summary>
        /// Lookups of different keys are independent: a missing entry here affects only this
        /// property and not its neighbours.
        /// </summary>
        public static string SafetyBridgeIslandAlreadyLinkedToIslandNode
        {
            get
            {
                return ResourceManager.GetString(nameof(SafetyBridgeIslandAlreadyLinkedToIslandNode), resourceCulture);
            }
        }

        public static string SafetyBridgeSignalDoesNotSupportRequiredSystem
        {
            get
            {
                return ResourceManager.GetString(nameof(SafetyBridgeSignalDoesNotSupportRequiredSystem), resourceCulture);
            }
        }

        public static string SafetyRelatedSegmentCircuitCannotBeReSupplied
        {
            get
            {
                return ResourceManager.GetString(nameof(SafetyRelatedSegmentCircuitCannotBeReSupplied), resourceCulture);
            }
        }

        /// <summary>
        /// The three SafetyRelatedSegmentCircuit texts each resolve their own key. The rules they
        /// name are checked elsewhere.
        /// </summary>
        public static string SafetyRelatedSegmentCircuitMustBeLocatedAtEndOfSegment
        {
            get
            {
                return ResourceManager.GetString(nameof(SafetyRelatedSegmentCircuitMustBeLocatedAtEndOfSegment), resourceCulture);
            }
        }

        public static string SafetyRelatedSegmentCircuitRequiresSpecificSegmentTerminal
        {
            get
            {
                return ResourceManager.GetString(nameof(SafetyRelatedSegmentCircuitRequiresSpecificSegmentTerminal), resourceCulture);
            }
        }

        public static string SatelliteCanNotBeUsedInRquiredSafetyBridgeSystem
        {
            get
            {
                return ResourceManager.GetString(nameof(SatelliteCanNotBeUsedInRquiredSafetyBridgeSystem), resourceCulture);
            }
        }

        public static string ScenarioHasInvalidTemplateName
        {
            get
            {
                return ResourceManager.GetString(nameof(ScenarioHasInvalidTemplateName), resourceCulture);
            }
        }

        public static string ScenarioNotAvailableInTargetSystem
        {
            get
            {
                return ResourceManager.GetString(nameof(ScenarioNotAvailableInTargetSystem), resourceCulture);
            }
        }

        /// <summary>
        /// The getter applies no formatting. Any placeholders in the stored text stay unchanged
        /// until a caller passes the result to string.Format with matching arguments.
        /// </summary>
        public static string ScenarioProductBindingRemovedFormat
        {
            get
            {
                return ResourceManager.GetString(nameof(ScenarioProductBindingRemovedFormat), resourceCulture);
            }
        }

        /// <summary>
        /// The left and right arrangement texts for SDI and SDO block scenarios are two separate
        /// entries.
        /// </summary>
        public static string SDIBlockScenariosMustBeArrangedOnLeft
        {
            get
            {
                return ResourceManager.GetString(nameof(SDIBlockScenariosMustBeArrangedOnLeft), resourceCulture);
            }
        }

        public static string SDOBlockScenariosMustBeArrangedOnRight
        {
            get
            {
                return ResourceManager.GetString(nameof(SDOBlockScenariosMustBeArrangedOnRight), resourceCulture);
            }
        }

        public static string SegmentCircuitCannotBeReSupplied
        {
            get
            {
                return ResourceManager.GetString(nameof(SegmentCircuitCannotBeReSupplied), resourceCulture);
            }
        }

        public static string SegmentTerminalReplacedByPowerTerminal
        {
            get
            {
                return ResourceManager.GetString(nameof(SegmentTerminalReplacedByPowerTerminal), resourceCulture);
            }
        }

        /// <summary>
        /// Each text is fetched at read time, so unit tests that set Culture before reading get
        /// that culture's text, or a fallback text if no satellite resources exist.
        /// </summary>
        public static string SignalAdjusted
        {
            get
            {
                return ResourceManager.GetString(nameof(SignalAdjusted), resourceCulture);
            }
        }

        public static string SignalGroupAlreadyExistsInMySignals
        {
            get
            {
                return ResourceManager.GetString(nameof(SignalGroupAlreadyExistsInMySignals), resourceCulture);
            }
        }

        public static string SignalGroupRequiresAtLeastOneSignal
        {
            get
            {
                return ResourceManager.GetString(nameof(SignalGroupRequiresAtLeastOneSignal), resourceCulture);
            }
        }

        public static string SignalHasInvalidDeviceBinding
        {
            get
            {
                return ResourceManager.GetString(nameof(SignalHasInvalidDeviceBinding), resourceCulture);
            }
        }

        public static string SignalNotSupported
        {
            get
            {
                return ResourceManager.GetString(nameof(SignalNotSupported), resourceCulture);
            }
        }

        /// <summary>
        /// The key is used exactly as written; ResourceManager adds no prefix or namespace to the
        /// name.
        /// </summary>
        public static string SignalPlanningCanNotBeRealizedInOSystem
        {
            get
            {
                return ResourceManager.GetString(nameof(SignalPlanningCanNotBeRealizedInOSystem), resourceCulture);
            }
        }

        /// <summary>
        /// The three SignalReplaced and SignalReset texts are independent entries and are not
        /// combined by this class.
        /// </summary>
        public static string SignalReplacedNotAvailableInTargetSystem
        {
            get
            {
                return ResourceManager.GetString(nameof(SignalReplacedNotAvailableInTargetSystem), resourceCulture);
            }
        }

        public static string SignalReplacedStationSettingsChanged
        {
            get
            {
                return ResourceManager.GetString(nameof(SignalReplacedStationSettingsChanged), resourceCulture);
            }
        }

        public static string SignalResetStationSettingsChanged
        {
            get
            {
                return ResourceManager.GetString(nameof(SignalResetStationSettingsChanged), resourceCulture);
            }
        }

        public static string SignalsCannotBeUsedInSegmentWithDistanceTerminal
        {
            get
            {
                return ResourceManager.GetString(nameof(SignalsCannotBeUsedInSegmentWithDistanceTerminal), resourceCulture);
            }
        }

        public static string SignalSettingsNotAvailableInTargetSystem
        {
            get
            {
                return ResourceManager.GetString(nameof(SignalSettingsNotAvailableInTargetSystem), resourceCulture);
            }
        }

        /// <summary>
        /// The two installation-note keys differ only by a number in their names and resolve
        /// separately.
        /// </summary>
        public static string SPLC1000InstallationNote
        {
            get
            {
                return ResourceManager.GetString(nameof(SPLC1000InstallationNote), resourceCulture);
            }
        }

        public static string SPLC3000InstallationNote
        {
            get
            {
                return ResourceManager.GetString(nameof(SPLC3000InstallationNote), resourceCulture);
            }
        }

        /// <summary>
        /// The station-connection texts here are plain lookups. Connection rules are checked by the
        /// callers that pick a message.
        /// </summary>
        public static string StationCanNotBeConnectedWithItself
        {
            get
            {
                return ResourceManager.GetString(nameof(StationCanNotBeConnectedWithItself), resourceCulture);
            }
        }

        public static string StationHasNoFreeNetworkConnection
        {
            get
            {
                return ResourceManager.GetString(nameof(StationHasNoFreeNetworkConnection), resourceCulture);
            }
        }

        public static string StationHeadFixationRemoved
        {
            get
            {
                return ResourceManager.GetString(nameof(StationHeadFixationRemoved), resourceCulture);
            }
        }

        public static string StationsAlreadyConnected
        {
            get
            {
                return ResourceManager.GetString(nameof(StationsAlreadyConnected), resourceCulture);
            }
        }

        public static string StationsDoNotBelongToSameDocument
        {
            get
            {
                return ResourceManager.GetString(nameof(StationsDoNotBelongToSameDocument), resourceCulture);
            }
        }

        public static string StationsHaveNoConnectableNetworkInterfaces
        {
            get
            {
                return ResourceManager.GetString(nameof(StationsHaveNoConnectableNetworkInterfaces), resourceCulture);
            }
        }

        public static string StationsWithDifferentNetworkInterfaceCanNotBeConnected
        {
            get
            {
                return ResourceManager.GetString(nameof(StationsWithDifferentNetworkInterfaceCanNotBeConnected), resourceCulture);
            }
        }

        public static string StationUpdatedSafteyPlcChanged
        {
            get
            {
                return ResourceManager.GetString(nameof(StationUpdatedSafteyPlcChanged), resourceCulture);
            }
        }

        public static string SummationFrameMaxExceeded
        {
            get
            {
                return ResourceManager.GetString(nameof(SummationFrameMaxExceeded), resourceCulture);
            }
        }

        public static string UnexpectedTemplateDirectory
        {
            get
            {
                return ResourceManager.GetString(nameof(UnexpectedTemplateDirectory), resourceCulture);
            }
        }

        /// <summary>
        /// UnpricedDevice and UnpricedDevices are singular and plural keys, parallel to
        /// BlockedDevice and BlockedDevices above.
        /// </summary>
        public static string UnpricedDevice
        {
            get
            {
                return ResourceManager.GetString(nameof(UnpricedDevice), resourceCulture);
            }
        }

        public static string UnpricedDevices
        {
            get
            {
                return ResourceManager.GetString(nameof(UnpricedDevices), resourceCulture);
            }
        }

        public static string UpdateProjectFailed
        {
            get
            {
                return ResourceManager.GetString(nameof(UpdateProjectFailed), resourceCulture);
            }
        }

        /// <summary>
        /// The key keeps the spelling of the property name, and the resource file must use the same
        /// spelling for this lookup to return text.
        /// </summary>
        public static string UPSegmentOverlaod
        {
            get
            {
                return ResourceManager.GetString(nameof(UPSegmentOverlaod), resourceCulture);
            }
        }

        /// <summary>
        /// The last property follows the same pattern as all the others: its own name as key, the
        /// shared resourceCulture, and null if no matching entry exists in the fallback chain.
        /// </summary>
        public static string ValueIsOutOfRange
        {
            get
            {
                return ResourceManager.GetString(nameof(ValueIsOutOfRange), resourceCulture);
            }
        }
    }
}
