/*
 * Builds the list of details shown for a selected material in a construction document, together
 * with the values those details display. The constructor captures the services, the active
 * document and the material's product. The public properties compute their values from the
 * product, the price and release lists, and the communication nodes and features of the material.
 * CreateDetails then assembles Detail entries that point at those properties, adding device,
 * SafetyBridge, power-in, electrical and communication entries according to what the material is.
 * Setters run their changes as object store commands in the active document's command context, and
 * subclasses supply the fixed-material handling, the alternative devices and the electrical
 * details.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.Components;
using Syritia.Sales;
using Syritia.Atom;
using System.Runtime.CompilerServices;
using Syritia.Recommendation;

namespace Syritia.Construction
{
    public abstract class ProductDetails : DetailsObject
    {
        protected IObjectStoreDocument Document { get; }
        protected IConstructor Constructor { get; }
        protected IStationConstructorProvider StationConstructorProvider { get; }
        protected IMaterial Material { get; }
        protected IProductRecommendation ProductRecommendation { get; }
        /// <summary>
        /// Document is read from objectStore.ActiveDocument once, here, so every command this
        /// object runs later targets the document that was active when it was built. The product
        /// field comes from material.Product() and is what most display properties and the first
        /// detail entries read from.
        /// </summary>
        protected ProductDetails(IMaterial material, IPropertyProvider propertyProvider, ICommonResourceService resourceService, IObjectStoreService objectStore, IReleaseList releaseList, IPriceList priceList, IProductRecommendation productRecommendation, IConstructor constructor, IStationConstructorProvider stationConstructorProvider)
        {
            this.propertyProvider = propertyProvider;
            this.resourceService = resourceService;
            this.releaseList = releaseList;
            this.priceList = priceList;
            Constructor = constructor;
            StationConstructorProvider = stationConstructorProvider;
            Material = material;
            ProductRecommendation = productRecommendation;
            Document = objectStore.ActiveDocument;
            product = material.Product();
        }

        [DisplayName("ProductFeatures@Property"), Obfuscation(Exclude = true)]
        public IReadOnlyList<LocalizableString> ProductFeatures => LocalizableString.Split(product.ProductFeatures, '\t').ToArray();

        [DisplayName("Approvals@Property"), Obfuscation(Exclude = true)]
        public string Approvals => string.Join(", ", product.Approvals.Items);

        [DisplayName("Price@Property"), DisplayOption(Format = "C"), Obfuscation(Exclude = true)]
        public double Price => priceList.HasPrice(product.MaterialNumber) ? priceList.GetPrice(product.MaterialNumber) : double.NaN;

        [DisplayName("Released@Property"), Obfuscation(Exclude = true)]
        public bool Released
        {
            get
            {
                // Release state is kept in the release list and keyed by material number, not
                // stored on the product.
                return releaseList.IsReleased(product.MaterialNumber);
            }

            set
            {
                // The change is made by executing a command in the document's command context
                // rather than by writing to the release list directly.
                SetIsReleasedObjectStoreCommand command = new SetIsReleasedObjectStoreCommand(releaseList, product, value);
                command.Execute(Document.ActiveCommandContext);
            }
        }

        [DisplayName("IslandNumber@Parameter"), Obfuscation(Exclude = true)]
        public int IslandNumber
        {
            get
            {
                return Material.SafetyBridgeIslandNumber();
            }

            set
            {
                // Compares against the current getter value so that assigning the same number
                // creates and executes no command.
                if (IslandNumber != value)
                {
                    DelegateObjectStoreCommand command = new DelegateObjectStoreCommand("Edit.SafetyBridgeIslandNumber", () =>
                    {
                        // After the number is written, the station that contains the material is
                        // updated through the Constructor inside the same command.
                        SafetyBridgeConstructor.SafetyBridgeIslandNumber(Material, value);
                        Constructor.Update(Material.Station());
                    }, false, false);
                    command.Execute(Document.ActiveCommandContext);
                }
            }
        }

        [DisplayName("SatelliteNumber@Parameter"), Obfuscation(Exclude = true)]
        public int SatelliteNumber
        {
            get
            {
                return Material.SafetyBridgeSatelliteNumber();
            }

            set
            {
                if (SatelliteNumber != value)
                {
                    DelegateObjectStoreCommand command = new DelegateObjectStoreCommand("Project.SetSafetyBridgeSatelliteNumber", () =>
                    {
                        // The check runs when the command executes, so a material that is not a
                        // SafetyBridge device throws from within Execute. Unlike IslandNumber, no
                        // station update follows the change.
                        if (!Material.IsSafetyBridgeDevice())
                        {
                            throw new InvalidOperationException("Not a SafetyBridge device.");
                        }

                        SafetyBridgeConstructor.SafetyBridgeSatelliteNumber(Material, value);
                    }, false, false);
                    command.Execute(Document.ActiveCommandContext);
                }
            }
        }

        [DisplayName("TemperatureRange@Parameter"), Unit("°C"), Obfuscation(Exclude = true)]
        public DoubleRange TemperatureRange => product.TemperatureRange;

        [DisplayName("ProcessDataLength@Property"), Obfuscation(Exclude = true)]
        public ProcessDataLength ProcessDataLength
        {
            get
            {
                // With a section, the station constructor for that section computes the length
                // from the device. Otherwise the in and out lengths of the slave nodes that carry
                // either user-data key are summed: slaves with in 4/out 2 and in 8/out 0 give (12,
                // 2), and no such slaves give the default value.
                if (Material.GetSection() != null)
                {
                    return (ProcessDataLength)StationConstructorProvider.GetStationConstructor(Material.GetSection()).Compute(new DeviceProcessDataLengthComputation(Material.GetDevice()));
                }
                else
                {
                    List<ICommunicationNode> slaves = Material.GetResources().OfType<ICommunicationNode>().Where(node => node.Role == CommunicationRole.Slave && (node.UserData.Contains("ProcessDataInLength") || node.UserData.Contains("ProcessDataOutLength"))).ToList();
                    return slaves.Count > 0 ? new ProcessDataLength(slaves.Sum(slave => slave.ProcessDataInLength()), slaves.Sum(slave => slave.ProcessDataOutLength())) : default(ProcessDataLength);
                }
            }
        }

        [DisplayName("SummationFrame@Property"), Unit("Bit"), Obfuscation(Exclude = true)]
        public int SummationFrame
        {
            get
            {
                // Sums the summation frame of the slave nodes that carry the "SummationFrame" key;
                // with no such slave the result is 0.
                List<ICommunicationNode> slaves = Material.GetResources().OfType<ICommunicationNode>().Where(node => node.Role == CommunicationRole.Slave && node.UserData.Contains("SummationFrame")).ToList();
                return slaves.Count > 0 ? slaves.Sum(slave => slave.SummationFrame()) : 0;
            }
        }

        [DisplayName("ProfibusParameterDataLength@Property"), Unit("Byte"), Obfuscation(Exclude = true)]
        public int ProfibusParameterDataLength
        {
            get
            {
                int result = 0;
                IEquipmentArea station = Material.Station();
                // Because && binds tighter than ||, the sum is taken when there is no station at
                // all, or when the station head is a Profibus master on a Dp network; any other
                // station leaves the result at 0.
                if (station == null || station.StationHead() == StationHead.ProfibusMaster && station.Network() == NetworkSpecification.Dp)
                {
                    List<ICommunicationNode> slaves = Material.GetResources().OfType<ICommunicationNode>().Where(node => node.Role == CommunicationRole.Slave && node.UserData.Contains("ProfibusParameterDataLength")).ToList();
                    result = slaves.Count > 0 ? slaves.Sum(slave => slave.ProfibusParameterDataLength()) : 0;
                }

                return result;
            }
        }

        [DisplayName("ProfibusConfigurationDataLength@Property"), Unit("Byte"), Obfuscation(Exclude = true)]
        public int ProfibusConfigurationDataLength
        {
            get
            {
                int result = 0;
                IEquipmentArea station = Material.Station();
                // Uses the same station condition as ProfibusParameterDataLength, so both Profibus
                // lengths are 0 for the same stations.
                if (station == null || station.StationHead() == StationHead.ProfibusMaster && station.Network() == NetworkSpecification.Dp)
                {
                    List<ICommunicationNode> slaves = Material.GetResources().OfType<ICommunicationNode>().Where(node => node.Role == CommunicationRole.Slave && node.UserData.Contains("ProfibusConfigurationDataLength")).ToList();
                    result = slaves.Count > 0 ? slaves.Sum(slave => slave.ProfibusConfigurationDataLength()) : 0;
                }

                return result;
            }
        }

        [DisplayName("ParameterDataLengthMax@Property"), Unit("Byte"), Obfuscation(Exclude = true)]
        public int ParameterDataLengthMax
        {
            get
            {
                // Only the first master node among the resources is read; without a master the
                // maximum is 0.
                ICommunicationNode master = Material.GetResources().OfType<ICommunicationNode>().FirstOrDefault(node => node.Role == CommunicationRole.Master);
                return master != null ? master.ParameterDataLengthMax() : 0;
            }
        }

        [DisplayName("ConfigurationDataLengthMax@Property"), Unit("Byte"), Obfuscation(Exclude = true)]
        public int ConfigurationDataLengthMax
        {
            get
            {
                // Follows the same first-master rule as ParameterDataLengthMax.
                ICommunicationNode master = Material.GetResources().OfType<ICommunicationNode>().FirstOrDefault(node => node.Role == CommunicationRole.Master);
                return master != null ? master.ConfigurationDataLengthMax() : 0;
            }
        }

        [DisplayName("PcpChannelLength@Property"), Unit("Byte"), Obfuscation(Exclude = true)]
        public int PcpChannelLength
        {
            get
            {
                // No count check is needed here because Sum over an empty sequence returns 0.
                return Material.GetResources().OfType<ICommunicationNode>().Where(node => node.Role == CommunicationRole.Slave && node.UserData.Contains("PcpChannelLength")).Sum(slave => slave.PcpChannelLength());
            }
        }

        [DisplayName("SupportedProcessDataLength@Property"), Obfuscation(Exclude = true)]
        public ProcessDataLength SupportedProcessDataLength
        {
            get
            {
                // Reads the first local bus feature only. Its length is returned when it exceeds
                // the default value; otherwise, and when no feature exists, the default value is
                // returned.
                ILocalBusFeature feature = Material.GetFeatures().OfType<ILocalBusFeature>().FirstOrDefault();
                return feature != null && feature.ProcessDataLength.Value > default(ProcessDataLength) ? feature.ProcessDataLength.Value : default(ProcessDataLength);
            }
        }

        [DisplayName("SummationFrameMax@Property"), Unit("Byte"), Obfuscation(Exclude = true)]
        public int SummationFrameMax
        {
            get
            {
                // Follows the same first-master rule as ParameterDataLengthMax.
                ICommunicationNode master = Material.GetResources().OfType<ICommunicationNode>().FirstOrDefault(node => node.Role == CommunicationRole.Master);
                return master != null ? master.SummationFrameMax() : 0;
            }
        }

        [DisplayName("SupportedPcpNodes@Property"), Obfuscation(Exclude = true)]
        public int SupportedPcpNodes
        {
            get
            {
                ILocalBusFeature feature = Material.GetFeatures().OfType<ILocalBusFeature>().FirstOrDefault();
                // Takes the PCP node count from the first local bus feature, or 0 without one.
                return feature != null ? feature.PcpNodes.Value : 0;
            }
        }

        protected abstract void SetFixedMaterial(IMaterial value);
        protected abstract IMaterial GetFixedMaterial();
        protected abstract IList<IMaterial> InitializeAlternativeDevices();

        [Obfuscation(Exclude = true)]
        public IMaterial FixedMaterial
        {
            get
            {
                return GetFixedMaterial();
            }

            set
            {
                // object.Equals treats two nulls as equal, so assigning null when no fixed
                // material is set does not reach SetFixedMaterial.
                if (!Equals(value, FixedMaterial))
                {
                    SetFixedMaterial(value);
                }
            }
        }

        public override Type InterfaceType => Material.InterfaceType;

        public override IDomainObject DomainObject => Material;

        /// <summary>
        /// Yields the material first and then, only when its interface type is Device, each of its
        /// resources. That is where the communication nodes behind the computed values come from.
        /// </summary>
        public override IEnumerable<IDomainObject> Dependencies
        {
            get
            {
                yield return Material;
                if (Material.InterfaceType == DomainTypes.Device)
                {
                    foreach (IResource resource in Material.GetResources())
                    {
                        yield return resource;
                    }
                }
            }
        }

        public override string ToString()
        {
            return product.ToString();
        }

        protected LocalizableString CreateDisplayName(PropertyInfo property, params object[] args)
        {
            // Each argument's ToString() is used as a key into the value strings, and a null
            // argument stays null in the format values.
            object[] values = args.Select(arg => arg != null ? ToolResources.ValueStrings.GetString(arg.ToString()) : null).ToArray();
            // For every supported culture, the property's display-name resource is fetched in that
            // culture and formatted with the same values, giving one text per culture.
            return global::Syritia.ObjectStore.LocalizableString.Create(ToolResources.SupportedCultures.Cultures.Select(culture => (culture, string.Format(culture, resourceService.GetString(property.DisplayName(), culture), values))));
        }

        protected override IEnumerable<IDetail> CreateDetails()
        {
            // These five entries are present for every material. Four of them read from the
            // product, and ProductFeatures reads from this object.
            List<IDetail> details = new List<IDetail>()
            {
                new Detail(product, propertyProvider.GetProperty(product, nameof(IMaterial.MaterialNumber)), true, true),
                new Detail(product, propertyProvider.GetProperty(product, nameof(IMaterial.Designation)), true, true),
                new Detail(product, propertyProvider.GetProperty(product, nameof(IMaterial.Description)), true, true),
                new Detail(product, propertyProvider.GetProperty(product, nameof(IMaterial.ProductPicture)), true, true),
                new Detail(this, propertyProvider.GetProperty(ownerType, nameof(ProductFeatures)), true, false)
            };

            // Temperature range, the SafetyBridge or power-in entries, Released, Width and Height
            // are added only for devices.
            if (Material is IDevice device)
            {
                details.Add(new Detail(this, propertyProvider.GetProperty(ownerType, nameof(TemperatureRange)), true, false));
                if (device.IsSafetyBridgeDevice())
                {
                    PropertyInfo islandNumberProperty = propertyProvider.GetProperty(ownerType, nameof(IslandNumber));
                    // An island node picks its island number from the free numbers. Any other
                    // SafetyBridge device shows its island number with different flags and picks a
                    // satellite number from its island's range.
                    if (device.IsSafetyBridgeIslandNode())
                    {
                        details.Add(new Detail(this, islandNumberProperty, SafetyBridgeIslandNumbers(), true, false));
                    }
                    else
                    {
                        details.Add(new Detail(this, islandNumberProperty, true, true));
                        details.Add(new Detail(this, propertyProvider.GetProperty(ownerType, nameof(SatelliteNumber)), SafetyBridgeSatelliteNumbers(), true, false));
                    }
                }
                else if (device.Class == DeviceClass.PowerSupplyUnit && UsedAsPowerInDevice())
                {
                    // Reached only when every linked scenario is a power-in feature, and three
                    // entries are added per feature.
                    foreach (IPowerInFeature feature in device.GetLinkedScenarios().OfType<IPowerInFeature>())
                    {
                        details.Add(new Detail(feature, propertyProvider.GetProperty(feature, nameof(IPowerInFeature.Diagnostic)), true, false));
                        details.Add(new Detail(feature, propertyProvider.GetProperty(feature, nameof(IPowerInFeature.Fusing)), true, false));
                        details.Add(new Detail(feature, propertyProvider.GetProperty(feature, nameof(IPowerInFeature.FeedingIn)), true, false));
                    }
                }

                // This relies on enum order: every device class from PowerSupplyUnit up to Module,
                // inclusive, gets the Released entry.
                if (device.Class >= DeviceClass.PowerSupplyUnit && device.Class <= DeviceClass.Module)
                {
                    details.Add(new Detail(this, propertyProvider.GetProperty(ownerType, nameof(Released)), true, false));
                }

                details.Add(new Detail(device, propertyProvider.GetProperty(device, nameof(IDevice.Width)), true, false));
                details.Add(new Detail(device, propertyProvider.GetProperty(device, nameof(IDevice.Height)), true, false));
            }

            details.Add(new Detail(product, propertyProvider.GetProperty(product, nameof(IMaterial.Weight)), true, false));
            // The third argument is the visibility condition and matches the NaN case of Price.
            details.Add(new Detail(this, propertyProvider.GetProperty(ownerType, nameof(Price)), priceList.Visible && priceList.HasPrice(product.MaterialNumber)));
            details.Add(new Detail(this, propertyProvider.GetProperty(ownerType, nameof(Approvals)), true, false));
            if (Material is IDevice)
            {
                details.AddRange(CreateElectricalDetails());
                details.AddRange(CreateCommunicationDetails());
            }

            // The fixed-material choice is offered only when the material sits in a station; the
            // alternatives list is built once and the entry's flag is false when it is empty.
            if (Material.Station() != null)
            {
                IList<IMaterial> alternatives = InitializeAlternativeDevices();
                details.Add(new Detail(this, propertyProvider.GetProperty(ownerType, nameof(FixedMaterial)), alternatives, alternatives.Count > 0, false));
            }

            return details;
        }

        protected abstract IEnumerable<IDetail> CreateElectricalDetails();

        private IEnumerable<IDetail> CreateCommunicationDetails()
        {
            // Each entry's flag is its value compared with zero or the default. The iterator runs
            // these getters when AddRange enumerates it, so every communication value is computed
            // while the details are created.
            yield return new Detail(this, propertyProvider.GetProperty(ownerType, nameof(ProcessDataLength)), ProcessDataLength > default(ProcessDataLength));
            yield return new Detail(this, propertyProvider.GetProperty(ownerType, nameof(SummationFrame)), SummationFrame > 0);
            yield return new Detail(this, propertyProvider.GetProperty(ownerType, nameof(PcpChannelLength)), PcpChannelLength > 0);
            yield return new Detail(this, propertyProvider.GetProperty(ownerType, nameof(ProfibusParameterDataLength)), ProfibusParameterDataLength > 0);
            yield return new Detail(this, propertyProvider.GetProperty(ownerType, nameof(ProfibusConfigurationDataLength)), ProfibusConfigurationDataLength > 0);
            // The supported maxima are listed only for materials that have a local bus feature.
            if (Material.GetFeatures().OfType<ILocalBusFeature>().Any())
            {
                yield return new Detail(this, propertyProvider.GetProperty(ownerType, nameof(SupportedProcessDataLength)), SupportedProcessDataLength > default(ProcessDataLength));
                yield return new Detail(this, propertyProvider.GetProperty(ownerType, nameof(SummationFrameMax)), SummationFrameMax > 0);
                yield return new Detail(this, propertyProvider.GetProperty(ownerType, nameof(SupportedPcpNodes)), SupportedPcpNodes > 0);
            }

            yield return new Detail(this, propertyProvider.GetProperty(ownerType, nameof(ParameterDataLengthMax)), ParameterDataLengthMax > 0);
            yield return new Detail(this, propertyProvider.GetProperty(ownerType, nameof(ConfigurationDataLengthMax)), ConfigurationDataLengthMax > 0);
        }

        private IEnumerable<int> SafetyBridgeIslandNumbers()
        {
            // Starts from 1 to 31 and removes the numbers of other islands that have a control
            // unit, keeping this island's own number. For example, other islands at 2 and 5 with
            // own number 3 leave 1, 3, 4 and 6 to 31. A material that is not an island node gets
            // all 31.
            List<int> usedNumbers = new List<int>();
            if (Material.IsSafetyBridgeIslandNode())
            {
                int ownNumber = Material.SafetyBridgeIslandNumber();
                if (Document?.Plant() is IEquipmentArea plant)
                {
                    foreach (IApp island in plant.SafetyBridgeIslands().Where(item => item.ControlUnit != null))
                    {
                        int number = island.SafetyBridgeIslandNumber();
                        if (number != ownNumber)
                        {
                            usedNumbers.Add(number);
                        }
                    }
                }
            }

            return Enumerable.Range(1, 31).Except(usedNumbers);
        }

        private IEnumerable<int> SafetyBridgeSatelliteNumbers()
        {
            IApp island = Material.SafetyBridgeIsland();
            // Allows satellite numbers from 1 to the island's variable container count, minus one
            // when the island has a control unit, so 5 containers with a control unit give 1 to 4.
            // Without an island the sequence is empty.
            return island != null ? Enumerable.Range(1, island.VariableContainers.Count - (island.ControlUnit != null ? 1 : 0)) : Enumerable.Empty<int>();
        }

        private bool UsedAsPowerInDevice()
        {
            List<IAttributeBlock> linkedScenarios = Material.GetLinkedScenarios().ToList();
            // Returns false when there are no linked scenarios, and true only when all of them are
            // power-in features.
            return linkedScenarios.Count > 0 && linkedScenarios.All(s => s is IPowerInFeature);
        }

        private readonly IPropertyProvider propertyProvider;
        private readonly IMaterial product;
        private readonly ICommonResourceService resourceService;
        private readonly IReleaseList releaseList;
        private readonly IPriceList priceList;

        /// <summary>
        /// Lookups for this class's own properties use the base type, not the runtime subclass
        /// type.
        /// </summary>
        private static readonly Type ownerType = typeof(ProductDetails);
    }
}
