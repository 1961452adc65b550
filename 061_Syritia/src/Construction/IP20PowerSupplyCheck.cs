using Syritia.Atom;
using Syritia.Common;
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.Planning;
using Syritia.Recommendation;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace Syritia.Construction
{
    public abstract class IP20PowerSupplyCheck : PowerSupplyCheck
    {
        private readonly IStationConstructorProvider stationConstructorProvider;

        protected IP20PowerSupplyCheck(IEquipmentArea station, IStationPlanner stationPlanner, IConstructor constructor, IStationConstructorProvider stationConstructorProvider, IProductRecommendation productRecommendation, INotificationHandler notificationHandler)
            : base(station, stationPlanner, constructor, productRecommendation, notificationHandler)
        {
            this.stationConstructorProvider = stationConstructorProvider;
        }

        /// <summary>
        /// Removes all inserted RE-Supply devices as these are automatically added again after a 
        /// check-run has been executed.
        /// </summary>
        /// <remarks>
        /// <para>
        /// Remove ReSupply Devices can't be used for this purpose as it removes features used for 
        /// device calculation. 
        /// If the device would be needed again by the user this would result in a wrong circuit 
        /// layout. 
        /// </para>
        /// </remarks>
        protected void RemoveAllReSupplyDevices()
        {
            // Devices are collected first and removed in one call after the loop. The loop also
            // runs over a ToList copy, so removals do not change the collection it walks.
            var toRemove = new List<IDevice>();
            IConstructionSection section = Station.MainSection();
            foreach (IDevice device in section.Devices.Where(d => d.Class == DeviceClass.PowerOut).ToList())
            {
                var scenarios = ((IMaterial)device).GetLinkedScenarios().OfType<IPowerInFeature>().ToList();
                if (scenarios.Count > 0)
                {
                    // Only devices whose scenarios are all automatic are removed. Any scenario
                    // placed by the user keeps the device.
                    if (scenarios.All(s => s.Context == ElectricalScenarioContext.Automatic))
                    {
                        // Unlinking before removal keeps the scenarios, so they can be used again
                        // in the next run.
                        Unlink(scenarios);
                        toRemove.Add(device);
                    }
                }
            }

            Station.Recycler.Add(stationConstructorProvider.GetStationConstructor(section)
                .Remove(toRemove, false));
        }

        /// <summary>
        /// This method searches for an invalid segment and tries to find positions for RE-Supply devices in the electrical segment.
        /// Adds a re-supply device if a device needs to be inserted.
        /// Repeats the search till no more invalid segments are found.
        /// </summary>
        /// <param name="tester">The info object that provides infos about RE-Supply devices in the electrical network.</param>
        /// <returns><c>true</c> if the electrical network circuit layout was changed, otherwise <c>false</c>.</returns>
        /// <exception cref="ToolException">Will be thrown if a segment is detected which can not be divided into smaller 
        /// segments or if no RE-Supply position can be calculated for the segment.</exception>
        protected bool UpdateReSupplyDevices(IElectricalNetworkTester tester)
        {
            bool circuitLayoutChanged = false;

            // Do as long as InvalidSegments are detected.
            for (ElectricalSegment invalidSegment = tester.InvalidSegment; invalidSegment != null; invalidSegment = tester.InvalidSegment)
            {
                SupplyDeviceSet deviceSet = tester.SupplyDeviceSet;
                var supplyScenarios = tester.ReSupplyScenarios;
                if (!CanReSupply(invalidSegment, deviceSet, out NotificationDescription reason))
                {
                    throw new ToolException(reason);
                }

                // Tuple with device and it's total current consumption.
                var tuples = GetDeviceConsumptionTuples(invalidSegment).ToList();
                // Each group's share is scaled from this segment's consumption, so the split points
                // depend on every group yielded by InitCurrentSupplies.
                var supplies = DetermineBalancedSupplies(InitCurrentSupplies(invalidSegment, supplyScenarios, deviceSet, tuples).ToList(), invalidSegment.TotalCurrentConsumption);

                ValidateExistingScenarios(supplyScenarios, supplies, deviceSet);

                // Calculate positions for RE-Supply devices.
                var newReSupplyPositions = GetReSupplyPositions(invalidSegment.Supply, supplies, tuples).ToList();

                // Insert or configure the RE-Supply devices
                if (newReSupplyPositions.Count == 0)
                {
                    OnNoReSupplyPositionFound(invalidSegment, tester);
                    // When no positions are found, the override decides what happens. The base
                    // version always throws, so the loop never runs again on an unchanged network.
                    break;
                }

                foreach (var device in newReSupplyPositions)
                {
                    // If a power in device was inserted during the last run because the segment was too heavily loaded,
                    // but the network is now balanced due to other network changes we want to use another device from the split instead of configuring it as power in.
                    if (TryUpdatePreviousReSupplyDevice(device, tester))
                    {
                        circuitLayoutChanged = true;
                        // An update to a previous device changes the network, so the other
                        // positions are dropped and computed again after Update.
                        break;
                    }

                    // Scenarios recycled from earlier runs are used before new ones, and null
                    // means none is left.
                    var scenario = tester.RecycleReSupplyScenario();
                    InsertReSupplyDevice(scenario, deviceSet, device);
                    circuitLayoutChanged = true;
                }

                tester.Update();
            }

            return circuitLayoutChanged;
        }

        /// <summary>
        /// Allows to modify a previously inserted RE-Supply device.
        /// </summary>
        /// <param name="leftSibling">The left sibling of an already inserted RE-Supply device.</param>
        /// <param name="reSupplyInfo">The info object to access the network tester and the recycled RE-Supply scenarios.</param>
        /// <returns><c>True</c> if a previous device was updated, otherwise false. Default returns false.</returns>
        protected virtual bool TryUpdatePreviousReSupplyDevice(IDevice leftSibling, IElectricalNetworkTester reSupplyInfo) => false;

        protected virtual void OnNoReSupplyPositionFound(ElectricalSegment invalidSegment, IElectricalNetworkTester tester)
        {
            if (invalidSegment != null)
            {
                throw new ToolException("SegmentCircuitCannotBeReSupplied", invalidSegment.Supply, invalidSegment.TotalCurrentConsumption, invalidSegment.CurrentSupply);
            }
            else
            {
                throw new ToolException(tester.Supply + " can not be re-supplied.");
            }
        }

        /// <summary>
        /// Filters the calculated positions for RE-Supply device. f.e. inserting a RE-Supply device between byte 
        /// modules on the process bus is not allowed.
        /// </summary>
        /// <param name="precedingDevice">Preceding device where the RE-Supply device is positioned.</param>
        /// <param name="supply">The electrical supply in which circuit the RE-Supply device has to be inserted.</param>
        /// <returns><c>True</c> if the position is valid, otherwise <c>false</c>.</returns>
        protected virtual bool IsValidPosition(IDevice precedingDevice, string supply) => true;

        protected virtual bool CanReSupply(ElectricalSegment segment, SupplyDeviceSet supplyDeviceSet, out NotificationDescription reason)
        {
            reason = null;
            bool canBeReSupplied = true;
            if (supplyDeviceSet.DefaultDevice == null)
            {
                reason = NotificationHelper.CreateError(UriHelper.CreateUri(Station), "NoPowerInDeviceAvailable", segment.Supply, Station.StationName());
                canBeReSupplied = false;
            }

            return canBeReSupplied;
        }

        /// <summary>
        /// Gets the device total current consumption tuples for the <paramref name="segment"/>.
        /// </summary>
        /// <param name="segment">The segment to get the tuples for.</param>
        /// <returns>An sequence of tuples, the device and the totla current consumption for this device.</returns>
        [SuppressMessage("Major Code Smell", "S3267:Loops should be simplified with \"LINQ\" expressions", Justification = "Using LINQ for the implementation of this method will make it less presentable here.")]
        protected virtual IEnumerable<(IDevice, double)> GetDeviceConsumptionTuples(ElectricalSegment segment)
        {
            foreach (IElectricalConsumer consumer in segment.OfType<IElectricalConsumer>())
            {
                yield return (consumer.ParentDevice, consumer.TotalCurrentConsumption());
            }
        }

        private static void ValidateExistingScenarios(IEnumerable<IPowerInFeature> existingScenarios, IList<(double, double)> balancedSupplies, SupplyDeviceSet supplyDeviceSet)
        {
            int j = 1; // Skip first valus which wasn't part of it.
            foreach (IPowerInFeature scenario in existingScenarios)
            {
                // Index 0 holds the initial supply of the segment, which has no re-supply
                // scenario, so scenarios line up with entries from index 1. A scenario is reset to
                // the default only when its group's balanced point exceeds that group's supply.
                if (j < balancedSupplies.Count && balancedSupplies[j].Item1 > balancedSupplies[j].Item2) // balancedSupplies[j].Item1 == old current supply, balancedSupplies[j].Item2 == new current supply
                {
                    using (scenario.Attribution())
                    {
                        scenario.InitFrom(supplyDeviceSet.DefaultPowerInScenario, scenario);
                    }
                }

                j++;
            }
        }

        private IMaterial InsertReSupplyDevice(IPowerInFeature scenario, SupplyDeviceSet selection, IDevice leftSibling)
        {
            IMaterial template;
            bool hasSpecialScenario;
            if (scenario != null)
            {
                template = CreatePowerInDevice(selection.SelectDevice(scenario) ?? selection.DefaultDevice, out hasSpecialScenario);
            }
            else
            {
                // When no scenario is recycled, an automatic default scenario is created, so
                // RemoveAllReSupplyDevices can clear the device again later.
                template = CreatePowerInDevice(selection.DefaultDevice, out hasSpecialScenario);
                var defaultScenario = ProductRecommendation.GetScenarioTemplate(selection.DefaultPowerInScenario.TemplateName(), null, Station.IOSystem());
                scenario = (IPowerInFeature)StationPlanner.Add(defaultScenario, 1);
                scenario.Context = ElectricalScenarioContext.Automatic;
                scenario.IsSection = false;
            }

            IEquipment insertedDevice = stationConstructorProvider.GetStationConstructor(leftSibling.Section).AddDevice(
                Constructor.CreateExemplar(template), leftSibling, MountingDirection.Right, scenario);

            // A notification is posted only for devices without a special scenario.
            if (!hasSpecialScenario)
            {
                string supplyList = string.Join(", ", ((IMaterial)insertedDevice).GetFeatures().OfType<IPowerInFeature>().Select(f => f.Supply.Value));
                NotificationHandler.Post(UriHelper.CreateUri(insertedDevice),
                    "PowerInDeviceAdded", supplyList, insertedDevice, Station);
            }

            return template;
        }

        /// <summary>
        /// Calculates the positions for the RE-Supply devices.
        /// we are using the total current consumption between the RE-Supply devices and devices in segments wihout RE-Supply devices
        /// to determine the positions for the potential RE-Supply devices.
        /// </summary>
        /// <param name="supply">The electrical supply of the segment that must be splitted.</param>
        /// <param name="balancedSupplies">The balanced positions of the new RE-Supply device, the position is the value on which the device must be inserted.
        /// The value is given in A.</param>
        /// <param name="tuples">The tuples for the device + total current consumption of a device.</param>
        [SuppressMessage("Minor Bug", "S3958:Make sure that this IEnumerable is enumerated.", Justification = "False positive because it is enumerated.")]
        private IEnumerable<IDevice> GetReSupplyPositions(string supply, IList<(double, double)> balancedSupplies, IList<(IDevice, double)> tuples)
        {
            int balancedSuppliesIndex = 0;
            // The balanced points give the running consumption at which the next split should
            // happen, not the supply each device delivers.
            double balancedSupply = balancedSupplies[balancedSuppliesIndex].Item1; // Supply calculated for the re supply device (i.e. the next re supply device)
            bool wasLastPositionValid = false;
            IDevice lastValidPosition = null;
            IDevice lastPosition = null;
            double consumption = 0;
            double currentConsumptionFromLastValidPosition = 0;
            foreach ((IDevice currentPosition, double currentConsumption) in tuples)
            {
                // Rounding to three decimals on every step keeps long sums of small currents from
                // drifting past the supply limit by a tiny fraction.
                consumption = Math.Round(currentConsumption + consumption, 3);
                if (IsValidPosition(currentPosition, supply))
                {
                    // A split is needed only once the running sum passes the balanced point of the
                    // current group, and only at a position IsValidPosition accepts.
                    if (consumption > balancedSupply)
                    {
                        // Coming back from a run of invalid positions, the split goes after the
                        // last valid device before that run. The count restarts from what the
                        // invalid run and this device consumed.
                        if (wasLastPositionValid)
                        {
                            if (lastValidPosition != null)
                            {
                                yield return lastValidPosition;

                                lastValidPosition = null;
                                consumption = Math.Round(currentConsumptionFromLastValidPosition + currentConsumption, 3);
                                // Once the balanced points are used up, the last point stays the
                                // limit for the rest of the segment.
                                if (++balancedSuppliesIndex < balancedSupplies.Count)
                                {
                                    balancedSupply = balancedSupplies[balancedSuppliesIndex].Item1;
                                }
                            }
                        }
                        else if (currentConsumption > 0)
                        {
                            // The new device goes after the previous position, and this device's
                            // consumption opens the next group.
                            yield return lastPosition;

                            consumption = currentConsumption;
                            if (++balancedSuppliesIndex < balancedSupplies.Count)
                            {
                                balancedSupply = balancedSupplies[balancedSuppliesIndex].Item1;
                            }
                        }
                    }

                    wasLastPositionValid = false;
                }
                else if (!wasLastPositionValid)
                {
                    // A position that is itself a supply for this circuit needs no re-supply
                    // placed after it.
                    lastValidPosition = IsSupply(lastPosition, supply) ? null : lastPosition;

                    wasLastPositionValid = true;
                    currentConsumptionFromLastValidPosition = currentConsumption;
                }
                else
                {
                    currentConsumptionFromLastValidPosition += currentConsumption;
                }

                lastPosition = currentPosition;
            }

            // If the end of the segment was reached and we added an RE-Supply device before but no further device outside the segment that 
            // needs power was found we still need to check that the fully loaded segment does not exceed the max current.
            if (wasLastPositionValid && lastValidPosition != null && consumption > balancedSupplies.Last().Item1)
            {
                yield return lastValidPosition;
            }
        }

        [SuppressMessage("Major Code Smell", "S3267:Loops should be simplified with \"LINQ\" expressions", Justification = "Using LINQ for the implementation of this method will make it less presentable here.")]
        private static IEnumerable<(double, List<double>)> InitCurrentSupplies(ElectricalSegment invalidSegment, IReadOnlyCollection<IPowerInFeature> scenarios, SupplyDeviceSet deviceSet, List<(IDevice, double)> tuples)
        {
            // Init current supplies (update re-supplies with the current supplies of the existing re-supplies they voltage and current supply must be provided)
            var currentSupplies = new List<double>(scenarios.Count + 1) { invalidSegment.CurrentSupply };
            var templates = new List<IMaterial>();
            foreach (IPowerInFeature scenario in scenarios)
            {
                // If no device matches a scenario, the default device stands in, so every scenario
                // contributes a current supply.
                var device = deviceSet.SelectDevice(scenario) ?? deviceSet.DefaultDevice;
                currentSupplies.Add(device.CurrentSupply(scenario.Supply.Value));
                templates.Add(device);
            }

            // Adds the default template to templates so that we can check if it supports the circuit during cross selection.
            templates.AddRange(Enumerable.Repeat(deviceSet.DefaultDevice, currentSupplies.Count - templates.Count));

            int numberOfRequiredReSupplyDevices = 0;
            double totalConsumption = 0;
            double currentSupply = currentSupplies[0];
            double defaultCurrentSupply = deviceSet.DefaultCurrentSupply;

            // This is only a guess at the beginning, to build a sequence of consumption entries in a list.
            var consumptions = new List<double>(tuples.Count);
            foreach ((IDevice position, double deviceConsumption) in tuples)
            {
                if (deviceConsumption > 0)  // Do not count loop throughs
                {
                    totalConsumption = Math.Round(totalConsumption + deviceConsumption, 3);
                    // Example: supply 4.0 with consumptions 1.5, 2.0, 1.0 closes a group at 3.5,
                    // and the device drawing 1.0 starts the next group.
                    if (totalConsumption > currentSupply)
                    {
                        // A group that still overloads its own supply cannot be fixed by further
                        // splitting, so this check throws.
                        CheckSupplyIsSufficient(currentSupply, consumptions, templates[numberOfRequiredReSupplyDevices], deviceSet.Supply);
                        yield return (currentSupply, consumptions);

                        if (++numberOfRequiredReSupplyDevices < currentSupplies.Count)
                        {
                            // There are currently preplaced re-supply devices that can be used as templates
                            currentSupply = currentSupplies[numberOfRequiredReSupplyDevices];
                        }
                        else
                        {
                            // There are currently NO preplaced re-supply devices that can be used as templates
                            // We use the default device as defined in the product recommendation.
                            currentSupply = defaultCurrentSupply;
                            templates.Add(deviceSet.DefaultDevice);
                        }

                        totalConsumption = deviceConsumption;

                        consumptions = new List<double>(tuples.Count);
                    }
                    consumptions.Add(deviceConsumption);
                }
            }

            // The remaining devices form a final group. It uses the next preplaced supply or, when
            // there is none, the default supply.
            if (numberOfRequiredReSupplyDevices < currentSupplies.Count)
            {
                currentSupply = currentSupplies[numberOfRequiredReSupplyDevices];
            }
            else
            {
                currentSupply = defaultCurrentSupply;
                templates.Add(deviceSet.DefaultDevice);
            }

            CheckSupplyIsSufficient(currentSupply, consumptions, templates[numberOfRequiredReSupplyDevices], deviceSet.Supply);
            yield return (currentSupply, consumptions);
        }

        private static void CheckSupplyIsSufficient(double currentSupply, List<double> consumptions, IMaterial template, string supply)
        {
            double sumConsumption = Math.Round(consumptions.Sum(), 3);
            if (currentSupply < sumConsumption)
            {
                throw new ToolException("DeviceDoesNotProvideSufficientSupplyCurrent", supply, template, currentSupply, sumConsumption);
            }
        }

        /// <summary>
        /// Distributes the supplies evenly among the collected group of devices.
        /// </summary>
        /// <param name="tuples">The tuples of segments total current and with the supplied device groups</param>
        /// <param name="totalCurrentConsumption">The summed current consumption of the electrical segment</param>
        private static (double, double)[] DetermineBalancedSupplies(List<(double, List<double>)> tuples, double totalCurrentConsumption)
        {
            var supplies = new (double, double)[tuples.Count];
            int lastIndex = tuples.Count - 1;

            double consumption = 0;
            double currentUnconsumedTotalCurrent = totalCurrentConsumption;

            // Till the group before the last position.
            for (int i = 0; i < lastIndex; i++)
            {
                double currentSupply = tuples[i].Item1;
                // The sum covers the supplies of this group and all later groups, so each group
                // gets its share of the unconsumed current in proportion to its supply.
                double currentConsumption = Math.Round(tuples.Skip(i).Select(item => item.Item1).Sum(), 3);
                // Example: supplies 4 and 4 with 6 A total give min(4, 4/8*6) = 3 A as the first
                // split point.
                double supply = Math.Round(Math.Min(currentSupply, (currentSupply / currentConsumption) * currentUnconsumedTotalCurrent), 3);
                int deviceIndex;
                for (deviceIndex = 0; deviceIndex < tuples[i].Item2.Count; deviceIndex++)
                {
                    consumption = Math.Round(consumption + tuples[i].Item2[deviceIndex], 3);
                    // The split lands on the first device that reaches the target. Devices after
                    // it carry over into the next group's running sum.
                    if (consumption >= supply)
                    {
                        deviceIndex++;
                        break;
                    }
                }

                // The first value is the balanced split point and is never below what was actually
                // taken. The second is the original supply, which ValidateExistingScenarios
                // compares against.
                supplies[i] = (Math.Max(consumption, supply), currentSupply);
                currentUnconsumedTotalCurrent = Math.Round(currentUnconsumedTotalCurrent - consumption, 3);
                consumption = Math.Round(tuples[i].Item2.Skip(deviceIndex).Sum(), 3);
            }

            // Last device should always be the last device where we don't have to spread the rest.
            var last = tuples[lastIndex];
            // The last group takes whatever remains, so its split point equals its supply.
            supplies[lastIndex] = (last.Item1, last.Item1);

            return supplies;
        }

        private static bool IsSupply(IDevice device, string supply) => device != null && device.GetElectricalSupplies(supply).Any();

        private static void Unlink(List<IPowerInFeature> scenarios)
        {
            foreach (IPowerInFeature scenario in scenarios)
            {
                foreach (IAttributeBlockInstance instance in scenario.Instances)
                {
                    instance.Unlink();
                }
            }
        }

        private static IEnumerable<string> ChangedSupplies(IMaterial device) => device.GetResources().OfInterfaceType<IElectricalSupply>().Select(unit => unit.Supply);
    }
}
