using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Syritia.ObjectStore.DomainObjects;
using Syritia.Atom;
using Syritia.Common;
using Syritia.Recommendation;

namespace Syritia.Construction
{
    public class ScenarioFeatureBinder : IScenarioFeatureBinder
    {
        public event EventHandler<FeatureInstancesRequiredEventArgs> FeatureInstancesRequired;

        #region Fields

        private const string AXL_F_PSAI8_I_1F_SIEMENS = "1061424_L2";

        private readonly Stock stock;
        private readonly IAttributeBlockEqualityComparer comparer = AttributeBlockEqualityComparer.Default;
        private readonly List<Dictionary<IAspect, BindingTask>> taskGroups = new List<Dictionary<IAspect, BindingTask>>();
        private readonly IList<IOptimizationResult> results;
        private readonly Dictionary<int, List<IAttributeBlock>> scenarioGroupings = new Dictionary<int, List<IAttributeBlock>>();

        #endregion

        public ScenarioFeatureBinder(Stock stock, IOptimizationResult result)
            : this(stock, new List<IOptimizationResult> { result })
        {
            // Nothing to do
        }

        public ScenarioFeatureBinder(Stock stock, IList<IOptimizationResult> results)
        {
            this.stock = stock;
            this.results = results;
        }

        /// <summary>
        /// Gets the scenarios of all result groups.
        /// </summary>
        private IEnumerable<IAttributeBlock> Scenarios
        {
            get
            {
                return scenarioGroupings.Values.SelectMany(scenarioGrouping => scenarioGrouping);
            }
        }

        /// <summary>
        /// Applies scenarios to the results and shares equipment.
        /// </summary>
        public void Bind()
        {
            foreach (var result in results)
            {
                scenarioGroupings.Add(result.GroupNumber, result.RequirementMappings.SelectMany(r => r.Ensemble.UserScenarios).Distinct().ToList());
            }
            Unlink();
            CreateTasks();
            foreach (var taskGroup in taskGroups)
            {
                foreach (var binder in taskGroup.Values)
                {
                    Link(binder);
                }
            }
        }

        /// <summary>
        /// Creates a scenario binding task for each aspect of a result.
        /// </summary>
        private void CreateTasks()
        {
            foreach (var result in results)
            {
                var taskGroup = new Dictionary<IAspect, BindingTask>();
                taskGroups.Add(taskGroup);
                foreach (var item in result.Items)
                {
                    if (!taskGroup.TryGetValue(item.Aspect, out var task))
                    {
                        task = new BindingTask(result.GroupNumber, result.RequirementMappings.Where(r => r.Aspect == item.Aspect));
                        taskGroup.Add(item.Aspect, task);
                    }
                    var material = item.Material.MaterialNumber;
                    for (var i = item.Quantity - 1; i >= 0; i--)
                    {
                        task.AddDevice(stock.Dequeue(result.GroupNumber, item.Aspect, material));
                    }
                }
            }
        }

        /// <summary>
        /// Unlinks all scenario instances.
        /// </summary>
        private void Unlink()
        {
            foreach (var scenario in Scenarios)
            {
                foreach (var instance in scenario.Instances)
                {
                    instance.Unlink();
                }
            }
        }

        /// <summary>
        /// Links the scenario feature instances.
        /// </summary>
        /// <param name="task">The binding task.</param>
        private void Link(BindingTask task)
        {
            var productRequirements = task.ProductRequirements.OrderBy(item => item.Key.Order());
            foreach (var productRequirement in productRequirements)
            {
                var product = productRequirement.Key;
                var aspectDevices = task.GetDevices(product).ToList();
                if (productRequirement.All(item => item.Assignments != null))
                {
                    LinkAssigned(productRequirement, aspectDevices);
                }
                else
                {
                    LinkUnassigned(productRequirement, aspectDevices, task, product);
                }
            }
        }

