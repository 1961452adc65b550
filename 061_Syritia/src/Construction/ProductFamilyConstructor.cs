/*
 * Keeps a station's devices consistent across several aspects when devices are appended,
 * prepended, moved, replaced or removed: station components, construction sections, communication
 * networks, power supply and planning. Derived classes supply the construction-aspect insertion,
 * logic-aspect removal, target resolution and preceding-device rules through the abstract members.
 * This base class routes each device to the communication and power-supply designers that
 * StationConstructorProvider returns, keyed by network specification or by product family and
 * supply. Adding goes station components first, then construction, communication and power supply.
 * Removal detaches power supply and communication before dropping the construction-section entry,
 * and replacement pairs old and new devices by index.
 */
using Syritia.Atom;
using Syritia.Common;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.Planning;
using Syritia.Recommendation;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using ValueStrings = ToolResources.ValueStrings;

namespace Syritia.Construction
{
    /// <summary>
    /// Represents the abstract base class for ProductFamilyConstruction implementations.
    /// </summary>
    public abstract class ProductFamilyConstructor
    {
        /// <summary>
        /// Attempts to determine a valid preceding device for a given device and target device.
        /// </summary>
        /// <param name="section">The construction section containing the devices.</param>
        /// <param name="device">The device for which to determine the preceding device.</param>
        /// <param name="precedingDevice">The preceding device if determined.</param>
        /// <param name="validPrecedingDevice">The valid preceding device.</param>
        /// <returns>An IResult indicating success or failure.</returns>
        protected abstract IResult TryDetermineValidPrecedingDevice(IConstructionSection section, IDevice device,
            IDevice precedingDevice, out IDevice validPrecedingDevice);

        /// <summary>
        /// Adds a device to the construction aspect of the object.
        /// </summary>
        /// <param name="target">The target object to add the device to.</param>
        /// <param name="device">The device to add.</param>
        /// <param name="direction">The direction in which too add.</param>
        protected abstract void AddToConstructionAspect(IDomainObject target, IDevice device, MountingDirection direction);

        /// <summary>
        /// Removes a list of devices from the logic aspect of the object.
        /// </summary>
        protected abstract void RemoveFromLogicAspect(IList<IDevice> devices);

        /// <summary>
        /// Resolves the communication target for a given domain object.
        /// </summary>
        /// <returns>The resolved communication target.</returns>
        protected abstract IDevice ResolveCommunicationTarget(IDomainObject target, MountingDirection direction);

        /// <summary>
        /// Resolves the power supply target for a given domain object.
        /// </summary>
        /// <returns>The resolved power supply target.</returns>
        protected abstract IDevice ResolvePowerSupplyTarget(IDomainObject target, MountingDirection direction);

        /// <summary>
        /// Leaves every get-only property at its default null, because none of them can be assigned
        /// after construction.
        /// </summary>
        protected ProductFamilyConstructor() { }

        /// <summary>
        /// Constructor
        /// </summary>
        protected ProductFamilyConstructor(
            string productFamily,
            IConstructor constructor,
            IStationConstructorProvider stationConstructorProvider,
            IStationPlannerProvider stationPlannerProvider,
            IProductRecommendation productRecommendation,
            INotificationHandler notificationHandler,
            IEquipmentArea station)
        {
            ProductFamily = productFamily;
            Constructor = constructor;
            StationConstructorProvider = stationConstructorProvider;
            StationPlannerProvider = stationPlannerProvider;
            ProductRecommendation = productRecommendation;
            NotificationHandler = notificationHandler;
            Station = station;
            // Document is read from the station once, here, while Plant and Network are computed
            // again on every access.
            Document = station.Document();
        }

        /// <summary>
        /// Gets the name of the product family served by this instance.
        /// </summary>
        public string ProductFamily { get; }

        /// <summary>
        /// Gets the object store document in which the station resides.
        /// </summary>
        protected IObjectStoreDocument Document { get; }

        /// <summary>
        /// Gets The constructor to perform actions on the current station.
        /// </summary>
        protected IConstructor Constructor { get; }

        /// <summary>
        /// Source of the per-station communication and power-supply designers; every add, remove
        /// and replace path skips an aspect for which it returns no designer.
        /// </summary>
        protected IStationConstructorProvider StationConstructorProvider { get; }

        /// <summary>
        /// Supplies the station planner that is told about each deleted device during removal.
        /// </summary>
        protected IStationPlannerProvider StationPlannerProvider { get; }

