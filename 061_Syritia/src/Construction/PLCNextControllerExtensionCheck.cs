/*
 * Adjusts a station's construction so its controller can serve the peers on its PCIe network, and
 * removes parts it added once they are no longer needed. Run reads the bus connector and extension
 * scenarios from the station's planning. For a station headed by a controller, it counts peer
 * nodes and passes that count first to ExtendedLeftAlignment and then to
 * EnsureExtensionModulesCanBePlugged. The two steps share the controller field, so a replacement
 * made in the first step is seen by the second. Scenarios are added or deleted through the station
 * planner and devices through the station constructor or the component list; newly created devices
 * are announced through the notification handler.
 */
namespace Syritia.Construction
{
    using System;
    using System.Diagnostics;
    using System.Linq;
    using Syritia.Atom;
    using Syritia.Common;
    using Syritia.ObjectStore;
    using Syritia.Planning;
    using Syritia.Recommendation;
    using Syritia.Sales;

    public class PLCNextControllerExtensionCheck : ICheck
    {
        /// <summary>
        /// Material numbers used to recognise the current controller and to check release and price
        /// before parts are inserted or the controller is replaced.
        /// </summary>
        private const string AXC_F_2152 = "2404267";

        private const string AXC_F_3152 = "1069208";

        private const string AXC_BS_L_2 = "1064312";

        private const string AXC_F_XT_EXP = "1139999";

        private readonly IEquipmentArea station;

        private readonly IProductRecommendation productRecommendation;

        private readonly IPriceList priceList;

        private readonly IReleaseList releaseList;

        private readonly IConstructor constructor;

        private readonly IStationConstructorProvider stationConstructorProvider;

        private readonly INotificationHandler notificationHandler;

        private readonly IStationPlanner stationPlanner;

        /// <summary>
        /// Set by Run only for controller-headed stations and read by the helpers below, so those
        /// helpers depend on Run having taken that branch first.
        /// </summary>
        private IStationConstructor stationConstructor;

        private ICommunicationNetwork pcieNetwork;

        /// <summary>
        /// Looked up by template name on each Run and kept current by the insert and delete
        /// helpers, so null means the scenario is not planned.
        /// </summary>
        private IAttributeBlock busConnectorScenario;

        private IAttributeBlock extensionScenario;

        /// <summary>
        /// ReplaceController overwrites this field, so later steps in the same Run see the new
        /// device.
        /// </summary>
        private IDevice controller;

        /// <summary>
        /// Private, so checks are built through Factory; the station planner is resolved once here,
        /// and every scenario edit in one run goes through it.
        /// </summary>
        private PLCNextControllerExtensionCheck(IEquipmentArea station, IProductRecommendation productRecommendation, IPriceList priceList, IReleaseList releaseList, IConstructor constructor, IStationPlannerProvider stationPlannerProvider, IStationConstructorProvider stationConstructorProvider, INotificationHandler notificationHandler)
        {
            this.station = station;
            this.productRecommendation = productRecommendation;
            this.priceList = priceList;
            this.releaseList = releaseList;
            this.constructor = constructor;
            this.stationConstructorProvider = stationConstructorProvider;
            this.notificationHandler = notificationHandler;
            this.stationPlanner = stationPlannerProvider.GetStationPlanner(station);
        }

        /// <summary>
        /// Holds the shared services and builds one check per station passed to Create.
        /// </summary>
        public class Factory : ICheckFactory
        {
            private readonly IProductRecommendation productRecommendation;

            private readonly IPriceList priceList;

            private readonly IReleaseList releaseList;

            private readonly IConstructor constructor;

            private readonly IStationPlannerProvider stationPlannerProvider;

            private readonly IStationConstructorProvider stationConstructorProvider;

            private readonly INotificationHandler notificationHandler;

            public Factory(IProductRecommendation productRecommendation, IPriceList priceList, IReleaseList releaseList, IConstructor constructor, IStationPlannerProvider stationPlannerProvider, IStationConstructorProvider stationConstructorProvider, INotificationHandler notificationHandler)
            {
                this.productRecommendation = productRecommendation;
                this.priceList = priceList;
                this.releaseList = releaseList;
                this.constructor = constructor;
                this.stationPlannerProvider = stationPlannerProvider;
                this.stationConstructorProvider = stationConstructorProvider;
                this.notificationHandler = notificationHandler;
            }

            public ICheck Create(IEquipmentArea station)
            {
                return new PLCNextControllerExtensionCheck(station, this.productRecommendation, this.priceList, this.releaseList, this.constructor, this.stationPlannerProvider, this.stationConstructorProvider, this.notificationHandler);
            }
        }

