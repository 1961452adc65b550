/*
 * Checks that every master node in a station's sub-net features has enough slave nodes of each
 * device type. Run walks the station's ISubNetFeature scenarios. The one-argument
 * CheckNodesPerStrand collects the Master-role nodes among the resources of the scenario's linked
 * instances. The two-argument overload compares the required quantity for each device type with
 * the slaves counted for one master. Each level stops at the first failing result and returns it.
 * With no features, masters or device types, Result.OK is returned.
 */
using Syritia.Atom;
using Syritia.Common;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using System.Linq;

namespace Syritia.Construction
{
    public class SubNetCheck : ICheck
	{
		public class Factory : ICheckFactory
		{
			public ICheck Create(IEquipmentArea equipmentArea)
			{
				return new SubNetCheck(equipmentArea);
			}
		}

		private readonly IEquipmentArea station;

		private SubNetCheck(IEquipmentArea station)
		{
			this.station = station;
		}

        public IResult Run()
        {
            IResult result = Result.OK;
            var subNetFeatures = station.IOScenarios().OfInterfaceType<ISubNetFeature>();
            foreach (var subNetFeature in subNetFeatures)
            {
                result = CheckNodesPerStrand(subNetFeature);
                if (!result.OK)
                    break;
            }
            return result;
        }

        private static IResult CheckNodesPerStrand(ISubNetFeature scenario)
        {
            IResult result = Result.OK;
            var masters =
                from instance in scenario.LinkedInstances()
                from resource in instance.GetResources()
                let node = resource as ISubNetNode
                where node is object && node.Role == SubNetRole.Master
                select node;

            foreach (var master in masters)
            {
                result = CheckNodesPerStrand(scenario, master);
                if (!result.OK)
                    break;
            }
            return result;
        }

        private static IResult CheckNodesPerStrand(ISubNetFeature scenario, ISubNetNode master)
        {
            IResult result = Result.OK;
            // Quantity is the sum of the instance counts of all sub-scenarios with that device
            // type, divided by the feature's own instance count using integer division. For
            // example, 6 instances over 2 feature instances requires 3 slaves per master, and 5
            // over 2 requires 2.
            var map =
                from s in scenario.Scenarios
                group s by s.DeviceType into g
                let deviceType = g.Key
                let quantity = g.Sum(i => i.Instances.Count) / scenario.Instances.Count
                select (deviceType, quantity);
            foreach (var (deviceType, quantity) in map)
            {
                var count1 = CountSlaves(master, deviceType);
                if (quantity > count1)
                {
                    // The failure reports the number of slaves counted, not the quantity required.
                    result = Result.Failure(new ToolException("MaxNumberOfSubNetNodesExceeded", count1));
                    break;
                }
            }
            return result;
        }

        private static int CountSlaves(ISubNetNode master, AttributeValue<SubNetDeviceType> deviceType)
        {
            var name = master.SimpleName();
            // Slaves are searched only among the resources of the master's parent device. A slave
            // matches by Slave role, by device type, and by a Master value equal to the master's
            // SimpleName. If the parent device is not an IEquipment, the cast throws
            // InvalidCastException.
            return ((IEquipment)master.ParentDevice).Resources.OfInterfaceType<ISubNetNode>().Count(node => node.Role == SubNetRole.Slave && node.DeviceType == deviceType && node.Master == name);
        }
    }
}
