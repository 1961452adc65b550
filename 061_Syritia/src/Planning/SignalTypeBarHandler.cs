/*
 * Keeps the equipment area's signal type bar in step with the planning's scenarios, with one
 * signal type entry per scenario category. Add, Delete and Remove unfold grouped scenarios
 * recursively and act on their leaf members. Add creates a missing entry and then re-sorts the
 * bar, while Delete and Remove delete an entry once its last scenario is gone. SortSignalTypes
 * orders entries by where each category first appears among the planning's IO feature primitives.
 */
using System.Collections.Generic;
using Syritia.Atom;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.Recommendation;
using System.Linq;

namespace Syritia.Planning
{
    internal class SignalTypeBarHandler
    {
        private readonly IPlanning planning;
        private readonly IProductRecommendation productRecommendation;
        private readonly IObjectStoreDocument document;


        public SignalTypeBarHandler(IPlanning planning, IProductRecommendation productRecommendation)
        {
            this.planning = planning;
            this.productRecommendation = productRecommendation;
            document = planning.Document();
        }

        /// <summary>
        /// Only IO features and potential distribution features get a signal type, and other leaf
        /// scenarios are ignored. A scenario already listed under its category is not added again,
        /// so repeating Add for the same scenario changes nothing.
        /// </summary>
        public void Add(IAttributeBlock scenario)
        {
            if (scenario.GetGroupingKind() == GroupingKind.Group)
            {
                scenario.GetGrouping().ForEach(Add);
                return;
            }
            if (scenario is IIOFeature || scenario is IPotentialDistributionFeature)
            {
                var key = scenario.Category;
                var signalTypeBar = planning.EquipmentArea.SignalTypeBar();
                var signalType = signalTypeBar.TryGetSignalType(key);
                if (signalType == null)
                {
                    // A new entry is created under the category key and takes its category from
                    // the recommendation for the current IO system; the re-sort then moves it into
                    // place.
                    signalType = document.CreateObject<ISignalType>(key);
                    signalType.Category = productRecommendation.GetSignalCategory(planning.IOSystem, key).SimpleName();
                    signalTypeBar.SignalTypes.Add(signalType);
                    SortSignalTypes();
                }
                else
                {
                    signalType = signalTypeBar.SignalTypes.DomainObject(key);
                }
                if (!signalType.Scenarios.Contains(scenario))
                {
                    signalType.Scenarios.Add(scenario);
                }
            }
        }

        /// <summary>
        /// This only adds: members are registered, but entries for scenarios no longer in the group
        /// are left as they are.
        /// </summary>
        public void Update(IAttributeBlockGroup scenario)
        {
            scenario.Grouping.ForEach(Add);
        }

        /// <summary>
        /// The signal type for the scenario's category is looked up without a fallback, so it is
        /// expected to exist.
        /// </summary>
        public void Delete(IAttributeBlock scenario)
        {
            if (scenario.GetGroupingKind() == GroupingKind.Group)
            {
                scenario.GetGrouping().ForEach(Delete);
                return;
            }
            if (scenario is IIOFeature || scenario is IPotentialDistributionFeature)
            {
                var signalType = planning.EquipmentArea.SignalTypeBar().SignalTypes.DomainObject(
                    scenario.Category);
                signalType.Scenarios.Remove(scenario);
                if (signalType.Scenarios.Count == 0)
                {
                    signalType.Delete();
                }
            }
        }

        /// <summary>
        /// Unlike Delete, this tolerates a category with no entry and applies to any leaf scenario,
        /// not only IO or potential distribution features.
        /// </summary>
        public void Remove(IAttributeBlock scenario)
        {
            if (scenario.GetGroupingKind() == GroupingKind.Group)
            {
                scenario.GetGrouping().ForEach(Remove);
                return;
            }
            var key = scenario.Category;
            if (planning.EquipmentArea.SignalTypeBar().SignalTypes.TryGetDomainObject(key, out ISignalType signalType))
            {
                var scenarios = signalType.Scenarios;
                scenarios.Remove(scenario);
                if (scenarios.Count == 0)
                {
                    signalType.Delete();
                }
            }
        }
		
        public void SortSignalTypes()
        {
            // Distinct keeps first occurrences, so categories rank by their first IO feature in
            // the primitives. A signal type whose name is not among these keys gets index -1 and
            // sorts ahead of all matched ones.
            var sortedKeys = planning.GetPrimitives().OfType<IIOFeature>().Select(scenario => scenario.Category).Distinct().ToList();
            var signalTypes = planning.EquipmentArea.SignalTypeBar().SignalTypes;
            var current = 0;
            // Iterates over a snapshot ordered by position in sortedKeys because entries are moved
            // while walking. Any signal type not already at the running slot is moved to that slot.
            // Example: bar [B, A] with keys [A, B]: the walk visits A first and moves it to slot 0,
            // then B is already at slot 1.
            foreach (var signalType in signalTypes.OrderBy(st => sortedKeys.IndexOf(st.SimpleName())).ToList())
            {
                if (!ReferenceEquals(signalTypes.ElementAt(current), signalType))
                {
                    signalTypes.Remove(signalType);
                    signalTypes.Insert(current, signalType);
                }
                current++;
            }
        }
    }
}