        public IResult Run()
        {
            // Stays OK when the station has no controller head.
            var result = Result.OK;

            var scenarios = this.station.Planning().Scenarios;
            // Scenarios are matched by template name strings, not by the material constants.
            this.busConnectorScenario = scenarios.FirstOrDefault(scenario => scenario.TemplateName() == "AXC_BS_L_2");
            this.extensionScenario = scenarios.FirstOrDefault(scenario => scenario.TemplateName() == "AXC_F_XT_EXP");

            if (this.station.StationHead() == StationHead.Controller)
                {
                // First throws when there is no Axioline F section or no controller device, so a
                // controller-headed station must have both.
                this.stationConstructor = this.stationConstructorProvider.GetStationConstructor(this.station.Construction().Sections.First(s => s.ProductFamily == "Axioline F"));
                // May be null; the counting helpers then return zero, which leads to no extension
                // module and no bus connector.
                this.pcieNetwork = this.station.CommunicationNetwork(NetworkSpecification.Pcie);
                this.controller = this.station.Construction().Sections.SelectMany(section => section.Devices).First(device => device.Class == DeviceClass.Controller);

                var numberOfPeers = this.NumberOfExtensionPeers();
                // Left alignment runs first because it may replace the controller, which changes
                // what the bus connector step decides; that step only runs when this one did not
                // fail.
                result = this.ExtendedLeftAlignment(numberOfPeers);
                if (result.OK)
                    {
                    result = this.EnsureExtensionModulesCanBePlugged(numberOfPeers);
                    }
                }
            else if (this.busConnectorScenario != null)
                {
                // Without a controller head no bus connector is needed, so one left over from
                // earlier planning is removed.
                this.DeleteBusConnector();
                }

            return result;
            }

        /// <summary>
        /// Works from the gap between peers and existing switches. The gap is raised by one before
        /// the limit check: with 3 peers and no switches it becomes 4, which is only allowed when
        /// the controller is AXC_F_2152 and can be replaced, otherwise the check fails; with 2
        /// peers it becomes 3 and only the module is inserted. With no gap, a planned extension
        /// module is removed.
        /// </summary>
        private IResult ExtendedLeftAlignment(int numberOfPeers)
        {
            var numberOfSwitches = this.NumberOfExtensionSwitches();
            var requiredSwitches = numberOfPeers - numberOfSwitches;
            if (requiredSwitches > 0)
                {
                requiredSwitches++;
                if (requiredSwitches > 3)
                    {
                    if (requiredSwitches == 4 && this.controller.MaterialNumber == AXC_F_2152 && this.CanReplaceController())
                        {
                        this.ReplaceController();
                        }
                    else
                        {
                        return Result.Failure(new ToolException(this.controller.CreateUri(), "MaxNumberOfPLCExtensionsHasBeenReached", this.station.StationName()));
                        }
                    }

                // Runs after a possible replacement, so the anchor device is chosen for the new
                // controller.
                this.InsertExtensionModule();
                }
            else if (this.extensionScenario != null)
                {
                this.DeleteExtensionModule();
                }

            return Result.OK;
            }

        /// <summary>
        /// Only an AXC_F_2152 controller with at least one peer needs a bus connector: one is
        /// inserted if released and priced, else the controller is replaced, and the check fails if
        /// neither is possible. For any other controller or with no peers, an existing bus
        /// connector is removed, which also covers a controller just replaced by
        /// ExtendedLeftAlignment.
        /// </summary>
        private IResult EnsureExtensionModulesCanBePlugged(int numberOfPeers)
            {
            if (this.controller.MaterialNumber == AXC_F_2152 && numberOfPeers > 0)
                {
                if (this.busConnectorScenario == null)
                    {
                    if (this.CanInsertBusConnector())
                        {
                        this.InsertBusConnector();
                        }
                    else
                        {
                        if (this.CanReplaceController())
                            {
                            this.ReplaceController();
                            }
                        else
                            {
                            return Result.Failure(new ToolException(this.controller.CreateUri(), "LeftAlignmentOfPLCExtensionsNotAvailable", this.station.StationName()));
                            }
                        }
                    }
                }
            else if (this.busConnectorScenario != null)
                {
                this.DeleteBusConnector();
                }

            return Result.OK;
            }

        private int NumberOfExtensionPeers()
            {
            var pcieNetwork = this.pcieNetwork;
            if (pcieNetwork == null)
                {
                return 0;
                }

            // Counts only nodes of type Peer; switches are counted separately by
            // NumberOfExtensionSwitches.
            return pcieNetwork.Nodes.Count(node => node.PeerNodeType() == PeerNodeType.Peer);
            }

        private int NumberOfExtensionSwitches()
            {
            var pcieNetwork = this.pcieNetwork;
            if (pcieNetwork == null)
                {
                return 0;
                }

            return pcieNetwork.Nodes.Count(node => node.PeerNodeType() == PeerNodeType.Switch);
            }

        private bool CanInsertBusConnector()
            {
            // Both lists must accept the material before a bus connector is planned.
            return this.releaseList.IsReleased(AXC_BS_L_2) && this.priceList.HasPrice(AXC_BS_L_2);
            }

