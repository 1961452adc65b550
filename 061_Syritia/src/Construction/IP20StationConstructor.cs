using Syritia.Atom;
using Syritia.Common;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.Planning;
using Syritia.Properties;
using Syritia.Recommendation;
using Syritia.Sales;
using System;
using System.Collections.Generic;
using System.Linq;
using ToolResources;

namespace Syritia.Construction
{
    /// <summary>
    /// Base class of an station constructor for certain IP20 products.
    /// </summary>
    public abstract class IP20StationConstructor : StationConstructor
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="IP20StationConstructor"/> class.
        /// </summary>
        /// <param name="productFamily">The system.</param>
        /// <param name="constructor">The constructor.</param>
        /// <param name="stationConstructorProvider">The provider which returns an instance of a specific station constructor.</param>
        /// <param name="stationPlannerProvider">The provider which returns an instance of a specific station planner.</param>
        /// <param name="productRecommendation">The product recommendation service provider.</param>
        /// <param name="releaseList">The release list.</param>
        /// <param name="priceList">The price list.</param>
        /// <param name="notificationHandler">The notification handler.</param>
        /// <param name="station">The station being configured.</param>
        protected IP20StationConstructor(string productFamily, IConstructor constructor, IStationConstructorProvider stationConstructorProvider, IStationPlannerProvider stationPlannerProvider, IProductRecommendation productRecommendation, IReleaseList releaseList, IPriceList priceList, INotificationHandler notificationHandler, IEquipmentArea station)
            : base(productFamily, constructor, stationConstructorProvider, stationPlannerProvider, productRecommendation, releaseList, priceList, notificationHandler, station)
        {
            // MainSection stays null when the station's main section belongs to another product
            // family, so members that read it must cope with null.
            IConstructionSection? mainSection = Station.MainSection();
            if (mainSection?.ProductFamily == productFamily)
            {
                MainSection = mainSection;
            }
        }

        /// <summary>
        /// Gets a value indicating whether a station head is required.
        /// </summary>
        public override bool RequiresStationHead => true;

        /// <summary>
        /// Gets the default station head.
        /// </summary>
        public override StationHead DefaultStationHead => StationHead.BusCoupler;

        /// <summary>
        /// Gets the degree of protection.
        /// </summary>
        public override DegreeOfProtection DegreeOfProtection => DegreeOfProtection.IP20;

        /// <summary>
        /// Gets the main construction section of this station.
        /// </summary>
        /// <value>
        /// The main construction section of this station.
        /// </value>
        protected IConstructionSection MainSection { get; }

        /// <summary>
        /// Binds the construction of this station.
        /// </summary>
        /// <param name="stock">The stock of devices to use.</param>
        /// <param name="results">The results.</param>
        protected override void Bind(Stock stock, IList<IOptimizationResult> results)
        {
            // The handler is attached only while Bind runs and detached afterwards, so feature
            // instances are created on demand during this bind and the binder keeps no reference
            // to this constructor once binding ends.
            IScenarioFeatureBinder binder = CreateScenarioFeatureBinder(stock, Station, results);
            binder.FeatureInstancesRequired += BinderOnFeatureInstancesRequired;
            binder.Bind();
            binder.FeatureInstancesRequired -= BinderOnFeatureInstancesRequired;
        }

