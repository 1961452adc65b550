using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using Syritia.Atom;
using Syritia.Common;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.Recommendation;

using ToolResources;

using DeviceClass = Syritia.Atom.DeviceClass;

namespace Syritia.Planning
{
	/// <summary>
	/// Plans an IP20 station whose head is a bus coupler (Standard) or a controller
	/// (StandardControl, PLCnextControl); subclasses supply the local bus specification and hooks
	/// that run after the network or local bus scenario changes.
	/// </summary>
	public abstract class IP20StationPlanner : StationPlanner
	{
		protected abstract SafetyBridgeSystem DefaultSafetyBridgeSystem { get; }

		public abstract IEnumerable<IMaterial> GetStationHeadDevices();
		public abstract bool CanAdd(IAttributeBlock template, IDomainObject target, InsertPosition position);

		/// <summary>
		/// Default treats every pair of system scenarios as lying on one device, so
		/// ConcentrateStationPlanning links them all; override to report separate devices.
		/// </summary>
		protected virtual bool OnSameDevice(params IAttributeBlock[] scenarios)
		{
			return true;
		}

		protected abstract NetworkSpecification LocalBusSpecification { get; }
		protected abstract void UpdatingNetworkScenario(StationHead stationHead);
		protected abstract void UpdatingLocalBusScenario(StationHead stationHead);

		private readonly IEquipmentArea plant;

		protected IP20StationPlanner(IProductRecommendation productRecommendation, IProfileProvider profileProvider, IDeviceApproveProvider deviceApproveProvider, INotificationHandler notificationHandler, IEquipmentArea station)
			: base(productRecommendation, profileProvider, deviceApproveProvider, notificationHandler, station)
		{
			// The plant is read once here; safety bridge islands are looked up and created on it,
			// not on the station.
			plant = station.Plant();
		}

		public override string IOSystem => Station.IOSystem();

		public override DoubleRange TemperatureRange
		{
			get => Station.TemperatureRange();
			set
			{
				if (value != TemperatureRange)
				{
					Station.TemperatureRange(value);

					// A fixed head that no longer covers the new temperature range is released
					// first, so the scenario updates below are not pinned to that device.
					if (!string.IsNullOrEmpty(FixedStationHead))
					{
						// A bus coupler station has a network device, a controller station has a
						// controller device; the fallback covers either head.
						var fixedDevice = IP20Expert.NetworkDevice(Station) ?? IP20Expert.ControllerDevice(Station);
						if (fixedDevice.TemperatureRange < value)
						{
							UnfixStationHead();
							NotificationHandler.Post("StationHeadFixationRemoved",
								ProductRecommendation.GetMaterial(fixedDevice.MaterialNumber),
								Station.StationName());
						}
					}

					// Network, controller and then Update run in this order so validation sees
					// scenarios that already reflect the new range.
					UpdateNetworkScenario(StationHead, Network);
					UpdateControllerScenario(StationHead, ProgrammingSystem);
					Update();
				}
			}
		}

		public StationHead StationHead
		{
			get => Station.StationHead();
			set
			{
				if (value != Station.StationHead())
				{
					// A fixed device belongs to the old head type, so it is released before the
					// head changes.
					UnfixStationHead();

					// The profile is chosen for the new head before it is stored, and its network
					// and programming system replace the current ones.
					var profile = ProfileProvider.SelectBestProfile(Station.IOSystem(), value, Network, ProgrammingSystem, TemperatureRange);
					Station.StationHead(value);

					UpdateNetworkScenario(value, profile.Network);
					UpdateLocalBusScenario(value);
					UpdateControllerScenario(value, profile.ProgrammingSystem);
					Update();
				}
			}
		}

		public NetworkSpecification Network
		{
			get => NetworkScenario.Specification.Value;
			set
			{
				// The network can only be chosen freely for a bus coupler head; controller heads
				// get their network from the controller scenario path.
				if (StationHead != StationHead.Standard)
				{
					throw new InvalidOperationException();
				}

				if (Network != value)
				{
					UnfixStationHead();
					UpdateNetworkScenario(StationHead, value);
					UpdateLocalBusScenario(StationHead);
					Update();
				}
			}
		}

		public string ProgrammingSystem
		{
			get => ControllerScenario.ProgrammingSystem.Value;
			set
			{
				if (StationHead == StationHead.Standard)
				{
					// Only controller heads carry a programming system.
					throw new InvalidOperationException("StationHead Standard control or PLCnext Control expected.");
				}

				if (ProgrammingSystem != value)
				{
					// A programming system change re-derives the network from OPDU instead of
					// keeping the current network value.
					UpdateNetworkScenario(StationHead, NetworkSpecification.OPDU);
					UpdateLocalBusScenario(StationHead);
					UpdateControllerScenario(StationHead, value);
					Update();
				}
			}
		}

		/// <summary>
		/// Returns the material number of the fixed head device, or null for Unknown, None or any
		/// other head; an empty value means nothing is fixed.
		/// </summary>
		public string FixedStationHead
		{
			get
			{
				switch (StationHead)
				{
					case StationHead.Standard:
						return (string)NetworkScenario.MaterialNumber;

					case StationHead.StandardControl:
					case StationHead.PLCnextControl:
						return (string)ControllerScenario.MaterialNumber;

					default:
						return null;
				}
			}
			set
			{
				if (value != FixedStationHead)
				{
					// Null or empty releases the fixation; any other value must be a bus coupler
					// or controller, else FixStationHead throws.
					if (string.IsNullOrEmpty(value))
					{
						UnfixStationHead();
					}
					else
					{
						FixStationHead(value);
					}
				}
			}
		}

		/// <summary>
		/// Planning.Scenarios keeps the network, local bus and controller scenarios at indexes 0, 1
		/// and 2, as inserted by the Create methods; the casts rely on that order, and each getter
		/// yields null only while the list is shorter.
		/// </summary>
		public IFieldBusFeature NetworkScenario => Scenarios.Count > 0 ? (IFieldBusFeature)Scenarios[0] : null;

		public ILocalBusFeature LocalBusScenario =>	Scenarios.Count > 1 ? (ILocalBusFeature)Scenarios[1] : null;

		public IControllerFeature ControllerScenario =>	Scenarios.Count > 2 ? (IControllerFeature)Scenarios[2] : null;

		/// <summary>
		/// Unlike the three fixed scenarios, the extension bus scenario is found by type because it
		/// exists only for PLCnext heads.
		/// </summary>
		public IExtensionBusFeature ExtensionBusScenario
			=> Station.Scenarios().OfType<IExtensionBusFeature>().FirstOrDefault();

		public IEnumerable<string> ExtensionScenarios =>
			ExtensionBusScenario?.ExtensionFeatures.SelectedValues<string>() ?? Enumerable.Empty<string>();

