/*
 * Chooses supply devices (materials) for one supply of one station, using the product
 * recommendation. On construction it takes the first power-in scenario of the station's IO system
 * whose Supply matches, loads the products recommended for it into a dictionary keyed by material
 * number, and records the best of them as the default device with its current supply. Contains and
 * TryGetMaterial only look up that dictionary. The SelectDevice overloads pick a product for a
 * given scenario; a scenario that names a material may first be reset from its template, and a
 * ToolException is raised when no product qualifies.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Syritia.Atom;
using Syritia.Common;
using Syritia.ObjectStore;
using Syritia.Recommendation;
using ToolResources;

namespace Syritia.Construction
{
    public class SupplyDeviceSet
    {
        #region Fields
        private readonly IProductRecommendation productRecommendation;
        private readonly IEquipmentArea station;

        /// <summary>
        /// Keyed by material number; stays empty when the station has no power-in scenario for this
        /// supply.
        /// </summary>
        private Dictionary<string, MaterialFeaturePair> results = new Dictionary<string, MaterialFeaturePair>();
        #endregion

        #region Constructor
        private SupplyDeviceSet(IProductRecommendation productRecommendation, IEquipmentArea station, string supply)
        {
            this.productRecommendation = productRecommendation;
            this.station = station;
            Supply = supply;

            // Initialize runs only here, so the defaults and lookup table are fixed once Create
            // returns and are never recomputed.
            Initialize();
        }
        #endregion

        #region Properties
        public string Supply { get; }

        public double DefaultCurrentSupply { get; private set; }

        public IMaterial DefaultDevice { get; private set; }

        public IPowerInFeature DefaultPowerInScenario { get; private set; }
        #endregion

        #region Methods
        public static SupplyDeviceSet Create(IProductRecommendation productRecommendation, IEquipmentArea station, string supply)
        {
            return new SupplyDeviceSet(productRecommendation, station, supply);
        }

        public bool Contains(string materialNumber)
        {
            return results.ContainsKey(materialNumber);
        }

        /// <summary>
        /// Returns false both when the number is absent and when the stored pair carries a null
        /// Material.
        /// </summary>
        public bool TryGetMaterial(string materialNumber, out IMaterial material)
        {
            material = null;

            if (results.TryGetValue(materialNumber, out MaterialFeaturePair pair))
            {
                material = pair.Material;
            }

            return material != null;
        }

        public IMaterial SelectDevice(IPowerInFeature scenario)
        {
            MaterialFeaturePair product;

            // A scenario without a material number gets the best recommended product; one with a
            // number keeps that exact product if the recommendation still offers it.
            if (scenario.MaterialNumber.Value == null)
            {
                product = GetBestDevice(scenario);
            }
            else
            {
                var products = productRecommendation.SelectProducts(scenario, station).ToList();
                product = products.FirstOrDefault(pair => pair.Material.MaterialNumber == scenario.MaterialNumber);

                if (product == default)
                {
                    // The named material is not offered, so the scenario is reset from its
                    // template; the best item is then taken from the product list selected before
                    // this reset, not from a fresh selection.
                    var scenarioTemplate = productRecommendation.GetScenarioTemplate(scenario.TemplateName(), null, station.IOSystem());

                    using (scenario.Attribution())
                    {
                        scenario.InitFrom(scenarioTemplate);
                    }

                    if (!productRecommendation.TryGetBestItem(products, r => r.Material, ref product))
                        throw new ToolException(UriHelper.CreateUri(scenario.Station()), Messages.NoProductCouldBeDeterminedForSignal, scenario.ToString(CultureInfo.CurrentUICulture), scenario.Station().StationName());
                }
            }

            // When TryGetBestItem finds nothing here, an error is raised before this
            // dereference.
            return product.Material;
        }

        public IMaterial SelectDevice(ISupplyFeature scenario)
        {
            // A scenario naming a material is always reset from its template, and GetBestDevice
            // then selects products anew for the reset scenario.
            if (scenario.MaterialNumber.Value != null)
            {
                var scenarioTemplate = productRecommendation.GetScenarioTemplate(scenario.TemplateName(), null, station.IOSystem());

                using (scenario.Attribution())
                {
                    scenario.InitFrom(scenarioTemplate);
                }
            }

            return GetBestDevice(scenario).Material;
        }

        private void Initialize()
        {
            DefaultPowerInScenario = productRecommendation.GetScenarios<IPowerInFeature>(station.IOSystem()).FirstOrDefault(s => s.Supply == Supply);

            MaterialFeaturePair pair = default;
            if (DefaultPowerInScenario != null)
            {
                // ToDictionary throws if two recommended products share a material number; without
                // a best item, DefaultDevice stays null and DefaultCurrentSupply stays 0.
                results = productRecommendation.SelectProducts(DefaultPowerInScenario, station).ToDictionary(r => r.Material.MaterialNumber);

                if (productRecommendation.TryGetBestItem(results.Values, r => r.Material, ref pair))
                {
                    DefaultDevice = pair.Material;
                    DefaultCurrentSupply = ((IPowerInFeature)pair.Feature).CurrentSupply.Value;
                }
            }
        }

        private MaterialFeaturePair GetBestDevice(IAttributeBlock scenario)
        {
            MaterialFeaturePair product = default;
            // Raising here means callers never receive the default pair, so dereferencing Material
            // afterwards is only reached with a found product.
            if (!productRecommendation.TryGetBestItem(productRecommendation.SelectProducts(scenario, station), r => r.Material, ref product))
                throw new ToolException(UriHelper.CreateUri(scenario.Station()), Messages.NoProductCouldBeDeterminedForSignal, scenario.ToString(CultureInfo.CurrentUICulture), scenario.Station().StationName());

            return product;
        }
        #endregion
    }
}
