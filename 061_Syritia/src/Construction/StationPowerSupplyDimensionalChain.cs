/*
 * Collects power supply sections in the order they are added and exposes them as a read-only view;
 * Add accepts only StationPowerSupplyDimensionalChainSection objects.
 */
namespace Syritia.Construction
{
    using System.Collections.Generic;

    public class StationPowerSupplyDimensionalChain : IDimensionalChain
    {
        private readonly List<IDimensionalChainSection> sections = new List<IDimensionalChainSection>();

        public IEnumerable<IDimensionalChainSection> Sections => this.sections.AsReadOnly();

        public void Add(StationPowerSupplyDimensionalChainSection section)
        {
            this.sections.Add(section);
        }
    }
}
