/*
 * Checks a planned scenario against the target IO system and posts user notifications for whatever
 * had to change. Validate decides, from the grouping kind, whether to check one primitive scenario
 * or every primitive inside a signal group or high-availability grouping. Each primitive goes
 * through ValidatePrimitiveScenario. That method may clear the device binding through
 * RemoveInvalidDeviceBinding and may overwrite the scenario's attributes from the product's
 * scenario template. Validate then compares the possibly changed scenario with the caller's
 * template to report any adjustment.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Syritia.Atom;
using Syritia.Common;
using ToolResources;
using Syritia.Recommendation;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;

namespace Syritia.Planning
{
    class Validator
    {
        readonly IPlanning ioPlanning;
        readonly IProductRecommendation productRecommendation;
        readonly INotificationHandler notificationHandler;

        public Validator(IPlanning ioPlanning, IProductRecommendation productRecommendation, INotificationHandler notificationHandler)
        {
            this.ioPlanning = ioPlanning;
            this.productRecommendation = productRecommendation;
            this.notificationHandler = notificationHandler;
        }

        /// <summary>
        /// Validate the given scenario according to the used modules.
        /// </summary>
        public void Validate(IAttributeBlock scenario, IAttributeBlock template)
        {
            GroupingKind kind = scenario.GetGroupingKind();
            if (kind == GroupingKind.SignalGroup || kind == GroupingKind.HighAvailability)
            {
                // validate all links
                IList<IProductInfo> products;
                // When grouped validation fails, every removed product has been collected. One
                // product gets the singular message; any other count joins the product names with
                // commas into the plural message.
                if (!Validate(scenario.GetGrouping(), template.GetGrouping(), kind, out products))
                {
                    if (products.Count == 1)
                    {
                        notificationHandler.Post("DeviceBindingSignalGroupRemoved", products.First(), scenario.ToString(CultureInfo.CurrentUICulture),
                            ioPlanning.EquipmentArea.StationName());
                    }
                    else
                    {
                        notificationHandler.Post("DeviceBindingsSignalGroupRemoved", String.Join(", ", products), scenario.ToString(CultureInfo.CurrentUICulture),
                            ioPlanning.EquipmentArea.StationName());
                    }
                }
            }
            else
            {
                IProductInfo product;
                // validate link
                if (!ValidatePrimitiveScenario(scenario, template, kind, out product))
                {
                    notificationHandler.Post("DeviceBindingRemoved", product, scenario.ToString(CultureInfo.CurrentUICulture),
                        ioPlanning.EquipmentArea.StationName());
                }
            }

            // This runs after the checks above because ValidatePrimitiveScenario may have called
            // InitFrom on the scenario. A difference from the template at this point means
            // attributes were changed in place.
            if (!AttributeBlockEqualityComparer.Default.Equals(scenario, template))
            {
                notificationHandler.Post("SignalAdjusted", scenario.ToString(CultureInfo.CurrentUICulture));
            }
        }

        bool Validate(IEnumerable<IAttributeBlock> scenarios, IEnumerable<IAttributeBlock> templates, GroupingKind kind, out IList<IProductInfo> products)
        {
            bool result = true;
            products = new List<IProductInfo>();
            // The scenario and template primitives are walked in lockstep as pairs. The loop stops
            // at the end of the shorter sequence, and it keeps going after a failure so that every
            // removed product is collected.
            using (var it = scenarios.TraversePrimitives().GetEnumerator())
            using (var it2 = templates.TraversePrimitives().GetEnumerator())
            {
                while (it.MoveNext() && it2.MoveNext())
                {
                    IProductInfo product;
                    if (!ValidatePrimitiveScenario(it.Current, it2.Current, kind, out product))
                    {
                        // A binding can be removed even though no product info was found, so only
                        // non-null products are added, while the result still turns false.
                        if (product != null)
                        {
                            products.Add(product);
                        }
                        result = false;
                    }
                }
            }
            return result;
        }

        bool ValidatePrimitiveScenario(IAttributeBlock scenario, IAttributeBlock template, GroupingKind kind, out IProductInfo product)
        {
            bool result = true;
            product = null;
            // The binding check only runs when a material number is set; a scenario without one
            // keeps result true.
            if (!String.IsNullOrEmpty(scenario.MaterialNumber.Value) && RemoveInvalidDeviceBinding(scenario, out product))
            {
                result = false;
            }
            IAttributeBlock productSignal;
            // The template lookup comes after the binding check and uses whatever material number
            // the scenario holds at that point. If no template exists, the whole validation is
            // aborted with an exception rather than a notification.
            if (!productRecommendation.TryGetScenarioTemplate(scenario.TemplateName(), scenario.MaterialNumber.Value, ioPlanning.IOSystem, out productSignal))
            {
                throw new ToolException(UriHelper.CreateUri(ioPlanning), Messages.ScenarioNotAvailableInTargetSystem, productRecommendation.GetSignalType(ioPlanning.IOSystem, scenario.Category, null).LongName(), scenario.Description(null), ioPlanning.IOSystem);
            }
            // High-availability scenarios keep their own attributes. Others are reinitialised from
            // the product template only when it differs from the caller's template.
            if (kind != GroupingKind.HighAvailability && !productSignal.Equals(template))
            {
                scenario.InitFrom(productSignal, productSignal);
            }
            return result;
        }

        /// <summary>
        /// If the referenced product for the given scenario isn't available in the target system,
        /// a replacement is searched. If no replacement is available, the device binding inside
        /// the scenario is removed.
        /// </summary>
        /// <param name="scenario"></param>
        /// <returns>True, if the device binding is invalid and must be removed.</returns>
        bool RemoveInvalidDeviceBinding(IAttributeBlock scenario, out IProductInfo product)
        {
            bool result = false;
            var materialNumber = scenario.MaterialNumber.Value;
            // When the product is missing in the target IO system, the lookup without an IO system
            // only serves to fill product for the message. The binding is cleared either way, and
            // true is returned.
            if (!productRecommendation.TryGetProduct(ioPlanning.IOSystem, materialNumber, out product))
            {
                productRecommendation.TryGetProduct(materialNumber, out product);
                scenario.MaterialNumber = null; // this means deletes also product family
                scenario.ProductFamily = null;
                result = true;
            }
            return result;
        }

    }
}
