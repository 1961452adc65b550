/*
 * Provides the shared workflow for a station constructor that serves one product family. Public
 * operations check their arguments, turn materials into device lists and hand them to abstract or
 * inherited hooks. Update runs a fixed pipeline: DetermineDeviceConfiguration, then Build, then
 * Bind for each stock group, then UpdateLogicAspect, then a cleanup that recycles devices whose
 * feature instances are all free and deletes communication networks without nodes. Checks return
 * IResult values chained with Result.And, and each later check is passed as a delegate. Deletion
 * first orders devices section by section with OrderByDescendingIndex, so the checks and the
 * removal see the same order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Syritia.Atom;
using Syritia.Common;
using Syritia.ObjectStore.DomainObjects;

namespace Syritia.Construction
{
    public abstract class StationConstructor : ProductFamilyConstructor, IStationConstructor
    {
        public abstract bool RequiresStationHead { get; }

        public abstract StationHead DefaultStationHead { get; }

        public abstract DegreeOfProtection DegreeOfProtection { get; }

        public abstract void Plug(IConnector deviceConnector, IConnector accessoryConnector, IAttributeBlock scenario);

        public abstract object Compute(IComputation computation);

        /// <summary>
        /// This is the first step of Update. Its sequence is materialized once, so Build and
        /// UpdateLogicAspect receive the same result list.
        /// </summary>
        protected abstract IEnumerable<Recommendation.IOptimizationResult> DetermineDeviceConfiguration(Recommendation.StationPlanning planning);

        /// <summary>
        /// Each returned stock is paired with its share of the results. Update passes every pair to
        /// Bind before the logic aspect is updated.
        /// </summary>
        protected abstract IEnumerable<(Stock stock, IList<Recommendation.IOptimizationResult> results)> Build(IList<Recommendation.IOptimizationResult> results);

        protected abstract void UpdateLogicAspect(IList<Recommendation.IOptimizationResult> results);

        protected abstract void Bind(Stock stock, IList<Recommendation.IOptimizationResult> results);

        protected abstract IScenarioFeatureBinder CreateScenarioFeatureBinder(Stock stock, IEquipmentArea station, IList<Recommendation.IOptimizationResult> results);

        /// <summary>
        /// This is the first of the three delete checks in CanDeleteDevices. It receives the
        /// devices already ordered per section.
        /// </summary>
        protected abstract IResult CanRemoveFromConstruction(IList<IDevice> devices);

        protected abstract bool SetDeviceProperty(IMaterial device, string propertyName, object value);

        /// <summary>
        /// Protected default Konstruktor.
        /// </summary>
        protected StationConstructor() : base() {}

        /// <summary>
        /// The base class receives every argument except the release and price lists. Construction
        /// is read from the station once, here, and UnusedDevices relies on it. Delete, by
        /// contrast, reads Station.Construction() again on each call.
        /// </summary>
        protected StationConstructor(string productFamily, IConstructor constructor, IStationConstructorProvider stationConstructorProvider, Planning.IStationPlannerProvider stationPlannerProvider, Recommendation.IProductRecommendation productRecommendation, Sales.IReleaseList releaseList, Sales.IPriceList priceList, INotificationHandler notificationHandler, IEquipmentArea station)
            : base(productFamily, constructor, stationConstructorProvider, stationPlannerProvider, productRecommendation, notificationHandler, station)
        {
            this.ReleaseList = releaseList;
            this.PriceList = priceList;
            this.Construction = station.Construction();
        }

        protected IConstruction Construction { get; }

        protected Sales.IReleaseList ReleaseList { get; }

        protected Sales.IPriceList PriceList { get; }

        public virtual void Initialize(Planning.IProfile profile) {}

        /// <summary>
        /// A section qualifies only when its product family matches this constructor's. No other
        /// condition is checked.
        /// </summary>
        public virtual bool CanDelete(IConstructionSection constructionSection)
        {
            if (constructionSection is null) throw new ArgumentNullException(nameof(constructionSection));

            return constructionSection.ProductFamily == this.ProductFamily;
        }

        /// <summary>
        /// A family mismatch throws InvalidOperationException here rather than returning a failed
        /// result. Callers should test with CanDelete first.
        /// </summary>
        public void Delete(IConstructionSection constructionSection)
        {
            if (constructionSection is null) throw new ArgumentNullException(nameof(constructionSection));

            if (constructionSection.ProductFamily != this.ProductFamily)
            {
                throw new InvalidOperationException("Unexpected IO system.");
            }
             
            this.DeleteConstructionSection(constructionSection);
        }

        /// <summary>
        /// Both inputs are reduced to devices and materialized as lists, because the chained checks
        /// enumerate them more than once.
        /// </summary>
        public IResult CanReplace(IEnumerable<IMaterial> materials, IEnumerable<IMaterial> newMaterials)
        {
            if (materials is null) throw new ArgumentNullException(nameof(materials));
            if (newMaterials is null) throw new ArgumentNullException(nameof(newMaterials));

            var devices = materials.Devices().ToList();
            var newDevices = newMaterials.Devices().ToList();
            return this.CanReplaceDevices(devices, newDevices);
        }

        public void Replace(IEnumerable<IMaterial> oldMaterials, IEnumerable<IMaterial> newMaterials)
        {
            if (oldMaterials is null) throw new ArgumentNullException(nameof(oldMaterials));
            if (newMaterials is null) throw new ArgumentNullException(nameof(newMaterials));

            var devices = oldMaterials.Devices().ToList();
            var newDevices = newMaterials.Devices().ToList();
            this.ReplaceDevices(devices, newDevices);
        }

        /// <summary>
        /// The order matters. Every built stock is bound before UpdateLogicAspect sees the full
        /// result list, and PostBuild runs last so the search for unused devices sees the new
        /// bindings.
        /// </summary>
        public void Update(Recommendation.StationPlanning planning)
        {
            if (planning is null) throw new ArgumentNullException(nameof(planning));

            var results = this.DetermineDeviceConfiguration(planning).ToList();
            foreach (var kvp in this.Build(results))
            {
                this.Bind(kvp.stock, kvp.results);
            }

            this.UpdateLogicAspect(results);
            this.PostBuild();
        }

        /// <summary>
        /// This calls the parameterless virtual overload, which is empty unless a subclass
        /// overrides it. It is separate from the abstract overload that takes results.
        /// </summary>
        public void UpdateLogic()
        {
            this.UpdateLogicAspect();
        }

        public bool SetValue(IMaterial material, string propertyName, object value)
        {
            if (material is null) throw new ArgumentNullException(nameof(material));

            return this.SetDeviceProperty(material, propertyName, value);
        }

        /// <summary>
        /// Devices are grouped by their Section. Each group is ordered by OrderByDescendingIndex
        /// against that section's Devices list, and the groups are then appended one after another.
        /// </summary>
        public IResult CanDelete(IEnumerable<IDevice> devices)
        {
            if (devices is null) throw new ArgumentNullException(nameof(devices));

            var orderedDevices = new List<IDevice>();
            foreach (var deviceGroup in devices.GroupBy(device => device.Section))
            {
                orderedDevices.AddRange(deviceGroup.OrderByDescendingIndex(deviceGroup.Key.Devices));
            }

            return this.CanDeleteDevices(orderedDevices);
        }

        /// <summary>
        /// This uses the same per-section ordering as CanDelete, so the removal order matches the
        /// order that was checked.
        /// </summary>
        public void Delete(IEnumerable<IDevice> devices)
        {
            if (devices is null) throw new ArgumentNullException(nameof(devices));

            var orderedDevices = new List<IDevice>();
            foreach (var deviceGroup in devices.GroupBy(device => device.Section))
            {
                orderedDevices.AddRange(deviceGroup.OrderByDescendingIndex(deviceGroup.Key.Devices));
            }

            this.DeleteDevices(orderedDevices);
            this.OnDeleted();

            // The sections are read fresh from the station because the deletion above may have
            // changed them.
            var sections = this.Station.Construction().Sections.ToList();
            // For example, no sections, or one section with zero equipment, deletes all IMaterial
            // components of the station through Constructor. Two empty sections do not trigger
            // this.
            if (sections.Count == 0 || (sections.Count == 1 && sections[0].Equipment.Count == 0))
            {
                Constructor.Delete(this.Station.Components.OfType<IMaterial>());
            }
        }

        /// <summary>
        /// There is no null check here. Both the devices and the parameter go straight to
        /// RemoveDevices.
        /// </summary>
        public IEnumerable<IMaterial> Remove(IEnumerable<IDevice> devices, object parameter)
        {
            return this.RemoveDevices(devices, parameter);
        }

        public void Move(IDevice device, IDevice sibling, MountingDirection direction)
        {
            if (device is null) throw new ArgumentNullException(nameof(device));
            if (sibling is null) throw new ArgumentNullException(nameof(sibling));
            // Undefined is rejected. The single device is then wrapped in an array, because
            // MoveDevices works on a set of devices.
            if (direction == MountingDirection.Undefined) throw new ArgumentException("Undefined mounting direction", nameof(direction));

            this.MoveDevices(new[] { device }, sibling, direction);
        }

        public IDevice AddDevice(IDevice device, IDevice sibling, MountingDirection direction, Atom.IAttributeBlock scenario)
        {
            if (device is null) throw new ArgumentNullException(nameof(device));
            if (sibling is null) throw new ArgumentNullException(nameof(sibling));
            if (scenario is null) throw new ArgumentNullException(nameof(scenario));

            // The inherited AddDevice takes the sibling first and the device second, the reverse
            // of this method's parameters. After insertion, the same device instance is linked to
            // the scenario and returned.
            this.AddDevice(sibling, device, direction);
            device.Link(scenario, true);
            return device;
        }

        /// <summary>
        /// The target is passed as the first argument to the same AddDevice overload. This method
        /// performs no null checks.
        /// </summary>
        public void InstallDevice(IDomainObject target, Atom.IDevice device, MountingDirection direction)
        {
            this.AddDevice(target, device, direction);
        }

        protected void DeleteDevices(IList<IDevice> devices)
        {
            // The materials returned by RemoveDevices are deleted from the Document.
            // RemoveUnusedDevices instead places removed materials in the station's Recycler.
            this.Document.Delete(this.RemoveDevices(devices));
        }

        /// <summary>
        /// For example, 2 old and 2 new devices give OK. Both 0 and 0, and 2 and 1, fail with
        /// NotSupportedException.
        /// </summary>
        protected virtual IResult CanReplaceWithinConstruction(IList<IDevice> devices, IList<IDevice> newDevices)
        {
            if (devices.Count > 0 && devices.Count == newDevices.Count)
                return Result.OK;

            return Result.Failure(new NotSupportedException("Only a n-to-n replacement is supported."));
        }

        protected virtual void UpdateLogicAspect()
        {
        }

        /// <summary>
        /// The loop stops at the first device with another product family. An empty list yields OK.
        /// The message argument is the station's first product family, unlike
        /// BelongsToProductFamily, which uses this constructor's family.
        /// </summary>
        protected IResult AllOfSameProductFamily(IList<IDevice> devices)
        {
            IResult result = Result.OK;
            foreach (var device in devices)
            {
                if (device.ProductFamily != this.ProductFamily)
                {
                    result = Result.Failure(new ToolException("DeviceAndStationHaveDifferentProductSystem", device, ToolResources.ValueStrings.GetString(this.Station.ProductFamilies().First())));
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// This is the single-device form, and its message names this constructor's own product
        /// family.
        /// </summary>
        protected IResult BelongsToProductFamily(IDevice device)
        {
            IResult result = Result.OK;
            if (device.ProductFamily != this.ProductFamily)
            {
                result = Result.Failure(new ToolException("DeviceAndStationHaveDifferentProductSystem", device, ToolResources.ValueStrings.GetString(this.ProductFamily)));
            }
            return result;
        }

        /// <summary>
        /// This hook runs after DeleteDevices and before the empty-station cleanup in Delete. It is
        /// empty by default.
        /// </summary>
        protected virtual void OnDeleted()
        {
        }

        private void PostBuild()
        {
            this.RemoveUnusedDevices();
            this.DeleteEmptyCommunicationNetworks();
        }

        private void RemoveUnusedDevices()
        {
            // The lazy sequence is materialized before any removal, so Construction is not
            // enumerated while devices are removed from it.
            var devices = this.UnusedDevices().ToList();
            if (devices.Count > 0)
            {
                var removed = this.RemoveDevices(devices);
                foreach (var material in removed)
                {
                    this.Station.Recycler.Add(material);
                }
            }
        }

        private void DeleteEmptyCommunicationNetworks()
        {
            // Only networks whose Nodes count is zero are deleted. Networks emptied by the earlier
            // device removal are included.
            this.Document.Delete(this.Station.CommunicationNetworks().Where(network => network.Nodes.Count == 0));
        }

        /// <summary>
        /// A device counts as unused when every instance of every feature is free. A device with no
        /// features or no instances also qualifies, because All on an empty sequence is true.
        /// </summary>
        private IEnumerable<IDevice> UnusedDevices()
        {
            foreach (var device in this.Construction.Devices())
            {
                if (device.Features.SelectMany(feature => feature.Instances).All(instance => instance.IsFree))
                {
                    yield return device;
                }
            }
        }

        /// <summary>
        /// The checks run in this order: construction, electrical network, communication network.
        /// The last two are passed as delegates to Result.And.
        /// </summary>
        private IResult CanDeleteDevices(IList<IDevice> devices)
        {
            return Result.And(
                Result.And(
                    this.CanRemoveFromConstruction(devices),
                    () => this.CanRemoveFromElectricalNetwork(devices)),
                () => this.CanRemoveFromCommunicationNetwork(devices));
        }

        /// <summary>
        /// The devices list must be non-empty, because First throws on an empty list. The first
        /// device whose Section differs from the first device's Section is reported in the failure.
        /// </summary>
        private IResult AllMemberOfEqualSection(IList<IDevice> devices)
        {
            IConstructionSection reference = devices.First().Section;
            IDevice device = devices.FirstOrDefault(d => !d.Section.Equals(reference));
            if (device != null)
            {
                return Result.Failure(new ToolException(Properties.Resources.NotPartOfTheCurrentStation, device, this.Station));
            }
            return Result.OK;
        }

        /// <summary>
        /// Devices are grouped by specification, and only specifications with a communication
        /// designer are checked. The loop stops at the first failing designer. If no designer is
        /// found, the result stays OK.
        /// </summary>
        private IResult CanRemoveFromCommunicationNetwork(IEnumerable<IDevice> devices)
        {
            IResult result = Result.OK;
            // Iterate specs
            foreach (var deviceGroup in GroupBySpecification(devices))
            {
                var specification = deviceGroup.Key;
                ICommunicationDesigner designer;
                if (StationConstructorProvider.TryGetCommunicationDesigner(this.Station, specification, out designer))
                {
                    result = designer.CanRemove(deviceGroup.Value);
                    if (!result.OK)
                    {
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Each group key is a pair whose two items together select the power-supply designer. The
        /// result of the last designer consulted is returned, or OK if none was found.
        /// </summary>
        private IResult CanRemoveFromElectricalNetwork(IEnumerable<IDevice> devices)
        {
            IResult result = Result.OK;
            // Iterate supplies
            IPowerSupplyDesigner designer;
            foreach (var deviceGroup in GroupBySupply(devices))
            {
                if (StationConstructorProvider.TryGetPowerSupplyDesigner(this.Station, deviceGroup.Key.Item1, deviceGroup.Key.Item2, out designer))
                {
                    result = designer.CanRemove(deviceGroup.Value);
                    if (!result.OK)
                    {
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// The nesting fixes the order of checks: same section, same product family for the new
        /// devices, the n-to-n count rule, power supply, then communication.
        /// </summary>
        private IResult CanReplaceDevices(IList<IDevice> devices, IList<IDevice> newDevices)
        {
            return Result.And(
                Result.And(
                    Result.And(Result.And(
                        this.AllMemberOfEqualSection(devices),
                        () => this.AllOfSameProductFamily(newDevices)),
                        () => this.CanReplaceWithinConstruction(devices, newDevices)),
                        () => this.CanReplacePowerSupplyAspect(devices, newDevices)),
                () => this.CanReplaceCommunicationAspect(devices, newDevices));
        }

        /// <summary>
        /// A specification is checked only when both the old and the new devices contain it and a
        /// designer exists for it. Specifications that appear only among the old devices are
        /// skipped.
        /// </summary>
        private IResult CanReplaceCommunicationAspect(IEnumerable<IDevice> devices, IEnumerable<IDevice> newDevices)
        {
            IResult result = Result.OK;

            var specification2Devices = GroupBySpecification(newDevices);

            // Iterate specs
            foreach (var kvp in GroupBySpecification(devices))
            {
                var specification = kvp.Key;
                if (StationConstructorProvider.TryGetCommunicationDesigner(this.Station, specification, out var designer) &&
                    specification2Devices.TryGetValue(kvp.Key, out var newDevs))
                {
                    result = designer.CanReplace(kvp.Value, newDevs);
                    if (!result.OK)
                    {
                        break;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// As with communication, a supply key counts only if it occurs in both groupings and has a
        /// designer. Old devices with no matching new supply pass without a check.
        /// </summary>
        private IResult CanReplacePowerSupplyAspect(IList<IDevice> devices, IList<IDevice> newDevices)
        {
            IResult result = Result.OK;

            var supply2Devices = GroupBySupply(newDevices);

            // Iterate supplies
            foreach (var kvp in GroupBySupply(devices))
            {
                if (StationConstructorProvider.TryGetPowerSupplyDesigner(this.Station, kvp.Key.Item1, kvp.Key.Item2, out var designer) &&
                    supply2Devices.TryGetValue(kvp.Key, out var newDevs))
                {
                    result = designer.CanReplace(kvp.Value, newDevs);
                    if (!result.OK)
                    {
                        break;
                    }
                }
            }
            return result;
        }
    }
}