        /// <summary>
        /// Links the scenario feature instances that have already been assigned to devices.
        /// </summary>
        /// <param name="productRequirements">Requirement mappings for the product.</param>
        /// <param name="sameDevices">List of devices of the same kind.</param>
        private void LinkAssigned(IEnumerable<IRequirementMapping> productRequirements, List<IDevice> sameDevices)
        {
            foreach (var productRequirement in productRequirements)
            {
                // Create sequences per device that each match the device's feature material
                var quantities = new List<(List<IAttributeBlockInstance> Sequence, IAttributeBlock Scenario)>();
                var instances = new Queue<IAttributeBlockInstance>(productRequirement.Ensemble.UserScenarios.SelectMany(item => item.Instances).Where(item => item.IsFree));
                var resources = productRequirement.Feature.Instances[0].GetResources().Count();
                for (var index = 0; index < productRequirement.Assignments.Length; index++)
                {
                    System.Diagnostics.Debug.Assert(productRequirement.Assignments[index].Sum() % resources == 0);
                    var quantity = productRequirement.Assignments[index].Sum() / resources;
                    while (quantities.Count <= index)
                    {
                        quantities.Add((new List<IAttributeBlockInstance>(), productRequirement.Ensemble.Any));
                    }
                    // Assign free scenario feature instances to the device's sequence
                    var sequenceQuantity = quantities[index];
                    for (var offset = 0; offset < quantity; offset++)
                    {
                        sequenceQuantity.Sequence.Add(instances.Dequeue());
                    }
                }
                for (var index = 0; index < quantities.Count; index++)
                {
                    var sequenceQuantity = quantities[index];
                    if (sequenceQuantity.Sequence.Count == 0)
                    {
                        continue;
                    }
                    var iterator = new FeatureInstanceIterator(GetRealizingFeatures(sameDevices[index], sequenceQuantity.Scenario), sequenceQuantity.Scenario);
                    foreach (var scenarioFeatureInstance in sequenceQuantity.Sequence)
                    {
                        if (!iterator.TryGetNext(out var deviceFeatureInstance))
                        {
                            throw new ToolException("NoFreeDeviceFeatureAvailableForScenario", new[] { sequenceQuantity.Scenario.ToString(CultureInfo.CurrentUICulture) });
                        }
                        scenarioFeatureInstance.Link(deviceFeatureInstance);
#if DEBUG
                        var scenarioFeatureInstanceDeviceGroup = scenarioFeatureInstance.AssignedTo.Select(item => item.AssignedTo.GetFirstParent<IDeviceGroup>()).Distinct();
                        var deviceFeatureInstanceDeviceGroup = deviceFeatureInstance.AssignedTo.GetFirstParent<IDeviceGroup>();
                        System.Diagnostics.Debug.Assert(scenarioFeatureInstance.AssignedTo.Any(item => item is IEquipmentArea) || scenarioFeatureInstanceDeviceGroup.Count() > 0);
                        System.Diagnostics.Debug.Assert(scenarioFeatureInstanceDeviceGroup.Count() == 0 || scenarioFeatureInstanceDeviceGroup.Contains(deviceFeatureInstanceDeviceGroup));
#endif
                    }
                }
            }
        }

        /// <summary>
        /// Links the scenario feature instances that have yet to be assigned.
        /// </summary>
        /// <param name="productRequirements">The product requirement mappings.</param>
        /// <param name="sameDevices">The list of devices of the same kind.</param>
        /// <param name="task">The binding task.</param>
        /// <param name="product">The product to link the scenario to.</param>
        private void LinkUnassigned(IEnumerable<IRequirementMapping> productRequirements, List<IDevice> sameDevices, BindingTask task, IMaterial product)
        {
            var bindingTuples = GetBindingTuples(productRequirements);

            foreach (var bindingTuple in bindingTuples)
            {
                var instancesConnected = 0;
                var iterator = new FeatureInstanceIterator(GetRealizingFeatures(sameDevices, bindingTuple.Scenario), bindingTuple.Scenario);
                foreach (var scenarioFeatureInstance in GetFreeScenarioInstances(task.GroupNumber, bindingTuple.Scenario, product).ToList())
                {
                    if (instancesConnected >= bindingTuple.Quantity)
                    {
                        break;
                    }
                    if (!iterator.TryGetNext(out var deviceFeatureInstance))
                    {
                        var deviceFeatureInstance1 = new FeatureInstancesRequiredEventArgs(bindingTuple.Quantity - instancesConnected, bindingTuple.Scenario, product);
                        OnFeatureInstancesRequired(deviceFeatureInstance1);
                        if (deviceFeatureInstance1.AddedDevice != null)
                        {
                            sameDevices.Add(deviceFeatureInstance1.AddedDevice);
                            iterator.Refill(GetRealizingFeatures(new[] { deviceFeatureInstance1.AddedDevice }, bindingTuple.Scenario));
                            iterator.TryGetNext(out deviceFeatureInstance);
                        }
                        if (deviceFeatureInstance == null)
                        {
                            throw new ToolException("NoFreeDeviceFeatureAvailableForScenario", new[] { bindingTuple.Scenario.ToString(CultureInfo.CurrentUICulture) });
                        }
                    }
                    scenarioFeatureInstance.Link(deviceFeatureInstance);
#if DEBUG
                    var scenarioFeatureInstanceDeviceGroup = scenarioFeatureInstance.AssignedTo.Select(item => item.AssignedTo.GetFirstParent<IDeviceGroup>()).Distinct();
                    var deviceFeatureInstanceDeviceGroup = deviceFeatureInstance.AssignedTo.GetFirstParent<IDeviceGroup>();
                    System.Diagnostics.Debug.Assert(scenarioFeatureInstance.AssignedTo.Any(item => item is IEquipmentArea) || scenarioFeatureInstanceDeviceGroup.Count() > 0);
                    System.Diagnostics.Debug.Assert(scenarioFeatureInstanceDeviceGroup.Count() == 0 || scenarioFeatureInstanceDeviceGroup.Contains(deviceFeatureInstanceDeviceGroup));
#endif
                    instancesConnected++;
                }
            }
        }