        /// <summary>
        /// Read only when a planning replacement fails, to name the missing signal type in the
        /// error.
        /// </summary>
        protected IProductRecommendation ProductRecommendation { get; }

        /// <summary>
        /// Gets the notification handler for posting installation notes.
        /// </summary>
        protected INotificationHandler NotificationHandler { get; }

        /// <summary>
        /// Gets the plant.
        /// </summary>
        protected IEquipmentArea Plant => Document.Plant();

        /// <summary>
        /// Gets the station.
        /// </summary>
        public IEquipmentArea Station { get; }

        /// <summary>
        /// Gets the network.
        /// </summary>
        protected NetworkSpecification Network => Station.Network();

        /// <summary>
        /// Appends <see cref="count"/> instances of the <see cref="template"/> to <see cref="target"/>.
        /// </summary>
        /// <param name="count">The number devices to insert.</param>
        protected IList<IDevice> AppendDevices(IDevice target, IDevice template, Int32 count)
        {
            // Collects the new devices in creation order; with a count of zero or less, both loops
            // are skipped and the list is empty.
            List<IDevice> devices = new List<IDevice>();

            if (DomainTypes.IsMaterial(template.Parent)) // Is Module (VS).
            {
                // A module cannot be copied alone, so each iteration copies the whole product and
                // then finds the new module by the template's path inside the product.
                var product = ((IMaterial)template).Product();
                var modulePath = product.RelativePath(template);

                for (int i = 0; i < count; i++)
                {
                    var newProduct = CreateExemplar(product);
                    var device = (IDevice)Document.SelectObject(newProduct, modulePath)!;

                    // Each device is mounted after the previous new one: count 3 on target T gives
                    // T, d1, d2, d3.
                    AddDevice(target, device, MountingDirection.After);
                    devices.Add(device);

                    // Chaining the target keeps the new devices contiguous and in creation order
                    // instead of each being inserted directly after the original target.
                    target = device;
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    // Without a material parent, the template itself is copied as a standalone
                    // exemplar.
                    var device = CreateExemplar(template);

                    AddDevice(target, device, MountingDirection.After);
                    devices.Add(device);

                    target = device;
                }
            }

            // Every returned device has already been placed in the station components and in the
            // construction, communication and power-supply aspects by AddDevice.
            return devices;
        }

        /// <summary>
        /// Prepends <see cref="count"/> instances of the <see cref="template"/> to <see cref="target"/>.
        /// </summary>
        protected IList<IDevice> PrependDevices(IDevice target, IDevice template, Int32 count)
        {
            List<IDevice> devices = new List<IDevice>();

            if (DomainTypes.IsMaterial(template.Parent)) // Is Module (VS).
            {
                var product = ((IMaterial)template).Product();
                var modulePath = product.RelativePath(template);

                for (int i = 0; i < count; i++)
                {
                    var newProduct = CreateExemplar(product);
                    // Same module lookup as in AppendDevices, but each copy is mounted before the
                    // previously created device.
                    var device = (IDevice)Document.SelectObject(newProduct, modulePath)!;

                    AddDevice(target, device, MountingDirection.Before);
                    devices.Add(device);

                    // Because each new device becomes the next target and is mounted Before it,
                    // count 3 on T gives d3, d2, d1, T, while the returned list stays d1, d2, d3.
                    target = device;
                }
            }
            else
            {
                for (int i = 0; i < count; i++)
                {
                    var device = CreateExemplar(template);

                    AddDevice(target, device, MountingDirection.Before);
                    devices.Add(device);

                    target = device;
                }
            }

            return devices;
        }

        /// <summary>
        /// Removes the specified <see cref="devices"/> and logically related devices from the station.
        /// </summary>
        protected IEnumerable<IMaterial> RemoveDevices(IEnumerable<IDevice> devices, object parameter)
        {
            // The enumerable is grouped right away, so a null argument is rejected before any
            // aspect changes.
            if (devices == null)
                throw new ArgumentNullException(nameof(devices));

            List<IDevice> sortedDevices = new List<IDevice>();
            // Devices are grouped by their own section, and each group is ordered against that
            // section's Devices list, so the list overload receives them section by section.
            foreach (var deviceGroup in devices.GroupBy(device => device.Section))
            {
                sortedDevices.AddRange(deviceGroup.OrderByDescendingIndex(deviceGroup.Key.Devices));
            }

            // Detaches the devices from every aspect and takes their products out of the station
            // components.
            var deletedMaterials = RemoveDevices(sortedDevices);

            // The hook runs after the aspects are updated and before the empty-station check
            // below.
            OnRemoved(parameter);

            var sections = Station.Construction().Sections.ToList();
            // When no section remains, or only one remains and it holds no equipment, every
            // material left in the station components is deleted through the constructor.
            if (sections.Count == 0 ||
                (sections.Count == 1 && sections[0].Equipment.Count == 0))
            {
                Constructor.Delete(Station.Components.OfType<IMaterial>());
            }

            // These materials are the distinct products removed from the station components by the
            // list overload.
            return deletedMaterials;
        }

