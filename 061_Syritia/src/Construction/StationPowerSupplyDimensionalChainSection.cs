/*
 * Holds one labelled, coloured group of devices in a power supply chain; all three values are set
 * once by the constructor and have no setters.
 */
using System.Collections.Generic;
using Syritia.Atom;

namespace Syritia.Construction
{
    public class StationPowerSupplyDimensionalChainSection : IDimensionalChainSection
    {
        public StationPowerSupplyDimensionalChainSection(string label, string color, IEnumerable<IDevice> devices)
        {
            this.Label = label;
            this.Color = color;
            this.Devices = devices;
        }

        public string Label { get; }
            
        public string Color { get; }
            
        public IEnumerable<IDevice> Devices { get; }
    }
}