        /// <summary>
        /// Returns the scenario/quantity binding tuples.
        /// </summary>
        /// <param name="requirements">The collection of requirement mappings for a product.</param>
        private IEnumerable<(IAttributeBlock Scenario, int Quantity)> GetBindingTuples(IEnumerable<IRequirementMapping> requirements)
        {
            foreach (var group in requirements.GroupBy(item => item.Material.GetDevice().BindingStrategy()))
            {
                if (string.IsNullOrEmpty(group.Key))
                {
                    foreach (var requirement in SortRequirementQuantityInAscendingOrder(group.ToList()))
                    {
                        yield return (requirement.Ensemble.Any, requirement.Quantity);
                    }
                }
                else if (group.Key == AXL_F_PSAI8_I_1F_SIEMENS)
                {
                    foreach (var requirement in GetAXL_F_PSAI8_I_1F_SIEMENS_BindingTuples(group).ToList())
                    {
                        yield return requirement;
                    }
                }
                else
                {
                    throw new ToolException($"Unknown signal binding strategy '{group.Key}'.");
                }
            }
        }

        /// <summary>
        /// Returns the scenario/quantity binding tuples for AXL_F_PSAI8_I_1F_SIEMENS using the following rules.
        ///    + Connect a maximum of two two-channel signals to a module.
        ///    + Fill the remaining channels of the module with single-channel signals, up to six signals per module.
        /// </summary>
        /// <param name="requirementMappings">The collection of requirement mappings for a product.</param>
        private static IEnumerable<(IAttributeBlock Scenario, int Quantity)> GetAXL_F_PSAI8_I_1F_SIEMENS_BindingTuples(IEnumerable<IRequirementMapping> requirementMappings)
        {
            var singleChannelRequirements = new List<(IAttributeBlock Scenario, int Quantity)>();
            var twoChannelRequirements = new List<(IAttributeBlock Scenario, int Quantity)>();
            int singleChannelQuantity = 0;
            int twoChannelQuantity = 0;
            foreach (var requirement in requirementMappings)
            {
                if (requirement.Ensemble.Any is IProfiSafeAIFeature profiSafeAIFeature && profiSafeAIFeature.Assignment == SafetyInputAssignment.SingleChannel)
                {
                    singleChannelRequirements.Add((requirement.Ensemble.Any, requirement.Quantity));
                    singleChannelQuantity += requirement.Quantity;
                    continue;
                }
                twoChannelRequirements.Add((requirement.Ensemble.Any, requirement.Quantity));
                twoChannelQuantity += requirement.Quantity;
            }

            while (singleChannelQuantity > 0 || twoChannelQuantity > 0)
            {
                if (twoChannelQuantity >= 2)
                {
                    foreach (var tuple in TakeBindingTuples(twoChannelRequirements, 2)) yield return tuple;
                    twoChannelQuantity -= 2;

                    if (singleChannelQuantity >= 4)
                    {
                        foreach (var tuple in TakeBindingTuples(singleChannelRequirements, 4)) yield return tuple;
                        singleChannelQuantity -= 4;
                    }
                    else if (singleChannelQuantity > 0)
                    {
                        foreach (var tuple in TakeBindingTuples(singleChannelRequirements, singleChannelQuantity)) yield return tuple;
                        singleChannelQuantity = 0;
                    }

                }
                else if (twoChannelQuantity == 1)
                {
                    foreach (var tuple in TakeBindingTuples(twoChannelRequirements, twoChannelQuantity)) yield return tuple;
                    twoChannelQuantity = 0;

                    if (singleChannelQuantity >= 5)
                    {
                        foreach (var tuple in TakeBindingTuples(singleChannelRequirements, 5)) yield return tuple;
                        singleChannelQuantity -= 5;
                    }
                    else if (singleChannelQuantity > 0)
                    {
                        foreach (var tuple in TakeBindingTuples(singleChannelRequirements, singleChannelQuantity)) yield return tuple;
                        singleChannelQuantity = 0;
                    }
                }
                else
                {
                    if (singleChannelQuantity >= 6)
                    {
                        foreach (var tuple in TakeBindingTuples(singleChannelRequirements, 6)) yield return tuple;
                        singleChannelQuantity -= 6;
                    }
                    else if (singleChannelQuantity > 0)
                    {
                        foreach (var tuple in TakeBindingTuples(singleChannelRequirements, singleChannelQuantity)) yield return tuple;
                        singleChannelQuantity = 0;
                    }
                }
            }
        }