        /// <summary>
        /// Hook for derived classes, called once per RemoveDevices call that takes a parameter; the
        /// default does nothing.
        /// </summary>
        protected virtual void OnRemoved(object parameter) { }

        /// <summary>
        /// Adds a device.
        /// </summary>
        protected void AddDevice(IDomainObject target, IDevice device, MountingDirection direction)
        {
            // The device's product joins the station components first, and then construction,
            // communication and power supply are wired in that fixed order against the same target
            // and direction.
            AddToStation(device.ToEnumerable());

            AddToConstructionAspect(target, device, direction);
            AddToCommunicationAspect(target, device, direction);
            AddToPowerSupplyAspect(target, device, direction);
        }

        /// <summary>
        /// Moves a list of devices before or after a sibling.
        /// </summary>
        /// <exception cref="InvalidOperationException"></exception>
        protected void MoveDevices(IList<IDevice> devices, IDevice sibling, MountingDirection direction)
        {
            // The section is taken from the sibling, so every device being moved must already
            // belong to that same section.
            var section = sibling.Section;

            // Moving a device relative to itself, or across sections, is rejected with an
            // InvalidOperationException before anything changes.
            if (devices.Contains(sibling) ||
                sibling.Section != section ||
                devices.Any(d => d.Section != section))
            {
                throw new InvalidOperationException("Can not move.");
            }

            // Detaching runs in the reverse of the add order: power supply, communication, then
            // construction.
            RemoveFromPowerSupplyAspect(devices);
            RemoveFromCommunicationAspect(devices);
            RemoveFromConstructionAspect(devices);

            // Re-insertion chains from the sibling, so moving [a, b] After s gives s, a, b; the
            // devices stay in the station components throughout.
            var target = sibling;

            foreach (var newDevice in devices)
            {
                AddToConstructionAspect(target, newDevice, direction);
                AddToCommunicationAspect(target, newDevice, direction);
                AddToPowerSupplyAspect(target, newDevice, direction);

                target = newDevice;
            }
        }

        /// <summary>
        /// Replaces each device in <paramref name="oldDevices"/> with the device of the same index in <paramref name="newDevices"/>.
        /// </summary>
        protected void ReplaceDevices(
            IList<IDevice> oldDevices,
            IList<IDevice> newDevices)
        {
            // The new devices' products are added to the station components before any aspect
            // refers to them.
            AddToStation(newDevices);

            // Power supply and communication are replaced while the old devices are still in their
            // section, because both steps read the old devices' section or preceding device.
            ReplacePowerSupplyAspect(oldDevices, newDevices);
            ReplaceCommunicationAspect(oldDevices, newDevices);

            // Planning runs before the construction swap and throws when the two lists differ in
            // length; by then power supply and communication have already been changed.
            ReplacePlanningAspect(oldDevices, newDevices);
            ReplaceWithinConstructionAspect(oldDevices, newDevices);
            // The old devices are deleted from the document only after every aspect has been
            // switched to the new ones.
            Document.Delete(oldDevices);
        }

        /// <summary>
        /// Deletes a section.
        /// Removes equipment aswell as company specific artifacts (IEs, ICs etc..).
        /// </summary>
        protected void DeleteConstructionSection(IConstructionSection constructionSection)
        {
            if (constructionSection == null)
                throw new ArgumentNullException(nameof(constructionSection));

            // A section of another product family is refused with an InvalidOperationException.
            if (constructionSection.ProductFamily != ProductFamily)
                throw new InvalidOperationException("Unexpected IO system.");

            var sectionEquipment = constructionSection.Equipment.ToList();

            // Equipment is walked from last to first, and each one's devices are detached from
            // power supply, communication and construction.
            for (int i = sectionEquipment.Count - 1; i >= 0; i--)
            {
                var devices = sectionEquipment[i].Devices().ToList();

                RemoveFromPowerSupplyAspect(devices);
                RemoveFromCommunicationAspect(devices);
                RemoveFromConstructionAspect(devices);
            }

            // Root materials are deleted only after every device has been detached from its
            // aspects.
            DeleteSectionEquipment(sectionEquipment);

            Document.Delete(constructionSection);
        }