		/// <summary>
		/// Create before Update: the Update methods read the scenarios by index and would fail on a
		/// list without them.
		/// </summary>
		public override void Initialize(IProfile profile)
		{
			CreateNetworkScenario();
			CreateLocalBusScenario();
			CreateControllerScenario();
			UpdateNetworkScenario(profile.StationHead, profile.Network);
			UpdateLocalBusScenario(profile.StationHead);
			UpdateControllerScenario(profile.StationHead, profile.ProgrammingSystem);
		}

		public override void Initialize(IStationPlanner referenceStation)
		{
			CreateNetworkScenario();
			CreateLocalBusScenario();
			CreateControllerScenario();

			// The reference must also be an IP20StationPlanner; any other planner makes this cast
			// throw.
			var reference = (IP20StationPlanner)referenceStation;
			UpdateNetworkScenario(reference.StationHead, reference.Network);
			UpdateLocalBusScenario(reference.StationHead);
			// Passing the reference's extensions copies them, while a null list would keep this
			// station's current selection.
			UpdateControllerScenario(reference.StationHead, reference.ProgrammingSystem, null,
				reference.ExtensionScenarios.ToList());
		}

		public void UpdateOnDeviceAdded(IDevice device)
		{
			if (device == null)
			{
				throw new ArgumentNullException(nameof(device));
			}

			// The first bus coupler or controller added decides the head of a station still in
			// Unknown state; later devices never change it.
			if (StationHead == StationHead.Unknown)
			{
				if (device.Class == DeviceClass.BusCoupler)
				{
					StationHead = StationHead.Standard;
				}
				else if (device.Class == DeviceClass.Controller)
				{
					// Single throws unless the controller device has exactly one controller
					// feature.
					var controllerFeature = device.Features.OfType<IControllerFeature>().Single();
					StationHead = controllerFeature.ControlSystem.Value
						== "PLCnextControl" ? StationHead.PLCnextControl : StationHead.StandardControl;
				}
			}

			// The device is linked only to system scenarios that currently have instances; cleared
			// scenarios stay unlinked.
			foreach (IAttributeBlock scenario in Station.SystemScenarios())
			{
				if (scenario.Instances.Count > 0)
				{
					device.Link(scenario, false);
				}
			}
		}

		public override IEnumerable<IList<IAttributeBlock>> GetDeviceSections()
		{
			return new DeviceSectionBuilder(Station).Build();
		}

		/// <summary>
		/// Adds each system scenario with instances to the group, creating an ensemble on first
		/// sight, and marks the scenarios sharing a device as product relevant to each other.
		/// </summary>
		public override void ConcentrateStationPlanning(IDictionary<IAttributeBlock, ScenarioEnsemble> group)
		{
			var networkScenario = NetworkScenario;
			var localBusScenario = LocalBusScenario;
			var controllerScenario = ControllerScenario;
			var extensionBusScenario = ExtensionBusScenario;

			// The network, local bus and controller scenarios are read without null checks, so
			// this must run only after Initialize.
			if (networkScenario.Instances.Count > 0)
			{
				// Add bus scenario
				ScenarioEnsemble ensemble;
				if (!group.TryGetValue(networkScenario, out ensemble))
				{
					ensemble = new ScenarioEnsemble(networkScenario);
					group.Add(networkScenario, ensemble);
				}
				else
				{
					ensemble.Add(networkScenario);
				}

				// Determine relation to controller and local bus
				// bus - controller relation
				if (controllerScenario.Instances.Count > 0 && OnSameDevice(networkScenario, controllerScenario))
				{
					// There is only one networkScenario and only one controllerScenario
					ensemble.AddProductRelevantScenario(controllerScenario);
				}
				// bus - local bus relation
				if (localBusScenario.Instances.Count > 0 && OnSameDevice(networkScenario, localBusScenario))
				{
					// There is only one networkScenario and only one localBusScenario
					ensemble.AddProductRelevantScenario(localBusScenario);
				}
			}

			if (localBusScenario.Instances.Count > 0)
			{
				ScenarioEnsemble ensemble;
				if (!group.TryGetValue(localBusScenario, out ensemble))
				{
					ensemble = new ScenarioEnsemble(localBusScenario);
					group.Add(localBusScenario, ensemble);
				}
				else
				{
					ensemble.Add(localBusScenario);
				}

				// localBus - bus relation
				if (networkScenario.Instances.Count > 0 && OnSameDevice(localBusScenario, networkScenario))
				{
					// There is only one networkScenario and only one localBusScenario
					ensemble.AddProductRelevantScenario(networkScenario);
				}
				// localbus - controller relation
				if (controllerScenario.Instances.Count > 0 && OnSameDevice(localBusScenario, controllerScenario))
				{
					// There is only one controllerScenario and only one localBusScenario
					ensemble.AddProductRelevantScenario(controllerScenario);
				}
			}

			if (controllerScenario.Instances.Count > 0)
			{
				ScenarioEnsemble ensemble;
				if (!group.TryGetValue(controllerScenario, out ensemble))
				{
					ensemble = new ScenarioEnsemble(controllerScenario);
					group.Add(controllerScenario, ensemble);
				}
				else
				{
					ensemble.Add(controllerScenario);
				}

				// controller - bus relation
				if (networkScenario.Instances.Count > 0 && OnSameDevice(controllerScenario, networkScenario))
				{
					// There is only one networkScenario and only one controllerScenario
					ensemble.AddProductRelevantScenario(networkScenario);
				}
				// controller - local bus relation
				if (localBusScenario.Instances.Count > 0 && OnSameDevice(controllerScenario, localBusScenario))
				{
					// There is only one controllerScenario and only one localBusScenario
					ensemble.AddProductRelevantScenario(localBusScenario);
				}
			}

			if (extensionBusScenario != null && extensionBusScenario.Instances.Count > 0)
			{
				ScenarioEnsemble ensemble;
				if (!group.TryGetValue(extensionBusScenario, out ensemble))
				{
					ensemble = new ScenarioEnsemble(extensionBusScenario);
					group.Add(extensionBusScenario, ensemble);
				}
				else
				{
					ensemble.Add(extensionBusScenario);
				}

				// extension - controller relation
				if (controllerScenario.Instances.Count > 0 &&
				    OnSameDevice(extensionBusScenario, controllerScenario))
				{
					// There is only one controllerScenario
					group[controllerScenario].AddProductRelevantScenario(extensionBusScenario);
					ensemble.AddProductRelevantScenario(controllerScenario);
				}
				// extension - bus relation
				if (localBusScenario.Instances.Count > 0 && OnSameDevice(extensionBusScenario, localBusScenario))
				{
					// There is only one localBusScenario
					group[localBusScenario].AddProductRelevantScenario(extensionBusScenario);
					ensemble.AddProductRelevantScenario(localBusScenario);
				}
				// extension - extension scenario relation
				var extensionScenarios = Planning.Scenarios;
				foreach (var templateName in extensionBusScenario.ExtensionFeatures.SelectedValues<string>())
				{
					// First throws if a selected extension has no scenario in the planning;
					// PrepareStationScenario is what keeps them in step.
					var scenario = extensionScenarios.First(item => item.TemplateName() == templateName);
					if (scenario.Instances.Count > 0)
					{
						if (!group.TryGetValue(scenario, out ensemble))
						{
							ensemble = new ScenarioEnsemble(scenario);
							group.Add(scenario, ensemble);
						}
						else
						{
							ensemble.Add(scenario);
						}
					}
				}
			}
		}