        /// <summary>
        /// Adds the device to the system-specific aspect.
        /// </summary>
        /// <param name="target">The target to add the device to.</param>
        /// <param name="device">The device.</param>
        /// <param name="direction">The mounting direction.</param>
        protected override void AddToConstructionAspect(IDomainObject target, IDevice device, MountingDirection direction)
        {
            // A device target means mounting beside that device in its own section; any other
            // target is taken to be a construction section, and the cast throws if it is not one.
            IDevice? host = target as IDevice;
            if (host != null)
            {
                // Right inserts just after the host and Left just before it. For a host at index
                // 2, Right puts the new device at 3 and Left puts it at 2, which moves the host to
                // 3.
                if (direction == MountingDirection.Right)
                {
                    IList<IEquipment> equipment = host.Section.Equipment;
                    int index = equipment.IndexOf(host);
                    equipment.Insert(index + 1, device);
                }
                else
                {
                    IList<IEquipment> equipment = host.Section.Equipment;
                    int index = equipment.IndexOf(host);
                    equipment.Insert(index, device);
                }
            }
            else
            {
                IConstructionSection section = (IConstructionSection)target;
                // On a section, Right appends to the end and Left makes the device the first item.
                if (direction == MountingDirection.Right)
                {
                    section.Equipment.Add(device);
                }
                else
                {
                    section.Equipment.Insert(0, device);
                }
            }
        }

