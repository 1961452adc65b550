/*
 * Presents an IP20 station's settings and computed figures as a list of property entries. Editable
 * properties wrap each change in a named DelegateObjectStoreCommand run in the document's active
 * command context. Inside that command the value is written to the station's IP20StationPlanner
 * and the station is rebuilt through Constructor.Update. Read-only figures are read on demand from
 * the station's construction, its materials, its electrical network and its local-bus network.
 * CreateDetails puts these together with the allowed values from ProductRecommendation, then
 * appends the electrical entries from the derived class and the local-bus entries.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using Syritia.Atom;
using Syritia.Common;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.Planning;
using Syritia.Recommendation;
using Syritia.Sales;
using ToolResources;

namespace Syritia.Construction
{
    /// <summary>
    /// Derived classes supply only the station-specific electrical entries. The rest of the entry
    /// list and every property behind it is built here.
    /// </summary>
    public abstract class IP20StationDetails : StationDetails
    {
        /// <summary>
        /// All property lookups use this base type. The metadata therefore comes from the
        /// properties declared here, whatever the runtime subclass is.
        /// </summary>
        private static readonly Type ownerType = typeof(IP20StationDetails);

        private readonly IPropertyProvider propertyProvider;

        private readonly IBillOfMaterials billOfMaterials;

        private readonly IProfileProvider profileProvider;

        private readonly IPriceList priceList;

        private readonly IObjectStoreDocument document;

        private readonly IP20StationPlanner stationPlanner;

        /// <summary>
        /// The entries yielded here go straight after the SupplyDevices entry. Both come before the
        /// local-bus entries.
        /// </summary>
        protected abstract IEnumerable<IDetail> CreateElectricalDetails();

        protected IP20StationDetails(IEquipmentArea station, IPropertyProvider propertyProvider, IBillOfMaterials billOfMaterials, IProductRecommendation productRecommendation, IStationPlannerProvider stationPlannerProvider, IConstructor constructor, IStationConstructorProvider stationConstructorProvider, IProfileProvider profileProvider, IPriceList priceList)
            : base(station, stationPlannerProvider, constructor, stationConstructorProvider)
        {
            this.propertyProvider = propertyProvider;
            this.billOfMaterials = billOfMaterials;
            this.profileProvider = profileProvider;
            this.priceList = priceList;

            ProductRecommendation = productRecommendation;

            // The document is cached once so that the StationHead, Network, ProgrammingSystem and
            // FixedStationHead setters run their commands in its active command context.
            document = station.Document();
            // The cast requires the provider to return an IP20StationPlanner for this station. Any
            // other planner throws InvalidCastException and the details cannot be constructed.
            stationPlanner = (IP20StationPlanner)stationPlannerProvider.GetStationPlanner(Station);
        }

        protected IProductRecommendation ProductRecommendation { get; }

        [DisplayName("StationHead@Property")]
        [Obfuscation(Exclude = true)]
        public StationHead StationHead
        {
            get { return Station.StationHead(); }
            set
            {
                // Assigning the head that is already current issues no command and triggers no
                // rebuild.
                if (StationHead != value)
                {
                    // The planner write and the rebuild run inside one command. Constructor.Update
                    // therefore always sees the new head.
                    new DelegateObjectStoreCommand("Project.ChangeStationHead", () =>
                    {
                        stationPlanner.StationHead = value;
                        Constructor.Update(Station);
                    }).Execute(document.ActiveCommandContext);
                }
            }
        }

        [DisplayName("Network@Property")]
        [Obfuscation(Exclude = true)]
        public NetworkSpecification Network
        {
            // The getter reads the planner, the same object the setter writes through the command.
            get { return stationPlanner.Network; }
            set
            {
                if (Network != value)
                {
                    new DelegateObjectStoreCommand("Project.ChangeNetwork", () =>
                                                                            {
                                                                                stationPlanner.Network = value;
                                                                                Constructor.Update(Station);
                                                                            }).Execute(document.ActiveCommandContext);
                }
            }
        }

        [DisplayName("ProgrammingSystem@Attribute")]
        [Obfuscation(Exclude = true)]
        public string ProgrammingSystem
        {
            get { return stationPlanner.ProgrammingSystem; }
            set
            {
                // Uses string inequality, so assigning an equal string is a no-op.
                if (ProgrammingSystem != value)
                {
                    new DelegateObjectStoreCommand("Project.SetProgrammingSystem", () =>
                                                                                   {
                                                                                       stationPlanner.ProgrammingSystem = value;
                                                                                       Constructor.Update(Station);
                                                                                   }).Execute(document.ActiveCommandContext);
                }
            }
        }

        [Obfuscation(Exclude = true)]
        public string FixedStationHead
        {
            get
            {
                return stationPlanner.FixedStationHead;
            }
            set
            {
                if (value != FixedStationHead)
                {
                    new DelegateObjectStoreCommand("Edit.TemperatureRange", () =>
                                                                             {
                                                                                 stationPlanner.FixedStationHead = value;
                                                                                 Constructor.Update(Station);
                                                                             }).Execute(document.ActiveCommandContext);
                }
            }
        }

        [DisplayName("ExtensionModules@Property")]
        [Obfuscation(Exclude = true)]
        [AttributeCategory(0, AttributeValueKind.Variant, AttributeKind.Definition)]
        public AttributeValue<string> ExtensionModules
        {
            // Falls back to DoNotCare when the planner has no extension bus scenario.
            get { return stationPlanner.ExtensionBusScenario?.ExtensionFeatures ?? AttributeValue<string>.DoNotCare; }
            set
            {
                // Unlike the other setters there is no equality check, so every assignment runs
                // the command and rebuilds the station.
                new DelegateObjectStoreCommand("Set ExtensionModules", () =>
                                                                       {
                                                                           IExtensionBusFeature scenario = stationPlanner.ExtensionBusScenario;
                                                                           // The selection is materialised once because both
                                                                           // the validation and the instance bookkeeping below
                                                                           // need it.
                                                                           var selected = value.SelectedValues().ToList();

                                                                           // Validation runs before ExtensionFeatures is
                                                                           // assigned. A rejected selection therefore throws
                                                                           // ToolException with the scenario unchanged.
                                                                           ValidateExtensionBus(scenario, selected);

                                                                           scenario.ExtensionFeatures = value;

                                                                           // A non-empty selection keeps at least one instance
                                                                           // and adds one only when there are none. An empty
                                                                           // selection unlinks the scenario and clears all its
                                                                           // instances. For example, going from two selected
                                                                           // modules to none with one instance leaves zero
                                                                           // instances.
                                                                           if (selected.Count > 0)
                                                                           {
                                                                               if (scenario.Instances.Count == 0)
                                                                               {
                                                                                   scenario.AddInstance();
                                                                               }
                                                                           }
                                                                           else if (scenario.Instances.Count > 0)
                                                                           {
                                                                               scenario.Unlink();
                                                                               scenario.Instances.Clear();
                                                                           }

                                                                           Constructor.Update(Station);
                                                                       }).Execute(Station.Document().ActiveCommandContext);
            }
        }

        /// <summary>
        /// Recomputed from the bill of materials on every read; nothing is cached.
        /// </summary>
        [DisplayName("Price@Property")]
        [Obfuscation(Exclude = true)]
        [DisplayOption(Format = "C")]
        public double Price => billOfMaterials.TotalPrice(Station);

        [DisplayName("Width@Property")]
        [Unit("mm")]
        [Category("Dimension")]
        [Obfuscation(Exclude = true)]
        public double Width
        {
            get
            {
                // NaN marks "not applicable". CreateDetails tests for it to set the Width entry's
                // flag.
                var width = double.NaN;

                if (Station.AreaType == AreaType.Device)
                {
                    // Only devices in rail-mounted sections count, and the sum is rounded to whole
                    // millimetres. For example, 12.2 mm + 35.4 mm = 47.6 mm reads as 48.
                    width = Math.Round(Station.Construction().Sections.Where(section => section.Mounting == Mounting.Rail).SelectMany(section => section.Equipment).OfType<IDevice>().Sum(device => device.Width));
                }
                return width;
            }
        }

        [Unit("kg")]
        [DisplayName("Weight@Property")]
        [Category("Dimension")]
        [Obfuscation(Exclude = true)]
        public double Weight => Math.Round(GetMaterials(Station).OfType<IDevice>().Sum(item => item.Weight), 3);

        [Unit("A")]
        [DisplayName("SupplyDevices@Property")]
        [Category("Electric")]
        [Obfuscation(Exclude = true)]
        public double SupplyDevices => Math.Round(Station.ElectricalNetwork("V24DC-Device")?.CurrentConsumption ?? 0, 3);

        [DisplayName("ProcessDataLength@Property")]
        [Category("Programming")]
        [Obfuscation(Exclude = true)]
        public ProcessDataLength ProcessDataLength => GetProcessDataLength();

        [DisplayName("SummationFrame@Property")]
        [Category("Programming")]
        [Unit("Byte")]
        [Obfuscation(Exclude = true)]
        public int SummationFrame => GetSummationFrame();

        [DisplayName("NumberPcpDevices@Property")]
        [Category("Programming")]
        [Obfuscation(Exclude = true)]
        public int NumberPcpDevices => GetNumberPcpNodes();

        [DisplayName("ProfibusParameterDataLength@Property")]
        [Unit("Byte")]
        [Category("Programming")]
        [Obfuscation(Exclude = true)]
        public int ProfibusParameterDataLength => GetProfibusParameterDataLength();

        [DisplayName("ProfibusConfigurationDataLength@Property")]
        [Unit("Byte")]
        [Category("Programming")]
        [Obfuscation(Exclude = true)]
        public int ProfibusConfigurationDataLength => GetProfibusConfigurationDataLength();

        public override string ToString() => Station.StationName();

        protected override IEnumerable<IDetail> CreateDetails()
        {
            // Each entry pairs this object with the property's metadata and, where given, the
            // allowed values. It ends with a boolean computed here. For example, Network's flag is
            // true only when the head is IP20EthernetBusCoupler, and ProgrammingSystem's only for
            // the two Ethernet controller heads.
            var items = new List<IDetail>
            {
                new Detail(this, propertyProvider.GetProperty(ownerType, nameof(Name))),
                new Detail(this, propertyProvider.GetProperty(ownerType, nameof(IOSystem)), profileProvider.IOSystems.Select(item => item.Name)),

                new Detail(this, propertyProvider.GetProperty(ownerType, nameof(StationHead)), GetSupportedStationHeads()),
                new Detail(this, propertyProvider.GetProperty(ownerType, nameof(Network)), GetSupportedNetworks(), StationHead == StationHead.IP20EthernetBusCoupler),
                new Detail(this, propertyProvider.GetProperty(ownerType, nameof(ProgrammingSystem)), stationPlanner.ControllerScenario.ProgrammingSystem.Values(), StationHead == StationHead.EthernetPerInterface || StationHead == StationHead.EthernetPerStation),
                new Detail(this, propertyProvider.GetProperty(ownerType, nameof(TemperatureRange)), SupportedTemperatureRanges),
                new Detail(this, propertyProvider.GetProperty(typeof(IP20StationDetails), nameof(ExtensionModules)), GetSupportedExtensionScenarios(), StationHead == StationHead.EthernetPerStation),
                new Detail(this, propertyProvider.GetProperty(ownerType, nameof(FixedStationHead)), false),
                new Detail(this, propertyProvider.GetProperty(ownerType, nameof(Price)), priceList.Visible),
                new Detail(this, propertyProvider.GetProperty(ownerType, nameof(Width)), !double.IsNaN(Width)),
                new Detail(this, propertyProvider.GetProperty(ownerType, nameof(Weight)), true)
            };
            // The electrical entries are appended after the fixed entries, and the local-bus
            // entries come last. Both helpers are iterators, so their values are computed while
            // AddRange enumerates them.
            items.AddRange(InitElectricalDetails());
            items.AddRange(InitLocalBusDetailItems());
            return items;
        }

        private void ValidateExtensionBus(IExtensionBusFeature scenario, List<string> selected)
        {
            // Clearing ProfiSafePLC from the selection is refused while any IO scenario of the
            // station is a ProfiSafe scenario. A selection that keeps ProfiSafePLC skips the
            // check.
            if (selected.All(item => item != "ProfiSafePLC"))
            {
                if (Station.IOScenarios().Any(item => AttributeBlockTypes.IsProfiSafeScenario(item)))
                {
                    throw new ToolException(UriHelper.CreateUri(Station), "ProfiSafePLCCanNotBeReset", ValueStrings.GetString("ProfiSafePLC"), Station.StationName());
                }
            }
        }

        private IEnumerable<NetworkSpecification> GetSupportedNetworks()
        {
            var filter = new ProductFilter(Station);
            // Takes the fieldbus features assigned to the Network signal type for this IO system.
            // A feature is kept only when at least one product selected for it under the station's
            // filter is an IPDevice. Its specification value is returned.
            return ProductRecommendation.GetSignalType(IOSystem, nameof(Network)).AssignedContents.OfType<IFieldBusFeature>().Where(scenario => ProductRecommendation.SelectProducts(scenario, filter).Any(item => item.Material.GetDeviceClass() == DeviceClass.IPDevice)).Select(scenario => scenario.Specification.Value);
        }

        private IEnumerable<DoubleRange> SupportedTemperatureRanges
        {
            get
            {
                // The temperature-range filter depends on the head. A bus coupler filters IPDevice
                // products by the current Network, and the Ethernet heads filter controllers by
                // head name and ProgrammingSystem.
                if (StationHead == StationHead.IP20EthernetBusCoupler)
                {
                    return ProductRecommendation.GetSupportedTemperatureRanges(new ProductFilter(IOSystem, new[] {DeviceClass.IPDevice}, new BusCouplerCondition(Network).Fits));
                }
                if (StationHead == StationHead.EthernetPerInterface || StationHead == StationHead.EthernetPerStation)
                {
                    var condition = new ControllerCondition(StationHead.ToString(), ProgrammingSystem);
                    return ProductRecommendation.GetSupportedTemperatureRanges(new ProductFilter(IOSystem, new[] {DeviceClass.Controller}, condition.Fits));
                }

                // With any other head, including Unspecified, the filter is built from the IO
                // system and a default DoubleRange.
                return ProductRecommendation.GetSupportedTemperatureRanges(new ProductFilter(IOSystem, default(DoubleRange)));
            }
        }

        private IEnumerable GetSupportedExtensionScenarios()
        {
            var extensionBusScenario = stationPlanner.ExtensionBusScenario;

            if (extensionBusScenario != null)
            {
                // Collects the extension feature names offered by the products for the station's
                // extension scenario, without duplicates. A name is kept only when a scenario
                // template exists for it in this IO system and at least one product fits that
                // template.
                return ProductRecommendation.SelectProducts(extensionBusScenario, Station).Select(result => result.Feature).Cast<IExtensionBusFeature>().SelectMany(feature => feature.ExtensionFeatures.Values).Distinct().Where(templateName => ProductRecommendation.TryGetScenarioTemplate(templateName, null, IOSystem, out IAttributeBlock scenarioTemplate) && ProductRecommendation.SelectProducts(scenarioTemplate, Station).Any());
            }

            // With no extension bus scenario, the entry gets an empty value list.
            return Enumerable.Empty<string>();
        }

        private IEnumerable<IDetail> InitElectricalDetails()
        {
            PropertyInfo propertyInfo = propertyProvider.GetProperty(typeof(IP20StationDetails), nameof(SupplyDevices));

            // The flag is true only when the station draws current from the "V24DC-Device"
            // network.
            IDetail detailItem = new Detail(this, propertyInfo, SupplyDevices > 0);

            // This entry is always first, ahead of everything CreateElectricalDetails yields.
            yield return detailItem;

            foreach (var electricalDetailItem in CreateElectricalDetails())
            {
                yield return electricalDetailItem;
            }
        }

        private IEnumerable<IDetail> InitLocalBusDetailItems()
        {
            // ProcessDataLength is compared with its default value, which is also what
            // GetProcessDataLength returns when no local-bus network exists.
            yield return new Detail(this, propertyProvider.GetProperty(ownerType, nameof(ProcessDataLength)), ProcessDataLength > default(ProcessDataLength));

            yield return new Detail(this, propertyProvider.GetProperty(ownerType, nameof(SummationFrame)), SummationFrame > 0);

            yield return new Detail(this, propertyProvider.GetProperty(ownerType, nameof(NumberPcpDevices)), NumberPcpDevices > 0);

            // The two Profibus length entries exist only for a bus-coupler head on a Profibus
            // network. For any other combination they are left out entirely rather than flagged.
            if (StationHead == StationHead.IP20EthernetBusCoupler && Network == NetworkSpecification.Profibus)
            {
                yield return new Detail(this, propertyProvider.GetProperty(ownerType, nameof(ProfibusParameterDataLength)), ProfibusParameterDataLength > 0);
                yield return new Detail(this, propertyProvider.GetProperty(ownerType, nameof(ProfibusConfigurationDataLength)), ProfibusConfigurationDataLength > 0);
            }
        }

        private ProcessDataLength GetProcessDataLength()
        {
            ProcessDataLength processDataLength = default;
            // Looks up the station's communication network that matches the planner's local-bus
            // specification. The same lookup repeats in each getter below, so every read looks the
            // network up again.
            var localBusNetwork = Station.CommunicationNetwork((NetworkSpecification)stationPlanner.LocalBusScenario.Specification.Value);
            if (localBusNetwork != null)
            {
                // The station constructor for the main section performs the computation, and its
                // result is cast to ProcessDataLength.
                processDataLength = (ProcessDataLength)StationConstructorProvider.GetStationConstructor(Station.MainSection()).Compute(new LocalBusComputation("ProcessDataLength", localBusNetwork));
            }

            return processDataLength;
        }

        private int GetSummationFrame()
        {
            int summationFrame = 0;
            var localBusNetwork = Station.CommunicationNetwork((NetworkSpecification)stationPlanner.LocalBusScenario.Specification.Value);
            if (localBusNetwork != null)
            {
                // Same path as ProcessDataLength, with "SummationFrame" as the computation name
                // and the result cast to int.
                summationFrame = (int)StationConstructorProvider.GetStationConstructor(Station.MainSection()).Compute(new LocalBusComputation("SummationFrame", localBusNetwork));
            }

            return summationFrame;
        }

        private int GetNumberPcpNodes()
        {
            int pcpNodes = 0;
            var localBusNetwork = Station.CommunicationNetwork((NetworkSpecification)stationPlanner.LocalBusScenario.Specification.Value);
            if (localBusNetwork != null)
            {
                // Counts slave nodes whose UserData holds a positive PcpChannelLength. For
                // example, slaves with 0, 8 and no entry give a count of 1.
                pcpNodes = localBusNetwork.Nodes.Where(node => node.Role == CommunicationRole.Slave).Count(localBusSlave => localBusSlave.UserData.TryGetValue("PcpChannelLength", out int pcpChannelLength) && pcpChannelLength > 0);
            }

            return pcpNodes;
        }

        private int GetProfibusParameterDataLength()
        {
            int profibusParameterDataLength = 0;
            var localBusNetwork = Station.CommunicationNetwork((NetworkSpecification)stationPlanner.LocalBusScenario.Specification.Value);
            if (localBusNetwork != null)
            {
                // Sums the Profibus parameter data length over slave nodes only; other roles are
                // ignored. Without a network the result is 0.
                profibusParameterDataLength = localBusNetwork.Nodes.Where(node => node.Role == CommunicationRole.Slave).Sum(slave => slave.ProfibusParameterDataLength());
            }

            return profibusParameterDataLength;
        }

        private int GetProfibusConfigurationDataLength()
        {
            int profibusConfigurationDataLength = 0;
            var localBusNetwork = Station.CommunicationNetwork((NetworkSpecification)stationPlanner.LocalBusScenario.Specification.Value);
            if (localBusNetwork != null)
            {
                // Same summation as the parameter length, using each slave's configuration data
                // length.
                profibusConfigurationDataLength = localBusNetwork.Nodes.Where(node => node.Role == CommunicationRole.Slave).Sum(slave => slave.ProfibusConfigurationDataLength());
            }

            return profibusConfigurationDataLength;
        }

        /// <summary>
        /// Walks the area tree depth first. An area's own materials come before those of its nested
        /// areas.
        /// </summary>
        private static IEnumerable<IMaterial> GetMaterials(IEquipmentArea equipmentArea) => equipmentArea.Components.OfType<IMaterial>().Concat(equipmentArea.Components.OfType<IEquipmentArea>().SelectMany(GetMaterials));

        private IEnumerable<StationHead> GetSupportedStationHeads()
        {
            // Unspecified is offered only while it is the current head. Once a concrete head is
            // chosen, the list no longer offers a way back.
            if (StationHead == StationHead.Unspecified)
            {
                yield return StationHead.Unspecified;
            }

            // Each concrete head is offered when at least one station head product matches the IO
            // system and the station's temperature range. The order is fixed: bus coupler,
            // per-interface, per-station.
            if (ProductRecommendation.SelectStationHeads(StationHead.IP20EthernetBusCoupler, new ProductFilter(IOSystem, Station.TemperatureRange())).Any())
            {
                yield return StationHead.IP20EthernetBusCoupler;
            }

            if (ProductRecommendation.SelectStationHeads(StationHead.EthernetPerInterface, new ProductFilter(IOSystem, Station.TemperatureRange())).Any())
            {
                yield return StationHead.EthernetPerInterface;
            }

            if (ProductRecommendation.SelectStationHeads(StationHead.EthernetPerStation, new ProductFilter(IOSystem, Station.TemperatureRange())).Any())
            {
                yield return StationHead.EthernetPerStation;
            }
        }
    }
}