        /// <summary>
        /// Removes and deletes logically related <see cref="IDevice"/> instances (EX.: Power supply)
        /// from a group of <see cref="IDevice"/> instances.
        /// </summary>
        [SuppressMessage("Usage", "IDE0031: Vorzugsweise null-bedingte Ausdrücke verwenden", Justification = "<Ausstehend>")]
        protected IEnumerable<IMaterial> RemoveDevices(IList<IDevice> devices)
        {
            // Derived classes clear the logic aspect first, while the devices are still attached
            // to all other aspects.
            RemoveFromLogicAspect(devices);

            RemoveFromPowerSupplyAspect(devices);
            RemoveFromCommunicationAspect(devices);

            // The planner is told about each device before the devices leave their sections.
            RemoveFromPlanningAspect(devices);

            RemoveFromConstructionAspect(devices);

            var materials = new List<IMaterial>(devices.Count);
            // The set ensures that a product shared by several devices, such as several modules of
            // one material, is removed and reported once.
            var added = new HashSet<IMaterial>(devices.Count);
            var components = Station.Components;

            // Iterates over a copy of the list, so the loop is not affected if the list changes
            // during the removals.
            foreach (var device in devices.ToList())
            {
                var material = device.Product();

                if (added.Add(material))
                {
                    // The product is only removed from the station components; it is not deleted
                    // from the document here.
                    components.Remove(material);
                    materials.Add(material);
                }
            }

            // Distinct products in the order their first device appeared.
            return materials;
        }

        /// <summary>
        /// An iterator: nothing is created until the result is enumerated, and each new enumeration
        /// creates a fresh set of exemplars.
        /// </summary>
        protected IEnumerable<IDevice> AddToStation(IMaterial template, Int32 quantity)
        {
            for (int i = 0; i < quantity; i++)
            {
                var product = template.Product();
                var modulePath = product.RelativePath(template);

                var newProduct = CreateExemplar(product);

                AddToStation(newProduct);

                // Yields the module inside the new product that matches the template's position,
                // not the product itself.
                yield return (IDevice)Document.SelectObject(newProduct, modulePath)!;
            }
        }

        protected void AddToStation(IMaterial device)
        {
            // Adds the device's product to the station components only when it is not already
            // listed, so repeated calls for the same product add it once.
            var material = device.Product();
            var components = Station.Components;

            if (!components.Contains(material))
                components.Add(material);
        }

        /// <summary>
        /// Groups the devices by power supply.
        /// </summary>
        protected static IDictionary<(String ProductFamily, String Supply), IList<IDevice>> GroupBySupply(IEnumerable<IDevice> devices)
        {
            // A device is filed under one key per electrical unit, so a device fed by two supplies
            // appears in two groups, and a device without units appears in none.
            var supplies = new Dictionary<(String ProductFamily, String Supply), IList<IDevice>>();

            foreach (var device in devices)
            {
                foreach (var electricalUnit in device.Resources.OfType<IElectricalUnit>())
                {
                    // The key pairs the device's product family with the unit's supply, which
                    // matches the lookup key of the power-supply designers.
                    var key = (device.ProductFamily, electricalUnit.Supply);

                    if (!supplies.TryGetValue(key, out var collection))
                    {
                        collection = new DeviceCollection();

                        supplies.Add(key, collection);
                    }

                    collection.Add(device);
                }
            }

            return supplies;
        }

        protected static IDictionary<NetworkSpecification, IList<IDevice>> GroupBySpecification(IEnumerable<IDevice> devices)
        {
            // Groups by each communication node's own specification; a device with nodes on two
            // specifications appears in both groups.
            var networks = new Dictionary<NetworkSpecification, IList<IDevice>>();

            foreach (var device in devices)
            {
                foreach (var node in device.Resources.OfType<ICommunicationNode>())
                {
                    var network = node.Specification;

                    if (!networks.TryGetValue(network, out var collection))
                    {
                        collection = new DeviceCollection();

                        networks.Add(network, collection);
                    }

                    collection.Add(device);
                }
            }

            return networks;
        }

