/*
 * Checks that, for each sub-system section feature of a station, the scenario's summed signal
 * quantities fit into the channels of every linked instance's complex channel. Run and the
 * one-argument CheckSystemCabling stop at the first failure and return it, and otherwise return
 * Result.OK.
 */
using Syritia.Atom;
using Syritia.Common;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using System.Linq;

namespace Syritia.Construction
{
    public class SubSysSectionCheck : ICheck
	{
		public class Factory : ICheckFactory
		{
			public ICheck Create(IEquipmentArea equipmentArea)
			{
				return new SubSysSectionCheck(equipmentArea);
			}
		}

		private readonly IEquipmentArea station;

		private SubSysSectionCheck(IEquipmentArea station)
		{
			this.station = station;
		}

        public IResult Run()
        {
            IResult result = Result.OK;
            var subSysSectionFeatures = station.IOScenarios().OfInterfaceType<ISubSysSectionFeature>();
            foreach(var subSysSectionFeature in subSysSectionFeatures)
            { 
                result = CheckSystemCabling(subSysSectionFeature);
                if (!result.OK)
                    break;
            }
            return result;
        }

        private static IResult CheckSystemCabling(ISubSysSectionFeature scenario)
        {
            IResult result = Result.OK;
            var complexChannels =
                scenario.LinkedInstances().Select(instance =>
                    instance.GetResources().OfType<IComplexChannel>().Single());
            foreach (var complexChannel in complexChannels)
            {
                result = CheckSystemCabling(scenario, complexChannel);
                if (!result.OK)
                    break;
            }
            return result;
        }

        private static IResult CheckSystemCabling(ISubSysSectionFeature scenario, IComplexChannel complexChannel)
        {
            IResult result = Result.OK;
            // For example, quantities 4 and 5 sum to 9, so with 8 channels the check fails and
            // reports the channel count, 8.
            if (scenario.Quantities.Sum() > complexChannel.Channels.Count)
            {
                result = Result.Failure(new ToolException("MaxNumberOfSignalsPerSystemCablingExceeded", complexChannel.Channels.Count));
            }
            return result;
        }
    }
}
