/*
 * Builds power supply dimensional chains for one named supply, either for a construction section
 * or for a whole construction. Both public overloads look up the station's electrical network for
 * that supply. They return an empty chain when there is none; otherwise a subclass builds the
 * chain from the network and can use CreateLabel for section labels.
 */
namespace Syritia.Construction
{
    using System;
    using System.Globalization;
    using System.Reflection;
    using Syritia.Atom;
    using Syritia.ObjectStore;
    using Syritia.ObjectStore.DomainObjects;

    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    public abstract class StationPowerSupplyDimensionalChainFactory : IDimensionalChainFactory
    {
        private readonly string supply;

        protected StationPowerSupplyDimensionalChainFactory(string supply)
        {
            this.supply = supply;
        }

        public IDimensionalChain CreateChain(IConstructionSection section)
        {
            if (section == null)
            {
                throw new ArgumentNullException(nameof(section));
            }

            var electricalNetwork = section.Station().ElectricalNetwork(this.supply);
            if (electricalNetwork == null)
            {
                return new StationPowerSupplyDimensionalChain();
            }

            return this.CreateChain(electricalNetwork);
        }

        public IDimensionalChain CreateChain(IConstruction construction)
        {
            if (construction == null)
            {
                throw new ArgumentNullException(nameof(construction));
            }

            var electricalNetwork = construction.EquipmentArea.ElectricalNetwork(this.supply);
            if (electricalNetwork == null)
            {
                return new StationPowerSupplyDimensionalChain();
            }

            return this.CreateChain(electricalNetwork);
        }

        protected abstract StationPowerSupplyDimensionalChain CreateChain(IElectricalNetwork network);

        /// <summary>
        /// Rounds to three decimals and appends the unit declared for OutputCurrent, formatted in
        /// the UI culture; for example, 1.23456 gives 1.235 followed by that unit.
        /// </summary>
        protected static string CreateLabel(double current)
        {
            var unit = typeof(IElectricalSupply).Unit(nameof(IElectricalSupply.OutputCurrent));
            return string.Format(CultureInfo.CurrentUICulture, "{0} {1}", Math.Round(current, 3), unit);
        }
    }
}
