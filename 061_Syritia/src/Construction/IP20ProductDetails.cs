/*
 * Provides IP20 product details that let a material be pinned to a chosen product. Bus couplers
 * and controllers are pinned through the station planner's fixed station head, and other modules
 * through the material-number binding on their linked scenario. Both reading and writing go
 * through the IP20StationPlanner for the material's station. Writes run as named object-store
 * commands that also rebuild the station through Constructor.Update. Alternative devices come
 * straight from the product recommendation.
 */
using Syritia.Atom;
using Syritia.Common;
using Syritia.Components;
using Syritia.ObjectStore;
using Syritia.Planning;
using Syritia.Recommendation;
using Syritia.Sales;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Syritia.Construction
{
    public abstract class IP20ProductDetails : ProductDetails
    {
        private readonly IStationPlannerProvider stationPlannerProvider;

        protected IP20ProductDetails(IMaterial material, IPropertyProvider propertyProvider, ICommonResourceService resourceService,
            IObjectStoreService objectStore, IReleaseList releaseList, IPriceList priceList, IProductRecommendation productRecommendation,
            IStationPlannerProvider stationPlannerProvider, IConstructor constructor, IStationConstructorProvider stationConstructorProvider)
            : base(material, propertyProvider, resourceService, objectStore, releaseList, priceList, productRecommendation, constructor, stationConstructorProvider)
        {
            this.stationPlannerProvider = stationPlannerProvider;
        }

        protected abstract IEnumerable<IMaterial> GetStationHeadDevices();

        protected override IList<IMaterial> InitializeAlternativeDevices() => ProductRecommendation.SelectAlternatives(Material).ToList();

        protected override IMaterial GetFixedMaterial()
        {
            // The cast throws if the provider returns a planner that is not an IP20StationPlanner.
            IP20StationPlanner planner = (IP20StationPlanner)stationPlannerProvider.GetStationPlanner(Material.Station());
            string materialNumber = null;
            // Station heads read the station-wide fixed head, while any other device class reads
            // the binding stored on its scenario.
            if (Material.GetDeviceClass() == DeviceClass.BusCoupler || Material.GetDeviceClass() == DeviceClass.Controller)     //station head devices
            {
                materialNumber = planner.FixedStationHead;
            }
            else
            {
                List<IAttributeBlock> scenarios = Material.GetLinkedScenarios().ToList(); //there is only one scenario on a module
                // With zero or several linked scenarios no material number is read, so the method
                // returns null, as it does for an empty number.
                if (scenarios.Count == 1)
                {
                    materialNumber = (string)scenarios[0].MaterialNumber;
                }
            }
            // A null or empty material number yields null without a recommendation lookup.
            return string.IsNullOrEmpty(materialNumber) ? null : ProductRecommendation.GetMaterial(materialNumber);
        }

        protected override void SetFixedMaterial(IMaterial value)
        {
            var stationPlanner = (IP20StationPlanner)stationPlannerProvider.GetStationPlanner(Material.Station());

            //value determs binding
            if (value == null) //set binding to null
            {
                // A null value clears the pin: the fixed head is set to null, or the scenario
                // binding is set to null.
                new DelegateObjectStoreCommand("Project.RemoveDeviceBinding", () =>
                {
                    if (Material.IsBusCouplerOrController())
                    {
                        stationPlanner.FixedStationHead = null;
                    }
                    else
                    {
                        // Single() throws unless the material has exactly one linked scenario,
                        // whereas the getter returns null in that case.
                        stationPlanner.SetBinding(Material.GetLinkedScenarios().Single(), null);
                    }
                    // The station update runs inside the command delegate, so the rebuild is part
                    // of the same command execution as the binding change.
                    Constructor.Update(stationPlanner.Station);
                }).Execute(Document.ActiveCommandContext);
            }
            else
            {
                new DelegateObjectStoreCommand("Project.BindToDevice", () =>
                {
                    if (Material.IsBusCouplerOrController())
                    {
                        // Only the material number is stored; GetFixedMaterial resolves it back to
                        // a material through ProductRecommendation.GetMaterial.
                        stationPlanner.FixedStationHead = value.MaterialNumber;
                    }
                    else
                    {
                        stationPlanner.SetBinding(Material.GetLinkedScenarios().Single(), value.MaterialNumber);
                    }
                    Constructor.Update(stationPlanner.Station);
                }).Execute(Document.ActiveCommandContext);
            }
        }

        /// <summary>
        /// Returns true only when at least one scenario is linked and every linked scenario is a
        /// power-in feature; a module with no scenarios gives false.
        /// </summary>
        private bool IsFeedInOrReSupplyDevice()
        {
            //a feed-in or re-supply-device (non-concurrent-supply-device) has a power-in-feature as corresponding attribute-block. 
            //there are no-other power supply attribute-blocks for IP20 modules and only concurrent supplies contain multiple supply infos 
            List<IAttributeBlock> scenarios = Material.GetLinkedScenarios().ToList();
            if (scenarios.Count > 0)  //normal modules do not have scenarios
            {
                //if the device has a scenario it must be a power_in scenario
                return scenarios.All(scenario => scenario.InterfaceType == AttributeBlockTypes.PowerInFeature);
            }
            return false;
        }
    }
}
