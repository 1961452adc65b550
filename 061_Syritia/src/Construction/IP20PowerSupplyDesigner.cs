/*
 * Applies and checks edits to the ordered units of an electrical network. Removal and replacement
 * are always allowed. A move is refused when it targets the first position, or when it would move
 * a supply that is currently the network's first unit. Replacement swaps units pairwise, then
 * removes the leftover old units or inserts the extra new ones after their predecessors.
 */
using Syritia.Atom;
using Syritia.Common;
using Syritia.Construction.Algorithms;
using Syritia.ObjectStore;
using Syritia.Recommendation;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace Syritia.Construction
{
    public abstract class IP20PowerSupplyDesigner : PowerSupplyDesigner
    {
        protected IP20PowerSupplyDesigner(IConstructor constructor, IProductRecommendation productRecommendation, INotificationHandler notificationHandler, string supply, IEquipmentArea equipmentArea)
            : base(constructor, productRecommendation, notificationHandler, supply, equipmentArea)
        {
        }

        protected override IResult CanRemoveUnits(IList<IElectricalUnit> units) => Result.OK;

        protected override IResult CanMoveUnits(IList<IElectricalUnit> units, IElectricalUnit precedingUnit)
        {
            IResult result = Result.OK;

            if (precedingUnit == null)
            {
                result = Result.Failure(new ToolException("The devices can not be moved to first position."));
            }
            else
            {
                IElectricalNetwork network = precedingUnit.Network;
                foreach (IElectricalUnit unit in units)
                {
                    // Only the unit at index 0 counts as the initial supply, so a supply elsewhere
                    // in the network can be moved; each offending unit overwrites result, so only
                    // the last failure is returned.
                    if (unit.InterfaceType == DomainTypes.ElectricalSupply && network.Units[0].Equals(unit))
                    {
                        result = Result.Failure(new ToolException(UriHelper.CreateUri(unit.ParentDevice), "'{0}' is the initial power supply and cannot be moved.", unit.ParentDevice));
                    }
                }
            }

            return result;
        }

        protected override IResult CanReplaceUnits(IList<IElectricalUnit> units, IList<IElectricalUnit> newUnits) => Result.OK;

        protected override void ReplaceUnits(IList<IElectricalUnit> units, IList<IElectricalUnit> newUnits)
        {
            // CanReplaceUnits returns OK in this class, so this throws only when a subclass
            // overrides it with a failing check.
            Result.ThrowExceptionOnFailure(CanReplaceUnits(units, newUnits));

            // Replace units
            int i = 0;
            int maxUnits = System.Math.Min(units.Count, newUnits.Count);
            // First() throws on an empty list, and every unit is replaced or removed through this
            // one network.
            IElectricalNetwork network = units.First().Network;
            for (; i < maxUnits; i++)
            {
                network.Replace(units[i], newUnits[i]);
            }

            // If not all of them are used, remove the remaining ones if there are remaining
            if (units.Count > newUnits.Count)
            {
                // Here i equals newUnits.Count, so with 5 old and 3 new units the first three are
                // replaced and the last two removed.
                units.Skip(i).ForEach(network.Remove);
            }
            else  // Add new ones if the new units list is longer
            {
                for (; i < newUnits.Count; i++)
                {
                    // Each extra unit goes after the new unit before it, which is already in the
                    // network because index i - 1 was replaced or inserted on the previous step;
                    // Insert is the fallback when TryInsert returns false.
                    if (!network.TryInsert(newUnits[i], newUnits[i - 1]))
                    {
                        network.Insert(newUnits[i], newUnits[i - 1]);
                    }
                }
            }
        }

        /// <summary>
        /// Calls are compiled out in non-DEBUG builds; it throws when the units span several
        /// networks, and also for an empty list, since that gives zero groups.
        /// </summary>
        [Conditional("DEBUG")]
        private static void CheckUnits(IList<IElectricalUnit> units)
        {
            if (units.GroupBy(unit => unit.Network).ToList().Count != 1)
            {
                throw new System.InvalidOperationException("One or more electrical units don't belong to the current network.");
            }
        }
    }
}