        /// <summary>
        /// Gives derived classes the construction step alone, without the station-components step
        /// that AddDevice performs.
        /// </summary>
        protected void AddToConstruction(IDomainObject target, IDevice device, MountingDirection direction)
        {
            AddToConstructionAspect(target, device, direction);
        }

        /// <summary>
        /// Gives derived classes the communication step alone, with the target resolved by
        /// ResolveCommunicationTarget.
        /// </summary>
        protected void AddToCommunication(IDevice target, IDevice device, MountingDirection direction)
        {
            AddToCommunicationAspect(target, device, direction);
        }

        /// <summary>
        /// Gives derived classes the power-supply step alone, with the target resolved by
        /// ResolvePowerSupplyTarget.
        /// </summary>
        protected void AddToPowerSupply(IDevice target, IDevice device, MountingDirection direction)
        {
            AddToPowerSupplyAspect(target, device, direction);
        }

        /// <summary>
        /// Hook called only for newly created exemplars, never for ones taken from the recycler;
        /// the default does nothing.
        /// </summary>
        protected virtual void ShowInstallationNote(IMaterial material) { }

        private T CreateExemplar<T>(T template)
            where T : class, IMaterial
        {
            // A recycled material is reused when the station's recycler has one for the template;
            // otherwise a new exemplar is created.
            if (!Station.Recycler.TryGet(template, out IMaterial? material))
            {
                material = (IMaterial)Constructor.CreateExemplar(template);

                ShowInstallationNote(material);
            }

            // Recycled and new materials are both renamed as material number, dash, id: material
            // number M1 with id 42 gives "M1-42".
            material.Name = template.MaterialNumber + "-" + material.Id;

            return (T)material;
        }

        private void AddToStation(IEnumerable<IDevice> devices)
        {
            var components = Station.Components;

            foreach (var device in devices)
            {
                // A device can be a module inside a product, so the product is what gets listed in
                // the station components.
                var material = device.Product();

                if (!components.Contains(material))
                    components.Add(material);
            }
        }

        private void AddToCommunicationAspect(
            IDomainObject target,
            IDevice device,
            MountingDirection direction)
        {
            // The target is resolved once by the derived class and shared by every network
            // specification the device takes part in.
            var designTarget = ResolveCommunicationTarget(target, direction);

            // One Add call per distinct specification among the device's communication nodes; a
            // specification without a designer is skipped.
            foreach (var graph in device.GetCommunicationNodes().GroupBy(node => node.Specification))
            {
                if (StationConstructorProvider.TryGetCommunicationDesigner(Station,
                    graph.Key,
                    out ICommunicationDesigner? networkEditor))
                {
                    networkEditor.Add(device, designTarget);
                }
            }

            var interfaces = Station.NetworkInterfaces;

            // Every network interface of the device is appended to the station's list, whether or
            // not a designer was found.
            foreach (var i in device.Resources.OfInterfaceType<INetworkInterface>())
            {
                interfaces.Add(i);
            }
        }

        private void AddToPowerSupplyAspect(
            IDomainObject target,
            IDevice device,
            MountingDirection direction)
        {
            // The power-supply target is resolved once and reused for each supply group.
            var powerSupplyTarget = ResolvePowerSupplyTarget(target, direction);

            foreach (var graph in device.GetElectricalUnits().GroupBy(unit => unit.Supply))
            {
                // The designer is looked up by the device's product family and the unit's supply,
                // matching the keys built by GroupBySupply.
                if (StationConstructorProvider.TryGetPowerSupplyDesigner(Station,
                    device.ProductFamily,
                    graph.Key,
                    out IPowerSupplyDesigner? powerSupplyDesigner))
                {
                    powerSupplyDesigner.Add(device, powerSupplyTarget);
                }
            }
        }

        private static void RemoveFromConstructionAspect(IEnumerable<IDevice> devices)
        {
            foreach (var device in devices)
            {
                // Each device is removed from the equipment of its own section, so devices from
                // different sections can be passed together.
                device.Section.Equipment.Remove(device);
            }
        }

