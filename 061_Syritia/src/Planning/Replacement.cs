using System;
using System.Linq;
using Syritia.Atom;
using Syritia.Common;
using Syritia.Recommendation;

namespace Syritia.Planning
{
    /// <summary>
    /// Picks the scenario of the target IO system closest in order to a given one whose products
    /// pass the filter and device approval.
    /// </summary>
    class Replacement
    {
        readonly IProductRecommendation productRecommendation;
        readonly ProductFilter filter;
        readonly IDeviceApprove deviceApprove;
        readonly string ioSystem;

        public Replacement(string ioSystem, IProductRecommendation productRecommendation, ProductFilter filter, IDeviceApprove deviceApprove)
        {
            this.ioSystem = ioSystem;
            this.productRecommendation = productRecommendation;
            this.filter = filter;
            this.deviceApprove = deviceApprove;
        }

        /// <summary>
        /// Find a scenario which can replace the given one, if it is not contained in the target module.
        /// </summary>
        /// <param name="scenario">The scenario to replace</param>
        /// <returns>The replaced scenario or, if there is no replacement, null.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="scenario"/> is null.</exception>
        public IAttributeBlock FindReplacingScenario(IAttributeBlock scenario)
        {
            if (scenario == null)
            {
                throw new ArgumentNullException("scenario");
            }
            IAttributeBlock result = null;
            var signalTypeName = scenario.Category;
            var variants = productRecommendation.GetScenarios(ioSystem).Where(t => t.InterfaceType == scenario.InterfaceType && t.Category == signalTypeName).OrderBy(t => t.Order()).ToList();
            // With no variant of the same category, falls back to any scenario with the same
            // interface type.
            if (variants.Count == 0)
            {
                variants = productRecommendation.GetScenarios(ioSystem).Where(t => t.InterfaceType == scenario.InterfaceType).OrderBy(t => t.Order()).ToList();
            }
            if (variants.Count > 0)
            {
                int actualOrder = scenario.Order();
                // A single variant is taken if products fit it either with the old scenario's
                // values applied or on its own; otherwise the result is null.
                if (variants.Count == 1)
                {
                    // return first variant when it can handle the product and fit to the scenario
                    if (productRecommendation.SelectProducts(CreateMock(scenario, variants[0]), filter, deviceApprove).Any())
                    {
                        result = variants[0];
                    }
                    // return first scenario when it can handle the product 
                    else if (productRecommendation.SelectProducts(variants[0], filter, deviceApprove).Any())
                    {
                        result = variants[0];
                    }
                }
                else
                {
                    // Search starts at the first variant whose order is at least the current one;
                    // if none exists, only the lower ones are tried.
                    int startIndex = variants.IndexOfFirst(v => v.Order() >= actualOrder);
                    if (startIndex < 0)
                    {
                        startIndex = variants.Count;
                    }
                    // Tries higher or equal orders upward first, then lower ones downward.
                    // Example: orders 1,3,5,7 and current 4 give 5,7,3,1.
                    foreach (var variant in variants.Skip(startIndex).Concat(variants.Take(startIndex).Reverse()))
                    {
                        // return variant when it can handle the product and fit to the scenario
                        if (AnyProduct(scenario, variant))
                        {
                            result = variant; 
                            break;
                        }
                        // return variant when it can handle the product 
                        if (AnyProduct(variant))
                        {
                            result = variant;
                            break;
                        }
                    }
                }
            }
            return result;
        }

        bool AnyProduct(IAttributeBlock variant)
        {
            return productRecommendation.SelectProducts(variant, filter, deviceApprove).Any();
        }

        bool AnyProduct(IAttributeBlock scenario, IAttributeBlock variant)
        {
            return productRecommendation.SelectProducts(CreateMock(scenario, variant), filter, deviceApprove).Any();
        }

        /// <summary>
        /// Builds a copy of the scenario with the variant's values applied, so the real scenario is
        /// never changed while probing.
        /// </summary>
        static IAttributeBlock CreateMock(IAttributeBlock scenario, IAttributeBlock variant)
        {
            IAttributeBlock result = new AttributeBlockMock(scenario);
            using (result.Attribution())
            {
                result.InitFrom(variant, null);
            }
            return result;
        }

    }
}