		public override bool CanDelete(IAttributeBlock scenario)
		{
			if (scenario == null)
			{
				throw new ArgumentNullException(nameof(scenario));
			}

			// The NetworkScenario, LocalBusScenario and ControllerScenario can be removed as far as
			// the station is not empty. They will be created on demand.
			return
				scenario.PlanningType == PlanningType.Variant
				|| (!NetworkScenario.Equals(scenario) && !LocalBusScenario.Equals(scenario) && !ControllerScenario.Equals(scenario));
		}

		public override void ReleaseListChanged()
		{
			Update();
		}

		public override void PriceListChanged()
		{
			Update();
		}

		protected override void ImportDeviceSystemFeatures(IMaterial device)
		{
			if (device.GetDeviceClass() == DeviceClass.BusCoupler || device.GetDeviceClass() == DeviceClass.Controller)
			{
				FixStationHead(device.MaterialNumber);
			}
		}

		protected override void Reset(IAttributeBlock scenario)
		{
			// Signal groups are reset member by member; other scenarios other than safety bridge
			// I/O are left as they are.
			if (scenario.InterfaceType == AttributeBlockTypes.SignalGroup)
			{
				((ISignalGroup)scenario).Scenarios.ForEach(Reset);
			}
			else if (scenario.IsSafetyBridgeIOScenario())
			{
				SafetyBridgePlanner.CleanSafetyBridgeScenario(scenario);
			}
		}

		protected AttributeValue<ProcessDataLength> GetSupportedProcessDataLengths(StationHead stationHead)
		{
			// Only head devices are considered, so the result reflects what the bus couplers or
			// controllers of the given head type offer.
			var filter = new ProductFilter(Station, new[]
			{
				DeviceClass.BusCoupler,
				DeviceClass.Controller
			});

			var processDataLengths =
				ProductRecommendation
					.SelectProducts(LocalBusScenario, filter)
					.Where(item => item.Material.StationHead() == stationHead)
					.Select(item => ((ILocalBusFeature)item.Feature).ProcessDataLength.Value)
					.ToList();

			// With no matching product the length is left open (DoNotCare) instead of being
			// restricted.
			if (!processDataLengths.Any())
			{
				return AttributeValue<ProcessDataLength>.DoNotCare;
			}

			// Takes the largest length found, e.g. products offering 64 and 512 give 512.
			return new AttributeValue<ProcessDataLength>(default, processDataLengths.Max());
		}

		protected virtual void PrepareIOScenario(IAttributeBlock scenario)
		{
			var kind = scenario.GetGroupingKind();
			
			if (kind == GroupingKind.Compound)
			{
				scenario.GetGrouping().ForEach(PrepareIOScenario);
			}
			else if (kind == GroupingKind.Combined)
			{
				// A combined potential distribution takes its ground current from the supply
				// feature if present, else from the digital output.
				if (scenario.InterfaceType == AttributeBlockTypes.PotentialDistributionFeature)
				{
					var grouping = scenario.GetGrouping().ToList();
					var potentialBasic = grouping.OfInterfaceType<IPeripheryGroundFeature>().FirstOrDefault();
					if (potentialBasic != null)
					{
						var potentialSupply = grouping.OfInterfaceType<IPeripherySupplyFeature>().FirstOrDefault();
						if (potentialSupply != null)
						{
							potentialBasic.PeripheryCurrent = potentialBasic.PeripheryCurrent.NewValue(potentialSupply.PeripheryCurrent.Value);
						}
						else
						{
							// First throws if the group has neither supply nor digital output
							// feature.
							var digitalOut = grouping.OfInterfaceType<IDigitalOutFeature>().First();
							// The factor 1000 scales the output current to the periphery current
							// unit, e.g. 0.5 becomes 500.
							potentialBasic.PeripheryCurrent = potentialBasic.PeripheryCurrent.NewValue(digitalOut.OutputCurrent.Value * 1000.0);
						}
					}
				}
			}
			else if (scenario.IsEncoderScenario())
			{
				PrepareEncoderScenario(scenario);
			}
			else if (scenario.IsSafetyBridgeIOScenario())
			{
				PrepareSafetyBridgeScenario(scenario);
			}
		}

		protected override void DeletingIOScenarios(IList<IAttributeBlock> scenarios)
		{
			foreach (var scenario in scenarios)
			{
				// Unassign from safetyBridgeIsland
				if (scenario.IsSafetyBridgeIOScenario())
				{
					// The scenario leaves its island before deletion so the island keeps no
					// assignment to a removed scenario.
					scenario.SafetyBridgeIsland()?.AssignedScenarios.Remove(scenario);
				}
			}
		}

		protected override void IOScenariosDeleted(IList<IAttributeBlock> deletedScenarios)
		{
			// Override if necessary
		}

		protected override void PreparingPlanning()
		{
			// Override if necessary
		}

		protected override void PreparingStationPlanning()
		{
			// Take snapshot to resolve collection modified exception.
			foreach (var scenario in Station.SystemScenarios().ToList())
			{
				PrepareStationScenario(scenario);
			}
		}

		protected override void StationPlanningPrepared()
		{
			// Override if necessary
		}

		protected override void PreparingIOPlanning()
		{
			// Take snapshot to resolve collection modified exception.
			foreach (var scenario in Station.IOScenarios().ToList())
			{
				PrepareIOScenario(scenario);
			}
		}

		protected override void IOPlanningPrepared()
		{
			// Take snapshot to resolve collection modified exception.
			foreach (var logicScenario in Planning.Scenarios.Where(scenario => scenario.IsSafetyBridgeLogicScenario()).ToList())
			{
				UpdateAssignmentOfSBTLogicScenarioToSBTIsland(logicScenario);
			}
		}

		protected override void PlanningPrepared()
		{
			// Set Aspect of unassigned scenarios to the construction.
			SetDefaultAspect(Planning.Scenarios);
		}