        private void RemoveFromPowerSupplyAspect(IEnumerable<IDevice> devices)
        {
            // Grouping by supply means each designer gets one Remove call with all of its devices.
            foreach (var supply in GroupBySupply(devices))
            {
                if (StationConstructorProvider.TryGetPowerSupplyDesigner(Station,
                    supply.Key.ProductFamily,
                    supply.Key.Supply,
                    out IPowerSupplyDesigner? designer))
                {
                    designer.Remove(supply.Value);
                }
            }
        }

        private void RemoveFromCommunicationAspect(IEnumerable<IDevice> devices)
        {
            // Grouping by specification gives one Remove call per communication designer.
            foreach (var network in GroupBySpecification(devices))
            {
                if (StationConstructorProvider.TryGetCommunicationDesigner(Station,
                    network.Key,
                    out ICommunicationDesigner? designer))
                {
                    designer.Remove(network.Value);
                }
            }
        }

        private void RemoveFromPlanningAspect(IEnumerable<IDevice> devices)
        {
            // The planner is fetched once and notified per device.
            var stationPlanner = StationPlannerProvider.GetStationPlanner(Station);

            devices.ForEach(device => stationPlanner.UpdateOnDeviceDeleted(device));
        }

        private void ReplaceWithinConstructionAspect(IList<IDevice> devices, IList<IDevice> newDevices)
        {
            var index = 0;

            foreach (var device in devices)
            {
                var devicesInSection = device.Section.Equipment;
                // Old and new devices are paired by position, so newDevices must have at least as
                // many entries as devices.
                var newDevice = newDevices[index++];

                // If the old device carries a network interface, every station connection is cut
                // before the swap and reattached afterwards to the new device's free ports.
                if (device.Resources.Any(r => r.InterfaceType == DomainTypes.NetworkInterface))
                {
                    var networkConnections = Disconnect();

                    // The station interfaces are exchanged only after the swap, so
                    // RestoreConnections looks for free ports on the new device's interfaces.
                    devicesInSection.Replace(device, newDevice);
                    ReplaceStationNetworkInterfaces(device, newDevice);

                    RestoreConnections(networkConnections);
                    // Connections that found no matching free port still have an open end and are
                    // deleted, with a notification for each.
                    DeleteConnections(networkConnections);
                }
                else if (newDevice.Resources.Any(r => r.InterfaceType == DomainTypes.NetworkInterface))
                {
                    // When only the new device has an interface, the device owning the first
                    // station interface gives its interfaces up to the new device; First throws if
                    // the station has no network interface.
                    var deviceInStation = Station.NetworkInterfaces.First().ParentDevice;
                    var networkConnections = Disconnect();

                    devicesInSection.Replace(device, newDevice);
                    ReplaceStationNetworkInterfaces(deviceInStation, newDevice);

                    RestoreConnections(networkConnections);
                    DeleteConnections(networkConnections);
                }
                else
                {
                    // Neither device has a network interface, so only the section entry is swapped
                    // and the connections are left alone.
                    devicesInSection.Replace(device, newDevice);
                }
            }
        }

        private void RestoreConnections(IList<INetworkConnection> networkConnections)
        {
            foreach (var networkConnection in networkConnections)
            {
                // Each connection gets the first free port of its own interface type; a connection
                // with no such port keeps its open end.
                if (TryGetFreePort(networkConnection.NetworkInterfaceType!, out var port))
                {
                    networkConnection.Connect(port);
                }
            }
        }

        private IList<INetworkConnection> Disconnect()
        {
            // The list is copied up front, and the same instances are returned so that the later
            // steps can reconnect or delete them.
            var networkConnections = Station.NetworkConnections().ToList();

            foreach (var networkConnection in networkConnections)
            {
                // The end on this station is cleared; when Port1 is on another station, Port2 is
                // taken to be this station's end.
                if (networkConnection.Port1.Station() == Station)
                {
                    networkConnection.Port1 = null;
                }
                else
                {
                    networkConnection.Port2 = null;
                }
            }

            return networkConnections;
        }

        private Boolean TryGetFreePort(NetworkInterfaceType networkInterfaceType, out INetworkPort? port)
        {
            port = null;

            foreach (var networkInterface in Station.NetworkInterfaces)
            {
                // Only the first interface of the matching type that has a free port is used,
                // because port stays null and later interfaces are tried when an interface has
                // none.
                if (port == null && networkInterfaceType == networkInterface.NetworkInterfaceType)
                {
                    port = networkInterface.Ports.FirstOrDefault(p => !p.IsConnected);
                };
            }

            return port != null;
        }