        /// <summary>
        /// Determines whether the devices can be removed from the system-specific aspect.
        /// </summary>
        /// <param name="devices">The devices to remove.</param>
        /// <returns>
        /// 'true' if removable.
        /// </returns>
        protected override IResult CanRemoveFromConstruction(IList<IDevice> devices)
        {
            // An empty or null list fails here and is returned unchanged, with no device checks.
            IResult result = devices.CollectionNotEmpty("devices");
            // The bus coupler or controller may be removed only when the station head is Standard.
            // Otherwise the first such device in the list makes the whole removal fail.
            if (result.OK && Station.StationHead() != StationHead.Standard)
            {
                foreach (IDevice device in devices)
                {
                    if (!device.IsBusCouplerOrController())
                    {
                        continue;
                    }

                    result = Result.Failure(new ToolException(device.CreateUri(), Resources.DeviceCanNotBeRemoved, ValueStrings.GetString(device.Class), device));
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Removes the devices from the system-specific aspect.
        /// </summary>
        /// <param name="devices">The devices to be removed.</param>
        protected override void RemoveFromLogicAspect(IList<IDevice> devices)
        {
            // Control units in removed devices are detached from their application before the
            // safety islands are touched.
            foreach (IControlUnit? device in devices.SelectMany(d => d.Resources.OfType<IControlUnit>()))
            {
                device.Application = null;
            }

            // Each island loses a satellite at most once per call, so it is collected once and
            // renumbered once after all removals.
            HashSet<IApp?> union = new HashSet<IApp?>();
            foreach (IDevice device in devices.Where(item => item.IsSafetyBridgeDevice()))
            {
                IVariableContainer? container = device.SafetyBridgeSatellite();
                if (container.Application != null)
                {
                    union.Add(container.Application);
                    container.Application = null;
                }
            }

            // Renumbering runs after every removal so that the satellite numbers of each island
            // are recomputed from its final membership.
            union.ForEach(island => SafetyBridgeConstructor.UpdateSatelliteNumbers(island));
        }

        /// <summary>
        /// Updates the system-specific aspect.
        /// </summary>
        protected override void UpdateLogicAspect()
        {
            // Maps the island number held by a scenario to the island built in this pass, so
            // scenarios with the same number share one island. A new island is created for every
            // number on each call.
            Dictionary<int, IApp> dictionary = new Dictionary<int, IApp>();
            IEquipmentArea plant = Station.Plant();
            foreach (IAttributeBlock item in Station.Scenarios())
            {
                if (!item.IsSafetyBridgeIOScenario() && !item.IsSafetyBridgeLogicScenario())
                {
                    continue;
                }

                int key = item.SafetyBridgeIslandNumber();
                if (!dictionary.TryGetValue(key, out var value))
                {
                    value = SafetyBridgePlanner.CreateSafetyBridgeIsland(plant, item.SafetyBridgeSystem());
                    dictionary.Add(key, value);
                }

                // The number is read back from the created island and written to the scenario,
                // because the island may carry a number other than the key.
                int islandNumber = value.SafetyBridgeIslandNumber();
                SafetyBridgePlanner.SafetyBridgeIslandNumber(item, islandNumber);
                item.Aspect = value;
                foreach (IDevice linkedDevice in item.LinkedDevices)
                {
                    // The check keeps a device from being added twice when several scenarios link
                    // it to the same island.
                    if (!value.ContainsSatellite(linkedDevice))
                    {
                        SafetyBridgeConstructor.AddDeviceToIsland(value, linkedDevice);
                    }
                }
            }
        }

        /// <summary>
        /// Sets a system-specific device property.
        /// </summary>
        /// <param name="device">The device to change the property of.</param>
        /// <param name="propertyName">The name of the property to change.</param>
        /// <param name="value">the new value of the property.</param>
        protected override bool SetDeviceProperty(IMaterial device, string propertyName, object value)
        {
            bool result = false;
            // Only IslandNumber returns true. SatelliteNumber applies the value but returns false,
            // and any other name throws. The value must be a boxed int, or the cast throws.
            if (propertyName == "IslandNumber")
            {
                SafetyBridgeConstructor.SafetyBridgeIslandNumber(device, (int)value);
                result = true;
            }
            else if (propertyName == "SatelliteNumber")
            {
                if (!device.IsSafetyBridgeDevice())
                {
                    throw new InvalidOperationException("Not a SafetyBridge device.");
                }

                SafetyBridgeConstructor.SafetyBridgeSatelliteNumber(device, (int)value);
            }
            else
            {
                throw new NotSupportedException(propertyName);
            }

            return result;
        }

        /// <summary>
        /// Updates the system-specific aspect.
        /// </summary>
        /// <param name="results">The results.</param>
        protected override void UpdateLogicAspect(IList<IOptimizationResult> results)
        {
            // Result items are grouped by their safety island, and other aspects are ignored.
            // Nothing is updated when no item points at an island.
            List<(IApp island, List<IOptimizationResultItem> items)> tuples = results.SelectMany(result => result.Items).Where(item => item.Aspect.IsSafetyBridgeIsland()).GroupBy(item => (IApp)item.Aspect).Select(g => (g.Key, g.ToList())).ToList();
            if (tuples.Count > 0)
            {
                UpdateSafetyBridge(tuples);
            }
        }

        /// <summary>
        /// Determines whether the specified device is approved for the bus coupler.
        /// </summary>
        /// <param name="device">The device.</param>
        /// <returns>
        /// 'true' is approved.
        /// </returns>
        protected IResult ApprovedForBusCoupler(IDevice device)
        {
            IResult result = Result.OK;
            // With no bus coupler or controller in the main section, every device passes.
            if (TryGetBusCouplerOrController(out IDevice busCouplerOrController))
            {
                string stationHead = busCouplerOrController.MaterialNumber;
                if (!device.IsApprovedForBusCoupler(stationHead))
                {
                    result = Result.Failure(new ToolException("DeviceNotApprovedForBusCoupler", device, busCouplerOrController));
                }
            }

            return result;
        }

        /// <summary>
        /// Tries to get the bus coupler or controller.
        /// </summary>
        /// <param name="busCouplerOrController">The bus coupler or controller if the method returns 'true'; otherwise 'null'.</param>
        /// <returns>
        /// 'true' if found; otherwise 'false'.
        /// </returns>
        protected bool TryGetBusCouplerOrController(out IDevice busCouplerOrController)
        {
            // Returns false when MainSection is null or holds no bus coupler or controller. Only
            // the first such device is used.
            busCouplerOrController = MainSection?.Equipment.OfType<IDevice>().FirstOrDefault((IDevice device) => device.IsBusCouplerOrController());
            return busCouplerOrController != null;
        }

        /// <summary>
        /// Updates an existing station head with another station head (bus couplers only!) 
        /// or adds a new station head.
        /// </summary>
        /// <param name="recommendedStationHead">The recommended station head (bus couplers only).</param>
        protected IDevice? UpdateStationHead(IDevice recommendedStationHead)
        {
            IDevice? result = null;
            // A null recommendation is an error when a head exists and is a no-op when none
            // exists, so null is returned in that case.
            if (TryGetBusCouplerOrController(out IDevice stationHead))
            {
                if (recommendedStationHead != null)
                {
                    // A head is replaced only when the material numbers differ. With equal numbers
                    // the existing instance is kept, along with its settings.
                    if (stationHead.MaterialNumber != recommendedStationHead.MaterialNumber)
                    {
                        result = ReplaceStationHead(stationHead, recommendedStationHead);
                    }
                    else
                    {
                        result = stationHead;
                    }
                }
                else
                {
                    throw new ToolException("A bus coupler or controller can not be deleted.");
                }
            }
            else if (recommendedStationHead != null)
            {
                result = AddStationHead(recommendedStationHead);
            }

            return result;
        }

        /// <summary>
        /// Selects the best problem by the smallest price.
        /// </summary>
        /// <param name="problems">The recommendation problems.</param>
        /// <returns>
        /// The recommendation problem.
        /// </returns>
        protected OptimizationProblem SelectBest(IEnumerable<OptimizationProblem> problems)
        {
            // Starts at double.MaxValue so that any priced problem wins. With equal prices the
            // first problem seen is kept, and problems without results are skipped.
            double result = double.MaxValue;
            OptimizationProblem? solution = null;
            foreach (OptimizationProblem item in problems)
            {
                if (item.Results != null)
                {
                    double price = GetPrice(item);
                    if (price < result)
                    {
                        result = price;
                        solution = item;
                    }
                }
            }

            // Throws when every problem lacked results, which includes an empty sequence.
            if (solution == null)
            {
                throw new ToolException(Station.CreateUri(), "NoProductsCouldBeDeterminedForDesiredPlanning", Station.StationName());
            }

            return solution;
        }

        /// <summary>
        /// Resolves the communication target.
        /// </summary>
        /// <param name="target">The target.</param>
        /// <param name="direction">The mounting direction.</param>
        /// <returns>
        /// The target if found; otherwise 'null'.
        /// </returns>
        protected override IDevice? ResolveCommunicationTarget(IDomainObject target, MountingDirection direction)
        {
            return target as IDevice;
        }

        /// <summary>
        /// Resolves the target of a power supply device.
        /// </summary>
        /// <param name="target">The target.</param>
        /// <param name="direction">The mounting direction.</param>
        /// <returns>
        /// The target if found; otherwise 'null'.
        /// </returns>
        protected override IDevice? ResolvePowerSupplyTarget(IDomainObject target, MountingDirection direction)
        {
            return target as IDevice;
        }

        private double GetPrice(OptimizationProblem activity)
        {
            // The total is unit price times quantity summed over all items. For example, 2 × 10.5
            // plus 1 × 40 gives 61.
            return activity.Results.SelectMany((IOptimizationResult r) => r.Items).Sum((IOptimizationResultItem item) => SalesConstants.GetPrice(PriceList, item.Material) * (double)item.Quantity);
        }

        private void UpdateSafetyBridge(List<(IApp island, List<IOptimizationResultItem> items)> tuples)
        {
            HashSet<IApp> islands = new HashSet<IApp>();
            // Every island first loses the devices of this station, and the islands are then
            // refilled from the results. Each island touched this way is renumbered at the end.
            foreach (IApp? island in Plant.SafetyBridgeIslands())
            {
                List<IDevice> list = island.Devices.Where((IDevice d) => object.Equals(d.Station(), Station)).ToList();
                foreach (IDevice device in list)
                {
                    SafetyBridgeConstructor.RemoveSatellite(island, device);
                    islands.Add(island);
                }
            }

            // One queue of existing devices per material number, built once and shared by all
            // islands.
            Dictionary<string, Queue<IDevice>> devicesList = ProductFamilyConstructor.GroupByMaterialNumber(Station.Construction().Devices());
            foreach (var (island, items) in tuples)
            {
                if (AddSatellites(island, items, devicesList))
                {
                    islands.Add(island);
                }
            }

            foreach (IApp island in islands)
            {
                SafetyBridgeConstructor.UpdateSatelliteNumbers(island);
            }
        }

        private static bool AddSatellites(IApp island, IEnumerable<IOptimizationResultItem> items, Dictionary<string, Queue<IDevice>> devicesList)
        {
            bool shortfallFound = false;
            foreach (IGrouping<string, IOptimizationResultItem> grouping in from item in items
                                                                            group item by item.Material.MaterialNumber)
            {
                string key = grouping.Key;
                // Quantities are summed per material number, since the same material can appear in
                // several items.
                int quantity = grouping.Sum((IOptimizationResultItem item) => item.Quantity);
                if (!devicesList.TryGetValue(key, out var devices))
                {
                    devices = new Queue<IDevice>();
                }

                List<(IDevice device, IVariableContainer container)> list = (from d in devices
                                                                             let container = d.SafetyBridgeSatellite()
                                                                             select (device: d, container: container)).ToList();
                // Only the shortfall is added, meaning the quantity minus the devices already in
                // this island. For example, a quantity of 3 with 1 device already present adds up
                // to 2 free devices.
                int shortfall = quantity - (from t in list
                                  where object.Equals(t.container.Application, island)
                                  select t).Count();
                if (shortfall > 0)
                {
                    // Only devices not yet assigned to any island are used, so the number added
                    // can be less than the shortfall when free devices run out.
                    IEnumerable<(IDevice, IVariableContainer)> freeDevices = from t in list
                                                                            where t.container.Application == null
                                                                            select t;
                    foreach (var (device, _) in freeDevices.Take(shortfall))
                    {
                        SafetyBridgeConstructor.AddDeviceToIsland(island, device);
                    }

                    // Set whenever a shortfall existed, even if no free device could be added.
                    shortfallFound = true;
                }
            }

            return shortfallFound;
        }

        private void BinderOnFeatureInstancesRequired(object sender, FeatureInstancesRequiredEventArgs e)
        {
            // The new device is mounted right of the scenario's last linked device. Without linked
            // devices it goes right of the last main-section device with the template's material
            // number, and Last throws if there is none.
            IDevice? device = e.Scenario.LinkedDevices.LastOrDefault() ?? MainSection.Devices.Last((IDevice d) => d.MaterialNumber == e.Template.MaterialNumber);
            IMaterial template = e.Template;
            // A device from the recycler is reused before a new exemplar is created.
            if (!Station.Recycler.TryGet(template, out var result))
            {
                result = Constructor.CreateExemplar(template);
            }

            IDevice addedDevice = (IDevice)result;
            AddDevice(device, addedDevice, MountingDirection.Right);
            e.AddedDevice = addedDevice;
            // A safety-bridge device is added to the scenario's island at once; the scenario
            // aspect must then be an IApp.
            if (e.AddedDevice.IsSafetyBridgeDevice())
            {
                SafetyBridgeConstructor.AddDeviceToIsland((IApp)e.Scenario.Aspect, e.AddedDevice);
            }
        }

        private IDevice AddStationHead(IDevice template)
        {
            IDevice result = Constructor.CreateExemplar(template);
            // The head is appended at the right end of the main section, and the station planner
            // is notified of the addition.
            AddDevice(MainSection, result, MountingDirection.Right);
            ((IP20StationPlanner)StationPlannerProvider.GetStationPlanner(Station)).UpdateOnDeviceAdded(result);
            return result;
        }

        private IDevice ReplaceStationHead(IDevice stationHead, IDevice template)
        {
            IDevice result = Constructor.CreateExemplar(template);
            ReplaceDevices(new IDevice[1] { stationHead }, new IDevice[1] { result });
            return result;
        }
    }
}