		private void PrepareStationScenario(IAttributeBlock scenario)
		{
			// Assign SafetyBridgeLogic scenario, which has no Aspect yet, to SafetyBridgeIsland
			if (scenario.IsSafetyBridgeLogicScenario() && scenario.Aspect == null)
			{
				AssignSBTLogicScenarioToSBTIsland(scenario);
			}

			// Keep the extension bus scenario and the extension scenarios consistent
			if (scenario.InterfaceType == AttributeBlockTypes.ExtensionBusFeature)
			{
				var extensionBusScenario = (IExtensionBusFeature)scenario;
				// Selected extension features of the extensionbus scenario
				var extensions = extensionBusScenario.ExtensionFeatures.SelectedValues<string>().ToHashSet();
				var scenariosInPlanning = Planning.Scenarios;
				IAttributeBlock previousExtensionScenario = extensionBusScenario;
				// Any PROFIsafe scenario in the planning forces the ProfiSafePLC extension on.
				if (scenariosInPlanning.Any(item => AttributeBlockTypes.IsProfiSafeScenario(item)) && !extensions.Contains("ProfiSafePLC"))
				{
					// Add ProfiSafe-PLC because there is already a PROFIsafe scenario in the planning
					extensionBusScenario.ExtensionFeatures =
						extensionBusScenario.ExtensionFeatures.NewValue("ProfiSafePLC");
					extensions.Add("ProfiSafePLC");
				}
				// Selected extensions need an extension bus instance to sit on.
				if (extensions.Count > 0 && extensionBusScenario.Instances.Count == 0)
				{
					// There is already at least one extension scenario. So there must also be an extensionBus
					// scenario for these extension scenarios
					extensionBusScenario.AddInstance();
				}
				// Walks all possible extension values: selected ones are created if absent and
				// chained after the previous one, unselected ones are deleted if present.
				foreach (var templateName in extensionBusScenario.ExtensionFeatures.Values)
				{
					// Find existing extension scenario
					IAttributeBlock extensionScenario = scenariosInPlanning.FirstOrDefault(item => item.TemplateName() == templateName);
					if (extensions.Contains(templateName))
					{
						// Add extension scenario if not existing
						if (extensionScenario == null)
						{
							IAttributeBlock template = ProductRecommendation.GetScenarioTemplate(templateName,
								IOSystem: Station.IOSystem());
							// Appending after the previous extension keeps the extensions in the
							// order of the values list.
							extensionScenario = Add(template, 1, previousExtensionScenario, InsertPosition.Append);
						}
						previousExtensionScenario = extensionScenario;
					}
					else if (extensionScenario != null)
					{
						// The selected extension scenario is no longer inside the extension bus scenario. So
						// delete the extension scenario
						Delete(extensionScenario);
					}
				}
			}
		}

		private void AssignSBTLogicScenarioToSBTIsland(IAttributeBlock scenario)
		{
			// Search for matching unassigned SBT-Island (unsafe if the island does exist, but has the wrong system)
			IApp liveIsland = null;
			// Takes the first island with no logic scenario whose system equals or supports the
			// scenario's system.
			foreach (var island in plant.SafetyBridgeIslands())
			{
				// Island is unassigned and system matches scenario system or belongs to system of scenario
				if (island.SafetyBridgeLogicScenario() == null && (island.SafetyBridgeSystem() == scenario.SafetyBridgeSystem() || island.SupportsSafetyBridgeSystem(scenario.SafetyBridgeSystem())))
				{
					liveIsland = island;
					break;
				}
			}
			// Create corresponding new SBT-Island if no match occur
			if (liveIsland == null)
			{
				liveIsland = SafetyBridgePlanner.CreateSafetyBridgeIsland(plant, scenario.SafetyBridgeSystem());
			}

			// Assign live-island to the logic scenario as dead link.
			scenario.Aspect = liveIsland;
			// Assign live-island to the logic scenario also via number for reuse and readability (name of island can be adapted by the user).
			SafetyBridgePlanner.SafetyBridgeIslandNumber(scenario, liveIsland.SafetyBridgeIslandNumber());
		}

		private void UpdateAssignmentOfSBTLogicScenarioToSBTIsland(IAttributeBlock scenario)
		{
			var island = (IApp)scenario.Aspect;
			// A logic scenario without island, or one no assigned scenario points to as its safety
			// logic, is removed from the planning and put into the recycler.
			if (island == null || !island.AssignedScenarios.Any(item => scenario.Equals(item.SafetyLogicScenario())))
			{
				scenario.Unlink();
				island?.AssignedScenarios.Remove(scenario);
				if (island != null)
				{
					island.ControlUnit = null;
				}
				Planning.Scenarios.Remove(scenario);
				Station.Recycler.Add(scenario);
			}
		}

		/// <summary>
		/// Select any encoder supply voltage found in an available scenario product relation.
		/// </summary>
		/// <param name="scenario">The encoder need which shall be satisfied.</param>
		/// <returns>Any encoder supply voltage which is supported by any available product.</returns>
		private DefaultVoltage SelectAnyEncoderSupplyVoltage(IEncoderFeature scenario)
		{
			var filter = new ProductFilter(Station);
			var products = ProductRecommendation.SelectProducts(scenario, filter).ToList();

			// Zero is skipped as it is not a valid supply voltage.
			foreach (var supplyVoltage in scenario.EncoderSupplyVoltage.Values.Where(v => v != 0))
			{
				// Returns the first non-zero value that a product fitting the scenario supports,
				// and throws when none does.
				if (products.Any(item => item.Feature is IEncoderFeature feature && feature.EncoderSupplyVoltage.Contains(supplyVoltage)))
				{
					return supplyVoltage;
				}
			}

			throw new ToolException(UriHelper.CreateUri(Station), Messages.NoProductCouldBeDeterminedForSignal,
				scenario.ToString(CultureInfo.CurrentUICulture), Station.StationName());
		}


		/// <summary>
		/// Encoder scenario which receive their supply voltage from the I/O module do not contain a
		/// valid encoder supply voltage. We pick any (i.e. the first found) value as a preparation step.
		/// </summary>
		/// <param name="scenario">The encoder need which shall be initialized.</param>
		private void PrepareEncoderScenario(IAttributeBlock scenario)
		{
			// Since EncoderSupplyVoltage is a multi attribute, the default value is supported even
			// if no product supplies it. But we need that the value is supported by any product.
			// So we must first select any value which is supported by any product.
			var encoderScenario = (IEncoderFeature)scenario;
			// Zero means no voltage chosen yet; any other value is kept.
			DefaultVoltage value = encoderScenario.EncoderSupplyVoltage.Value == 0
				? SelectAnyEncoderSupplyVoltage(encoderScenario)
				: encoderScenario.EncoderSupplyVoltage.Value;

			// Zero is also dropped from the allowed values so it cannot be selected again.
			encoderScenario.EncoderSupplyVoltage = new AttributeValue<DefaultVoltage>(value,
				encoderScenario.EncoderSupplyVoltage.Values.Where(item => item != 0));
		}