        private void DeleteConnections(IList<INetworkConnection> networkConnections)
        {
            foreach (var networkConnection in networkConnections)
            {
                if (networkConnection.Port1 == null || networkConnection.Port2 == null)
                {
                    // The remaining end's station is read before Delete, so the notification can
                    // name the station on the other side.
                    var oldStation = networkConnection.Port1?.Station() ?? networkConnection.Port2?.Station();

                    networkConnection.Delete();

                    if (oldStation != null)
                    {
                        // A notification is posted only when an end still exists; it carries the
                        // interface type and the names of both stations.
                        NotificationHandler.Post("NetworkConnectionDeleted",
                            ValueStrings.GetString(networkConnection.NetworkInterfaceType),
                            Station.StationName(), oldStation.StationName());
                    }
                }
            }
        }

        private void ReplaceStationNetworkInterfaces(IDevice oldDevice, IDevice newDevice)
        {
            var networkInterfaces = Station.NetworkInterfaces;

            // The old device's interfaces leave the station list and the new device's interfaces
            // join it, so the station's interfaces always follow the device that is in place.
            foreach (var networkInterface in oldDevice.Resources.OfType<INetworkInterface>())
            {
                networkInterfaces.Remove(networkInterface);
            }

            foreach (var networkInterface in newDevice.Resources.OfType<INetworkInterface>())
            {
                networkInterfaces.Add(networkInterface);
            }
        }

        private void ReplaceCommunicationAspect(
            IList<IDevice> oldDevices,
            IList<IDevice> newDevices)
        {
            // The new devices are grouped with the station's network preferred whenever a node
            // supports it, and the old devices by their nodes' own specification.
            var newSpecifications = GroupBySpecification(newDevices, Network);

            // The section is taken from the first old device, so an empty oldDevices list throws
            // here.
            var constructionSection = oldDevices.First().Section;

            foreach (var pair in GroupBySpecification(oldDevices))
            {
                if (StationConstructorProvider.TryGetCommunicationDesigner(Station,
                    pair.Key,
                    out ICommunicationDesigner? networkEditor))
                {
                    // A specification used by both sides is replaced in one call and dropped from
                    // the pending set; one used only by the old devices is removed.
                    if (newSpecifications.TryGetValue(pair.Key, out var newNetworkNodes))
                    {
                        networkEditor.Replace(pair.Value, newNetworkNodes);

                        newSpecifications.Remove(pair.Key);
                    }
                    else
                    {
                        networkEditor.Remove(pair.Value);
                    }
                }
            }

            // Specifications that only the new devices use remain, and their devices are added
            // after a preceding device chosen by the derived class.
            if (newSpecifications.Count > 0)
            {
                foreach (var pair in newSpecifications)
                {
                    if (StationConstructorProvider.TryGetCommunicationDesigner(Station,
                        pair.Key,
                        out ICommunicationDesigner? networkEditor))
                    {
                        foreach (var newDevice in pair.Value)
                        {
                            // The search starts with no preceding device, and a failed result
                            // throws, so the network is never left with a device that has no valid
                            // position.
                            _ = TryDetermineValidPrecedingDevice(constructionSection, newDevice, null,
                                out IDevice? precedingDevice).ThrowExceptionOnFailure();
                            networkEditor.Add(newDevice, precedingDevice);
                        }
                    }
                }
            }
        }

        private void ReplacePowerSupplyAspect(IList<IDevice> oldDevices,
            IList<IDevice> newDevices)
        {
            var newSupplies = GroupBySupply(newDevices);
            // The list is copied, so the indexed lookups below read a snapshot that later changes
            // to the caller's list cannot affect.
            oldDevices = oldDevices.ToList();

            var constructionSection = oldDevices.First().Section;

            foreach (var pair in GroupBySupply(oldDevices))
            {
                if (StationConstructorProvider.TryGetPowerSupplyDesigner(Station,
                    pair.Key.ProductFamily,
                    pair.Key.Supply,
                    out IPowerSupplyDesigner? powerSupplyDesigner))
                {
                    // Supplies shared by old and new devices are replaced in one call; supplies
                    // used only by the old devices are removed.
                    if (newSupplies.TryGetValue(pair.Key, out var newPowerSupplyNodes))
                    {
                        powerSupplyDesigner.Replace(pair.Value, newPowerSupplyNodes);

                        newSupplies.Remove(pair.Key);
                    }
                    else
                    {
                        powerSupplyDesigner.Remove(pair.Value);
                    }
                }
            }

            if (newSupplies.Count > 0)
            {
                foreach (var pair in newSupplies)
                {
                    if (StationConstructorProvider.TryGetPowerSupplyDesigner(Station, pair.Key.ProductFamily, pair.Key.Supply, out IPowerSupplyDesigner? powerSupplyDesigner))
                    {
                        foreach (var device in pair.Value)
                        {
                            // A new device takes the preceding device of the old device at its
                            // index: the new device at index 2 follows whatever preceded old
                            // device 2.
                            var precedingDevice = oldDevices[newDevices.IndexOf(device)].PrecedingDevice();
                            powerSupplyDesigner.Add(device, precedingDevice);
                        }
                    }
                }
            }
        }

