using System.Collections.Generic;
using System.Linq;
using Syritia.Atom;
using Syritia.Recommendation;

namespace Syritia.Construction
{
    /// <summary>
    /// Defines a task to create a device.
    /// </summary>
    public class BindingTask
    {
        // List of constructed devices, used to remember which product was constructed from this task.
        readonly List<IDevice> devices = new List<IDevice>();

        /// <summary>
        /// Copies the mappings, so later changes to the passed sequence do not affect this task.
        /// </summary>
        public BindingTask(int groupNumber, IEnumerable<IRequirementMapping> requirementMappings)
        {
            GroupNumber = groupNumber;
            RequirementMappings = requirementMappings.ToList();
        }

        /// <summary>
        /// The group number of this task (it is a sequential number).
        /// </summary>
        public int GroupNumber { get; }

        /// <summary>
        /// Each mapping is constructed for a device.
        /// </summary>
        public IList<IRequirementMapping> RequirementMappings { get; }

        /// <summary>
        /// The requirements for products (unique).
        /// </summary>
        public IEnumerable<IGrouping<IMaterial, IRequirementMapping>> ProductRequirements => RequirementMappings.GroupBy(item => item.Material);
        
        /// <summary>
        /// The requirements for scenarios (unique).
        /// </summary>
        public IEnumerable<IGrouping<IAttributeBlock, IRequirementMapping>> ScenarioRequirements => RequirementMappings.GroupBy(item => item.Ensemble.Any);

        /// <summary>
        /// Get the devices constructed for the given template.
        /// </summary>
        /// <param name="template">The product the device was constructed from.</param>
        /// <returns>The constructed devices for the given template.</returns>
        public IEnumerable<IDevice> GetDevices(IMaterial template)
        {
            // Devices are matched by material number, not by object, so all devices of the same
            // number are returned.
            var materialNumber = template.MaterialNumber;
            return devices.Where(device => device.MaterialNumber == materialNumber);
        }

        /// <summary>
        /// Add a constructed device.
        /// </summary>
        /// <param name="device">The added device.</param>
        public void AddDevice(IDevice device)
        {
            devices.Add(device);
        }

    }
}