        private void InsertBusConnector()
            {
            // The scenario is added to planning first so the product selection below runs against
            // it.
            var scenario = this.productRecommendation.GetScenarioTemplate("AXC_BS_L_2", null, "Axioline F");
            this.busConnectorScenario = this.stationPlanner.Add(scenario, 1, null, InsertPosition.After);

            var mfp = this.productRecommendation.SelectProducts(this.busConnectorScenario, new ProductFilter("Axioline F", default(DoubleRange), null, null)).FirstOrDefault();
            if (mfp == default(MaterialFeaturePair))
                {
                throw new ToolException(this.station.CreateUri(), "PLCBusConnectorNotAvailabe", this.station.StationName());
                }

            var busConnector = this.GetDevice(mfp.Material, out bool recycled);
            // Inserting at the controller's index places the bus connector directly before the
            // controller in the component list.
            this.station.Components.Insert(this.station.Components.IndexOf(this.controller), busConnector);

            // Links the scenario's first instance to the device's domain object named after the
            // selected feature; this link is what LinkedDevices returns in DeleteBusConnector.
            this.busConnectorScenario.Instances[0].Link(busConnector.Features.DomainObject(mfp.Feature.SimpleName()).Instances[0]);

            // Recycled devices are not announced as new; only newly created ones are.
            if (!recycled)
                {
                this.notificationHandler.Post(busConnector.CreateUri(), "PLCExtensionBusConnectorInserted", busConnector, this.station.StationName());
                }
            }

        private void DeleteBusConnector()
            {
            // SingleOrDefault throws if more than one device is linked; the scenario is deleted
            // before the device, and a missing device is skipped.
            var busConnector = this.busConnectorScenario.LinkedDevices.SingleOrDefault();
            this.stationPlanner.Delete(this.busConnectorScenario);
            busConnector?.Delete();
            }

        private bool CanReplaceController()
            {
            // All returns true when the controller has no linked scenarios; any linked scenario
            // that carries a material number blocks the replacement.
            return this.releaseList.IsReleased(AXC_F_3152) && this.priceList.HasPrice(AXC_F_3152) && this.controller.GetLinkedScenarios().All(scenario => string.IsNullOrEmpty(scenario.MaterialNumber));
            }

        private void ReplaceController()
            {
            var pxc = this.constructor.CreateExemplar(this.productRecommendation.GetMaterial(AXC_F_3152).GetDevice());
            this.stationConstructor.Replace(this.controller, pxc);
            // The field is updated after the replace so later steps work on the new device, not
            // the removed one.
            this.controller = pxc;
            }

        private void InsertExtensionModule()
            {
            // Reuses a planned extension scenario or adds one when none exists; an existing
            // scenario without instances throws.
            if (this.extensionScenario == null)
                {
                var scenario = this.productRecommendation.GetScenarioTemplate("AXC_F_XT_EXP", null, "Axioline F");
                this.extensionScenario = this.stationPlanner.Add(scenario, 1, null, InsertPosition.After);
                }
            else if (this.extensionScenario.Instances.Count == 0)
                {
                throw new InvalidOperationException();
                }

            var mfp = this.productRecommendation.SelectProducts(this.extensionScenario, this.station).FirstOrDefault();
            if (mfp == default(MaterialFeaturePair))
                {
                throw new ToolException(this.station.CreateUri(), "LeftAlignmentOfPLCExtensionsNotAvailable", this.station.StationName());
                }

            var device = this.GetDevice(mfp.Material, out bool recycled);
            // An AXC_F_2152 controller gets the module mounted directly below it; for any other
            // controller, the device before the controller is used as the anchor.
            var precedingDevice = this.controller.MaterialNumber == AXC_F_2152 ? this.controller : this.controller.PrecedingDevice();
            this.stationConstructor.AddDevice(device, precedingDevice, MountingDirection.Down, this.extensionScenario);

            if (!recycled)
                {
                this.notificationHandler.Post(device.CreateUri(), "PLCExtensionModuleInserted", device, this.station.StationName());
                }
            }

        private void DeleteExtensionModule()
            {
            // SingleOrDefault throws if more than one module is linked; the scenario goes first,
            // and the module is deleted only when present.
            var module = this.extensionScenario.LinkedDevices.SingleOrDefault();

            this.stationPlanner.Delete(this.extensionScenario);

            if (module != null)
                {
                this.stationConstructor.Delete(new[] { module });
                }
            }

        private IDevice GetDevice(IMaterial template, out bool recycled)
            {
            // A matching device from the station's recycler is preferred, so a part removed
            // earlier comes back; otherwise a new exemplar is created.
            if (this.station.Recycler.TryGet(template, out var m))
                {
                recycled = true;
                }
            else
                {
                m = this.constructor.CreateExemplar(template);
                recycled = false;
                }

            // The cast throws if the object is not an IDevice.
            return (IDevice)m;
            }
        }
    }