        private static List<(IAttributeBlock Scenario, int Quantity)> TakeBindingTuples(List<(IAttributeBlock Scenario, int Quantity)> pending, int quantity)
        {
            var tuples = new List<(IAttributeBlock Scenario, int Quantity)>();
            while (quantity > 0 && pending.Count > 0)
            {
                var taken = Math.Min(quantity, pending[0].Quantity);
                if (taken > 0)
                {
                    tuples.Add((pending[0].Scenario, taken));
                }
                quantity -= taken;
                if (taken == pending[0].Quantity)
                {
                    pending.RemoveAt(0);
                }
                else
                {
                    pending[0] = (pending[0].Scenario, pending[0].Quantity - taken);
                }
            }
            return tuples;
        }

        /// <summary>
        /// Sorts the requirement mappings by quantity in ascending order.
        /// </summary>
        /// <param name="requirementMappings">Collection of requirement mappings.</param>
        private static List<IRequirementMapping> SortRequirementQuantityInAscendingOrder(List<IRequirementMapping> requirementMappings)
        {
            if (requirementMappings.Count > 1)
            {
                requirementMappings.Sort(CompareRequirements);
            }
            return requirementMappings;
        }

        private IEnumerable<IAttributeBlock> GetRealizingFeatures(IEnumerable<IDevice> devices, IAttributeBlock scenario)
        {
            return devices.SelectMany(device => GetRealizingFeatures(device, scenario));
        }

        private IEnumerable<IAttributeBlock> GetRealizingFeatures(IDevice device, IAttributeBlock scenario)
        {
            foreach (var feature in device.Features)
            {
                if (comparer.Fits(scenario, feature))
                {
                    yield return feature;
                }
            }
        }

        private IEnumerable<IAttributeBlockInstance> GetFreeScenarioInstances(int groupNumber, IAttributeBlock scenario, IMaterial material)
        {
            var scenarioInstances = new List<IAttributeBlockInstance>();
            var scenarioInstancesNotSpecificMaterial = new List<IAttributeBlockInstance>();
            foreach (var instance in scenarioGroupings[groupNumber])
            {
                if (comparer.Equals(instance, scenario))
                {
                    foreach (var attributeBlockInstance in instance.Instances)
                    {
                        if (attributeBlockInstance.IsFree)
                        {
                            if (instance.MaterialNumber.Value == null)
                            {
                                scenarioInstancesNotSpecificMaterial.Add(attributeBlockInstance);
                            }
                            else if (instance.MaterialNumber == material.OrderNumber())
                            {
                                scenarioInstances.Add(attributeBlockInstance);
                            }
                        }
                    }
                }
            }
            return scenarioInstances.Concat(scenarioInstancesNotSpecificMaterial);
        }

        private static int CompareRequirements(IRequirementMapping a, IRequirementMapping b)
        {
            var featureA = a.Material.GetRealizingFeatures(a.Ensemble.Any).First().Feature;
            var featureB = b.Material.GetRealizingFeatures(b.Ensemble.Any).First().Feature;
            var result = featureA.Instances.Count - featureB.Instances.Count;
            if (result == 0)
            {
                if (a.Ensemble.Any.InterfaceType == b.Ensemble.Any.InterfaceType)
                {
                    result = a.Ensemble.Any.Compare(b.Ensemble.Any);
                }
                else
                {
                    result = featureB.Instances[0].GetResources().Count() - featureA.Instances[0].GetResources().Count();
                }
            }
            return result;
        }

        private void OnFeatureInstancesRequired(FeatureInstancesRequiredEventArgs e)
        {
            FeatureInstancesRequired?.Invoke(this, e);
        }
    }
}