		private void PrepareSafetyBridgeScenario(IAttributeBlock scenario)
		{
			SafetyBridgeSystem safetyBridgeSystem = scenario.SafetyBridgeSystem();
			// Without a known system the number is forced to 0, which then goes through
			// AssignToIsland.
			int assignedIslandNumber = (safetyBridgeSystem != SafetyBridgeSystem.Unknown) ? scenario.SafetyBridgeIslandNumber() : 0;
			if (SafetyBridgeExpert.IsValidIslandNumber(assignedIslandNumber))
			{
				scenario.Aspect = ValidateIslandAssignment(scenario, safetyBridgeSystem, assignedIslandNumber);
			}
			else
			{
				var island = AssignToIsland(scenario, safetyBridgeSystem);
				scenario.Aspect = island;
				SafetyBridgePlanner.SafetyBridgeIslandNumber(scenario, island.SafetyBridgeIslandNumber());
			}

			// A SafetyBridgeDOFeature without material number is not bound to a safety logic
			if (scenario.InterfaceType == AttributeBlockTypes.SafetyBridgeDOFeature && scenario.IsBoundToSafetyLogic())
			{
				// A safety bridge DO without material number loses its safety logic binding.
				if (string.IsNullOrEmpty(scenario.MaterialNumber.Value))
				{
					scenario.IsBoundToSafetyLogic(false);
					scenario.SafetyLogicScenario(null);
				}
			}
		}

		/// <summary>
		/// Assign safety scenario to SBT-Island
		/// </summary>
		/// <param name="scenario"></param>
		/// <param name="system"></param>
		private IApp AssignToIsland(IAttributeBlock scenario, SafetyBridgeSystem system)
		{
			IApp island;
			// Bound scenarios share the island of their logic scenario; a missing logic scenario
			// is created and placed on a free island of the same system, or a new one.
			if (scenario.IsBoundToSafetyLogic())
			{
				IControllerFeature safetyBridgeLogicScenario = scenario.SafetyLogicScenario();
				if (safetyBridgeLogicScenario != null)
				{
					island = (IApp)safetyBridgeLogicScenario.Aspect;
				}
				else
				{
					// Create logic scenario and assign it to an unassigned island of the same system
					IAttributeBlock liveTemplate = ProductRecommendation.GetScenarioTemplate(system.ToString(), IOSystem: Station.IOSystem());
					safetyBridgeLogicScenario = (IControllerFeature)Add(liveTemplate, 1);
					scenario.SafetyLogicScenario(safetyBridgeLogicScenario);
					island = plant.SafetyBridgeIslands()
						.FirstOrDefault(item => item.SafetyBridgeLogicScenario() == null && item.SafetyBridgeSystem() == system)
						?? SafetyBridgePlanner.CreateSafetyBridgeIsland(plant, system);

					safetyBridgeLogicScenario.Aspect = island;
					SafetyBridgePlanner.SafetyBridgeIslandNumber(safetyBridgeLogicScenario, island.SafetyBridgeIslandNumber());
				}
			}
			else
			{
				// Try to find corresponding SafetyIsland (Aspect of Scenario)
				if (system == SafetyBridgeSystem.Unknown)
				{
					// Get last island the scenario can be assigned to
					(island, system) = DetermineSafetyBridgeSystem(scenario);
					SafetyBridgePlanner.SafetyBridgeSystem(scenario, system);
				}
				else
				{
					// get corresponding SBT-Island with support for this safetySystem and empty safetyScenario slot
					island = plant.SafetyBridgeIslands().LastOrDefault(item => SafetyBridgePlanner.CanAddSatellite(item, system,1));
				}

				// Create scenario and assign to island if no free solution is available
				if (island == null)
				{
					island = SafetyBridgePlanner.CreateSafetyBridgeIsland(plant, system);
				}

				// scenario hase no safetyScenario. Therefore, set property for no safety support
				scenario.SafetyLogicScenario(null);
			}
			return island;
		}

		/// <summary>
		/// Validate whether a SafetyBridgeIOScenario is correctly assigned to an island.
		/// </summary>
		/// <param name="scenario"></param>
		/// <param name="system"></param>
		/// <param name="safetyBridgeIslandNumber"></param>
		/// <returns></returns>
		private IApp ValidateIslandAssignment(IAttributeBlock scenario, SafetyBridgeSystem system, int safetyBridgeIslandNumber)
		{
			// validate existing assignment
			IApp island;
			// A number that matches an existing island is checked against it; any other number
			// creates a new island with that number.
			if (plant.TryGetSafetyBridgeIsland(safetyBridgeIslandNumber, out island))
			{
				if (scenario.IsBoundToSafetyLogic())
				{
					IControllerFeature safetyScenario = scenario.SafetyLogicScenario();
					IControllerFeature safetyScenarioAssignedToIsland = island.SafetyBridgeLogicScenario();
					// No safetySceanario is assigned to island yet (weak link)
					if (safetyScenarioAssignedToIsland is null)
					{
						if (safetyScenario is not null)
						{
							// Remove assignment to unusable island (link to variant scenario only)
							safetyScenario.Aspect = null;
						}
						else
						{
							// create logic scenario for SafetyBridgeSatellites
							IAttributeBlock liveTemplate = ProductRecommendation.GetScenarioTemplate(system.ToString(), IOSystem: Station.IOSystem());
							safetyScenario = (IControllerFeature)Add(liveTemplate, 1);
							scenario.SafetyLogicScenario(safetyScenario);
						}
						// set weak link
						safetyScenario.Aspect = island;
						SafetyBridgePlanner.SafetyBridgeIslandNumber(safetyScenario, safetyBridgeIslandNumber);
					}
					// New SBT scenario on already used island (island with var or physical link)
					else
					{
						// Unlink variant scenario from Island
						if (!safetyScenarioAssignedToIsland.Equals(safetyScenario))
						{
							scenario.SafetyLogicScenario(safetyScenarioAssignedToIsland);
							safetyScenario?.Unlink();
							safetyScenario?.Delete();
						}
					}
					// update SystemType of island if necessary
					if (island.SafetyBridgeSystem() != system)
					{
						// Update is safe since the island had no SBT-Scenario.
						SafetyBridgePlanner.SafetyBridgeSystem(island, system);
					}
				}
				// Valid safetyBridgeIslandNumber but scenario has no safety part
				else
				{
					scenario.SafetyLogicScenario(null);
					if (island.SafetyBridgeSystem() != system)
					{
						// Update is safe if scenario is a placeholder without any gateway communication.
						SafetyBridgePlanner.SafetyBridgeSystem(scenario, island.SafetyBridgeSystem());
					}
				}
			}
			// Invalid safetyBridgeIslandNumber
			else
			{
				// Island number does not match any current SBT-island
				island = SafetyBridgePlanner.CreateSafetyBridgeIsland(
					plant,
					scenario.SafetyBridgeSystem(),
					safetyBridgeIslandNumber);

				if (scenario.IsBoundToSafetyLogic())
				{
					IControllerFeature safetyScenario = scenario.SafetyLogicScenario();
					if (safetyScenario is null)
					{
						IAttributeBlock liveTemplate = ProductRecommendation.GetScenarioTemplate(system.ToString(), IOSystem: Station.IOSystem());
						safetyScenario = (IControllerFeature)Add(liveTemplate, 1);
						scenario.SafetyLogicScenario(safetyScenario);
					}
					else
					{
						// Remove assignment to unusable island (link to variant scenario only)
						safetyScenario.Aspect = null;
					}
					// set weak link
					safetyScenario.Aspect = island;
					SafetyBridgePlanner.SafetyBridgeIslandNumber(safetyScenario, safetyBridgeIslandNumber);
				}
			}
			return island;
		}