        private void ReplacePlanningAspect(
            IList<IDevice> oldDevices,
            IList<IDevice> newDevices)
        {
            // Bindings are moved pairwise by index, which needs equal counts; any mismatch throws
            // NotSupportedException.
            if (oldDevices.Count == newDevices.Count)
            {
                for (int i = 0; i < oldDevices.Count; i++)
                {
                    var oldDevice = oldDevices[i];
                    var newDevice = newDevices[i];

                    ReplaceBinding(newDevice, oldDevice);
                }

                return;
            }

            throw new NotSupportedException();
        }

        private void ReplaceBinding(IDevice newDevice, IDevice oldDevice)
        {
            foreach (var instance in oldDevice.GetLinkedScenarioInstances())
            {
                // The instance is unlinked before a new feature is chosen, so it stays unlinked
                // when no feature is found or an exception is thrown.
                instance.Unlink();

                var attributeBlock = instance.AttributeBlock;
                var features = newDevice.GetRealizingFeatures(attributeBlock).ToList();

                // Exactly one realizing feature is relinked through a free instance of it, and
                // several features throw NotImplementedException.
                if (features.Count == 1)
                {
                    instance.Link(features[0].Feature.SelectFreeInstance());
                }
                else if (features.Count == 0)
                {
                    // With no feature, the instance silently stays unlinked, except for an
                    // IO-planning block on an IO-planning device, which throws a ToolException
                    // naming the signal type and the block.
                    if (attributeBlock.PlanningType == PlanningType.IOPlanning && newDevice.IsIOPlanningDevice())
                    {
                        throw new ToolException(
                            "{0} can not be replaced by {1}. The device doesn't provide a corresponding feature for '{2}, {3}'.",
                            oldDevice, newDevice,
                            ProductRecommendation.GetSignalType(attributeBlock.Station().IOSystem(), attributeBlock.Category)!.LongName(),
                            instance.AttributeBlock.DisplayName(null));
                    }
                }
                else
                {
                    throw new NotImplementedException();
                }
            }
        }

        private void DeleteSectionEquipment(IEnumerable<IEquipment> sectionEquipment)
        {
            // The set makes a root material shared by several equipment entries be deleted once.
            var toDelete = new HashSet<IMaterial>();

            foreach (var equipment in sectionEquipment)
            {
                toDelete.Add(equipment.RootMaterial());
            }

            Document.Delete(toDelete);
        }

        private static IDictionary<NetworkSpecification, IList<IDevice>> GroupBySpecification(
            IEnumerable<IDevice> devices,
            NetworkSpecification network)
        {
            var specifications = new Dictionary<NetworkSpecification, IList<IDevice>>();

            foreach (var device in devices)
            {
                foreach (var node in device.Resources.OfType<ICommunicationNode>())
                {
                    // A node that supports the station's network is grouped under that network,
                    // not under its own specification: a node on A that supports station network N
                    // is filed under N.
                    var specification = node.SupportsSpecification(network) ? network : node.Specification;

                    if (!specifications.TryGetValue(specification, out var collection))
                    {
                        collection = new DeviceCollection();

                        specifications.Add(specification, collection);

                    }

                    collection.Add(device);
                }
            }

            return specifications;
        }

        protected static Dictionary<String, Queue<IDevice>> GroupByMaterialNumber(IEnumerable<IDevice> devices)
        {
            // One queue per material number, keeping the input order, so matching devices can be
            // taken one at a time in that order.
            return devices
                .GroupBy(d => d.MaterialNumber)
                .ToDictionary(
                    g => g.Key,
                    g => new Queue<IDevice>(g));
        }
    }
}