		private (IApp, SafetyBridgeSystem) DetermineSafetyBridgeSystem(IAttributeBlock scenario)
		{
			var systems = scenario.SupportedSafetyBridgeSystems().ToList();
			// systems[0] throws if the scenario reports no supported system.
			var defaultSystem = systems[0];
			IApp island = null;
			foreach (var supportedSystem in systems)
			{
				island = plant.SafetyBridgeIslands()
					.LastOrDefault(item => SafetyBridgePlanner.CanAddSatellite(item, supportedSystem,1));
				if (island != null)
				{
					defaultSystem = supportedSystem;
					break;
				}
			}
			return (island, defaultSystem);
		}

		private void CreateNetworkScenario()
		{
			var scenarios = Planning.Scenarios;

			if (!scenarios.TryGetDomainObject("NetworkScenario", out IFieldBusFeature _))
			{
				// Inserting at index 0 puts the network scenario where NetworkScenario reads it;
				// must run before the local bus and controller scenarios are created.
				var scenario = Document.CreateObject<IFieldBusFeature>("NetworkScenario");
				scenarios.Insert(0, scenario);
			}
		}

		private void CreateLocalBusScenario()
		{
			var scenarios = Planning.Scenarios;

			if (!scenarios.TryGetDomainObject("LocalBusScenario", out ILocalBusFeature _))
			{
				var scenario = Document.CreateObject<ILocalBusFeature>("LocalBusScenario");
				// Index 1 matches LocalBusScenario; this only holds if the network scenario
				// already sits at index 0.
				scenarios.Insert(1, scenario);
			}
		}

		private void CreateControllerScenario()
		{
			var scenarios = Planning.Scenarios;
			if (!scenarios.TryGetDomainObject("ControllerScenario", out IControllerFeature scenario))
			{
				scenario = Document.CreateObject<IControllerFeature>("ControllerScenario");
				scenario.TemplateName(string.Empty);
				// Index 2 matches ControllerScenario; the order in Initialize (network, local bus,
				// controller) keeps the three indexes consistent.
				scenarios.Insert(2, scenario);
			}

			// Whether the scenario is new or found, its controller attributes are reset to
			// DoNotCare so a later UpdateControllerScenario starts from a neutral state.
			using (scenario.Attribution())
			{
				scenario.ControlSystem = AttributeValue<string>.DoNotCare;
				scenario.ProgrammingSystem = AttributeValue<string>.DoNotCare;
				scenario.MaterialNumber = AttributeValue<string>.DoNotCare;
				scenario.ProductFamily = AttributeValue<string>.DoNotCare;
			}
		}

		private void UpdateNetworkScenario(StationHead stationHead, NetworkSpecification network, string materialNumber = null)
		{
			if (stationHead == StationHead.Standard)
			{
				var template = ProductRecommendation.GetScenarioTemplate(network.ToString(), materialNumber, IOSystem);
				using (NetworkScenario.Attribution())
				{
					NetworkScenario.InitFrom(template);
				}

				if (NetworkScenario.Instances.Count == 0)
				{
					NetworkScenario.AddInstance();
				}
			}
			else
			{
				NetworkScenario.TemplateName(string.Empty);
				NetworkScenario.Specification = AttributeValue<NetworkSpecification>.DoNotCare;
				NetworkScenario.MaterialNumber = AttributeValue<string>.DoNotCare;
				NetworkScenario.ProductFamily = AttributeValue<string>.DoNotCare;
				// Casting -1 sets a value outside the enum, unlike the DoNotCare used for the
				// other attributes.
				NetworkScenario.BusCoupler = new AttributeValue<NetworkSpecification>((NetworkSpecification)(-1));
				NetworkScenario.Medium = AttributeValue<TransmissionMedium>.DoNotCare;
				NetworkScenario.TransmissionSpeed = AttributeValue<double>.DoNotCare;
				NetworkScenario.Role = AttributeValue<CommunicationRole>.DoNotCare;

				// Without a bus coupler head the network scenario is emptied: unlinked and without
				// instances, so it takes no part in product selection.
				NetworkScenario.Unlink();
				NetworkScenario.Instances.Clear();
			}

			UpdatingNetworkScenario(stationHead);
		}

		private void UpdateLocalBusScenario(StationHead stationHead, string materialNumber = null)
		{
			// The safety bridge reset only acts on signal groups or safety bridge I/O, so it
			// leaves a local bus scenario unchanged.
			Reset(LocalBusScenario);
			IAttributeBlock template = ProductRecommendation.GetScenarioTemplate(LocalBusSpecification.ToString(), materialNumber, IOSystem);
			using (LocalBusScenario.Attribution())
			{
				LocalBusScenario.InitFrom(template);
			}

			// Unknown head clears the local bus instances; every other head, including None, gets
			// one instance.
			if (stationHead != StationHead.Unknown)
			{
				if (LocalBusScenario.Instances.Count == 0)
				{
					LocalBusScenario.AddInstance();
				}
			}
			else
			{
				LocalBusScenario.Unlink();
				LocalBusScenario.Instances.Clear();
			}

			UpdatingLocalBusScenario(stationHead);
		}

		private void UpdateControllerScenario(StationHead stationHead, string programmingSystem, string materialNumber = null, List<string> extensionScenarios = null)
		{
			IControllerFeature controller = ControllerScenario;
			IAttributeBlock template;
			if (stationHead == StationHead.StandardControl || stationHead == StationHead.PLCnextControl)
			{
				template = ProductRecommendation.GetScenarioTemplate(stationHead.ToString(), materialNumber, IOSystem);
				Reset(controller);
				using (ControllerScenario.Attribution())
				{
					ControllerScenario.InitFrom(template);
				}
				if (controller.Instances.Count == 0)
				{
					controller.AddInstance();
				}
				// Set programming system to given value because multiple possible.
				if (controller.ProgrammingSystem.Contains(programmingSystem))
				{
					controller.ProgrammingSystem = controller.ProgrammingSystem.NewValue(programmingSystem);
				}
			}
			else
			{
				using (controller.Attribution())
				{
					controller.ProgrammingSystem = AttributeValue<string>.DoNotCare;
					controller.ControlSystem = AttributeValue<string>.DoNotCare;
					controller.MaterialNumber = AttributeValue<string>.DoNotCare;
					controller.ProductFamily = AttributeValue<string>.DoNotCare;
				}
				controller.TemplateName(string.Empty);
				controller.Unlink();
				controller.Instances.Clear();
			}
			// Runs for every head so a PLCnext head gets an extension bus and any other head loses
			// it.
			UpdateExtensionBusScenario(stationHead, extensionScenarios);
		}

		private void UpdateExtensionBusScenario(StationHead stationHead, List<string> extensionScenarios)
		{
			var extensionBusScenario = ExtensionBusScenario;
			if (stationHead == StationHead.PLCnextControl)
			{
				if (extensionBusScenario == null)
				{
					extensionBusScenario = CreateExtensionBusScenario();
				}
				else
				{
					// With no list given, the current selection is saved before the reset wipes
					// it.
					if (extensionScenarios == null)
					{
						extensionScenarios = extensionBusScenario.ExtensionFeatures.SelectedValues<string>().ToList();
					}
					ResetExtensionBusScenario(extensionBusScenario);
				}
				// Set extension scenario values to given value because multiple possible.
				if (extensionScenarios != null)
				{
					foreach (var scenario in extensionScenarios)
					{
						// Warning for unsupported extension scenarios
						if (!extensionBusScenario.ExtensionFeatures.Contains(scenario))
						{
							NotificationHandler.Post(UriHelper.CreateUri(Station), "PLCExtensionNotAvailable",
								ValueStrings.GetString(scenario), Station.StationName(), ValueStrings.GetString(IOSystem));
						}
						else
						{
							// Each supported extension is added to the selected values;
							// unsupported ones only post a warning.
							ExtensionBusScenario.ExtensionFeatures =
								ExtensionBusScenario.ExtensionFeatures.NewValue(scenario);
						}
					}
				}
			}
			else
			{
				if (extensionBusScenario != null)
				{
					extensionBusScenario.Unlink();
					extensionBusScenario.Delete();
				}
			}
		}

		#region Validate scenarios

		private void Update()
		{
			var oldFixedStationHead = FixedStationHead;
			// A fixed device no longer among the local bus products is released, with a notice.
			if (!string.IsNullOrEmpty(oldFixedStationHead) && !IsStationHeadFixationValid(LocalBusScenario, new ProductFilter(Station)))
			{
				UnfixStationHead();
				NotificationHandler.Post("StationHeadFixationRemoved",
					ProductRecommendation.GetMaterial(oldFixedStationHead), Station.StationName());
			}

			// Any head but None needs at least one local bus product, else planning stops with an
			// error.
			if (StationHead != StationHead.None && !AnyProductAvailable(LocalBusScenario))
			{
				throw new ToolException(UriHelper.CreateUri(Station), "NoProductCouldBeDeterminedForCurrentStationSettings", Station.StationName());
			}

			// Now update all I/O scenarios which are in variant mode.
			foreach (var primitive in Planning.GetPrimitives().Where(item => item.PlanningType == PlanningType.Variant))
			{
				// Warning to user for non-availiable scenarios
				UpdateIOScenario(primitive, new ProductFilter(Station), DeviceApproveProvider.GetDeviceApprove(Station));
			}
		}

		private bool IsStationHeadFixationValid(IAttributeBlock scenario, ProductFilter filter)
		{
			bool isValid = true;
			if (scenario.Instances.Count > 0)
			{
				var products = ProductRecommendation.SelectProducts(scenario, filter)
					.Select(pair => pair.Material.MaterialNumber).ToList();
				// No products at all leaves the fixation valid; AnyProductAvailable reports that
				// case.
				if (products.Count > 0)
				{
					string materialNumber = scenario.MaterialNumber.Value;
					if (!string.IsNullOrEmpty(materialNumber) && !products.Contains(materialNumber))
					{
						isValid = false;
					}
				}
			}

			return isValid;
		}

		private bool AnyProductAvailable(IAttributeBlock scenario)
		{
			var filter = new ProductFilter(Station);
			return ProductRecommendation.SelectProducts(scenario, filter)
				.Select(pair => pair.Material.MaterialNumber)
				.Any();
		}

		/// <summary>
		/// Check if a specific signals refers to a non available I/O terminal. If necessary, try
		/// to replace this signal; otherwise, generate a warning to the user.
		/// </summary>
		/// <param name="scenario">The signal to verify.</param>
		/// <param name="filter">The product filter style to use.</param>
		/// <param name="deviceApprove">The device approve style to use. Use <c>null</c> to disable the device approve.</param>
		private void UpdateIOScenario(IAttributeBlock scenario, ProductFilter filter, IDeviceApprove deviceApprove)
		{
			// Collect the material numbers of all I/O modules which can handle this scenario
			var products = ProductRecommendation.SelectProducts(scenario, filter, deviceApprove)
				.Select(r => r.Material.MaterialNumber).ToList();

			string materialNumber = scenario.MaterialNumber.Value;
			// Check if that signal refers to a non available product; generate a corresponding warning.
			if (!string.IsNullOrEmpty(materialNumber) && !products.Contains(materialNumber))
			{
				if (TryConvertToCommonScenario(scenario))
				{
					PrepareScenario(scenario);
					NotificationHandler.Post("DeviceBindingRemoved",
						ProductRecommendation.GetMaterial(materialNumber),
						scenario.ToString(CultureInfo.CurrentUICulture), Station.StationName());
				}
				else
				{
					throw new ToolException("Device binding cannot be removed.");
				}
			}

			// Check if any product is available
			if (products.Count == 0)
			{
				// First try to find a new similar signal
				IAttributeBlock newScenario = new Replacement(Planning.IOSystem, ProductRecommendation, filter, deviceApprove).FindReplacingScenario(scenario);
				if (newScenario != null)
				{
					bool isChanged = scenario.TemplateName() != newScenario.TemplateName();

					// A snapshot of the old values feeds the notices after InitFrom overwrites the
					// scenario.
					var oldScenario = new AttributeBlockMock(scenario);

					using (scenario.Attribution())
					{
						// If the template changes, the scenario is passed as the source of values
						// to carry over; otherwise the replacement's values are taken plainly.
						scenario.InitFrom(newScenario, isChanged ? scenario : null);
					}

					if (oldScenario.TemplateName() != scenario.TemplateName())
					{
						NotificationHandler.Post("SignalReplacedStationSettingsChanged",
							ProductRecommendation.GetSignalType(Planning.IOSystem, oldScenario.Category, null).LongName(),
							oldScenario.Description(),
							ProductRecommendation.GetSignalType(Planning.IOSystem, scenario.Category, null).LongName(),
							scenario.Description());
					}
					else if (isChanged)
					{
						NotificationHandler.Post("SignalResetStationSettingsChanged",
							ProductRecommendation.GetSignalType(Planning.IOSystem, oldScenario.Category, null).LongName(),
							oldScenario.Description());
					}
				}
				else
				{
					throw new ToolException(UriHelper.CreateUri(Station), "NoProductCouldBeDeterminedForSignal", 
						scenario.ToString(CultureInfo.CurrentUICulture), Station.StationName());
				}
			}
		}

		private bool TryConvertToCommonScenario(IAttributeBlock scenario)
		{
			bool isChanged = false;
			// Suitable I/O terminal was not found
			if (scenario.HasTemplateName())
			{
				// Try to get the template with the same id.
				var id = scenario.TemplateName();
				if (ProductRecommendation.TryGetScenarioTemplate(id, null, Planning.IOSystem, out IAttributeBlock next))
				{
					using (scenario.Attribution())
					{
						scenario.InitFrom(next);
					}
					isChanged = true;
				}
			}
			return isChanged;
		}

		#endregion

		/// <summary>
		/// Prepare signal which must be processed before pushing the values to the configuration
		/// variant activation.
		/// </summary>
		/// <param name="scenario">The signal to prepare.</param>
		/// <remarks>A random encoder supply voltage is selected which must not supplied in that configuration.</remarks>
		private void PrepareScenario(IAttributeBlock scenario)
		{
			// Since encoder supply voltage attribute could not supplied in some configurations we
			// must adjust the value if its not selectable.
			if (scenario.IsEncoderScenario())
			{
				var encoderScenario = (IEncoderFeature)scenario;
				DefaultVoltage value = encoderScenario.EncoderSupplyVoltage.Value == 0
					? SelectAnyEncoderSupplyVoltage(encoderScenario)
					: encoderScenario.EncoderSupplyVoltage.Value;

				UpdateScenario(encoderScenario, value);
			}
		}

		private static void UpdateScenario(IEncoderFeature scenario, DefaultVoltage value)
		{
			scenario.EncoderSupplyVoltage = new AttributeValue<DefaultVoltage>(value,
				scenario.EncoderSupplyVoltage.Values.Where(item => item != 0));
		}

		private IFieldBusFeature GetNetworkFeature(string materialNumber)
		{
			// Null or empty gives no network feature instead of a lookup.
			var stationHead = string.IsNullOrEmpty(materialNumber) ? null : ProductRecommendation.GetMaterial(materialNumber);
			IFieldBusFeature networkFeature = null;

			if (stationHead != null)
			{
				networkFeature = stationHead.GetFeatures().OfType<IFieldBusFeature>().SingleOrDefault();
			}

			return networkFeature;
		}

		private void FixStationHead(string materialNumber)
		{
			var material = ProductRecommendation.GetMaterial(materialNumber);

			if (material.GetDeviceClass() == DeviceClass.BusCoupler)
			{
				// First fix the station head.
				if (StationHead != StationHead.Standard)
				{
					throw new InvalidOperationException($"{material} is not a {StationHead} device.");
				}

				var networkFeature = material.GetFeatures().OfType<IFieldBusFeature>().SingleOrDefault();
				if (networkFeature != null)
				{
					UpdateNetworkScenario(StationHead, Network, materialNumber);
				}

				var localBusFeature = material.GetFeatures().OfType<ILocalBusFeature>().SingleOrDefault();
				if (localBusFeature != null)
				{
					UpdateLocalBusScenario(StationHead, materialNumber);
				}

				UpdateControllerScenario(StationHead, ProgrammingSystem);
			}
			else if (material.GetDeviceClass() == DeviceClass.Controller)
			{
				// Single throws unless the controller has exactly one controller feature.
				var controllerFeature = material.GetFeatures().OfType<IControllerFeature>().Single();
				var stationHead = controllerFeature.ControlSystem.Value
					== "PLCnextControl" ? StationHead.PLCnextControl : StationHead.StandardControl;
				if (StationHead != stationHead)
				{
					throw new InvalidOperationException($"{material} is not a {StationHead} device.");
				}

				UpdateNetworkScenario(StationHead, Network);

				var localBusFeature = material.GetFeatures().OfType<ILocalBusFeature>().SingleOrDefault();
				// The controller's local bus is used only if it matches this planner's local bus
				// specification.
				if (localBusFeature != null && LocalBusSpecification == localBusFeature.Specification)
				{
					UpdateLocalBusScenario(StationHead, materialNumber);
				}

				UpdateControllerScenario(StationHead, ProgrammingSystem, materialNumber);
			}
			else
			{
				throw new ArgumentException(materialNumber + " is not a bus coupler or controller.");
			}
		}

		private void UnfixStationHead()
		{
			if (!string.IsNullOrEmpty(FixedStationHead))
			{
				// Restores the local bus from its template to drop fixed values before the Update
				// methods run without a material number.
				IAttributeBlock localBusScenarioTemplate = ProductRecommendation.GetScenarioTemplate(LocalBusScenario.TemplateName(), IOSystem: Station.IOSystem());
				using (LocalBusScenario.Attribution())
				{
					LocalBusScenario.InitFrom(localBusScenarioTemplate);
				}
				UpdateNetworkScenario(StationHead, Network);
				UpdateLocalBusScenario(StationHead);
				UpdateControllerScenario(StationHead, ProgrammingSystem);
			}
		}

		private void SetDefaultAspect(IEnumerable<IAttributeBlock> scenarios)
		{
			IConstruction construction = Station.Construction();
			foreach (IAttributeBlock item in scenarios)
			{
				if (item.Aspect is null)
				{
					item.Aspect = construction;
				}
				// Nested groupings get the construction as well, at every level.
				if (item.GetGroupingKind() == GroupingKind.Combined || item.GetGroupingKind() == GroupingKind.Compound)
				{
					SetDefaultAspect(item.GetGrouping());
				}
			}
		}

		#region Extension bus scenario handling

		/// <summary>
		/// Creates a new extension bus scenario. This is only useful if a PLCnext control
		/// is planned and the controller feature is switched off.
		/// </summary>
		/// <returns></returns>
		private IExtensionBusFeature CreateExtensionBusScenario()
		{
			var scenarios = Planning.Scenarios;

			// A copy is inserted so the shared template from the recommendation is never changed
			// through the planning.
			var scenario = Document.Copy((IExtensionBusFeature)ProductRecommendation.GetScenarioTemplate("AxiolineFExtensionBus", null, IOSystem));
			// The extension bus scenario goes right after the controller scenario, so it never
			// shifts the three fixed scenarios at indexes 0 to 2.
			int controllerIndex = scenarios.IndexOf(ControllerScenario);
			scenarios.Insert(controllerIndex + 1, scenario);

			return scenario;
		}

		private void ResetExtensionBusScenario(IExtensionBusFeature scenario)
		{
			var template = (IExtensionBusFeature)ProductRecommendation.GetScenarioTemplate("AxiolineFExtensionBus", null, IOSystem);
			using (scenario.Attribution())
			{
				scenario.InitFrom(template);
			}
		}
		#endregion
	}

}
