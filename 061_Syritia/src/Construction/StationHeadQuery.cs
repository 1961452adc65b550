using System.Collections.Generic;
using System.Linq;
using Syritia.Atom;
using Syritia.Recommendation;
using Syritia.ObjectStore.DomainObjects;

namespace Syritia.Construction
{
    /// <summary>
    /// Works out which bus couplers can head a station, using the station's first product family
    /// and the bus coupler approvals of its scenarios.
    /// </summary>
    public class StationHeadQuery
    {
        private readonly IProductRecommendation productRecommendation;
        private readonly HashSet<string> mandatoryStationsHeads;
        private readonly string productFamily;

        public StationHeadQuery(IEquipmentArea station, IProductRecommendation productRecommendation)
        {
            this.productRecommendation = productRecommendation;
            mandatoryStationsHeads = InitMandatoryStationHeads(station);
            // Only the first product family counts; a station with no product family throws here.
            productFamily = station.ProductFamilies().First();
        }

        /// <summary>
        /// Expects at least one planning group; an empty list throws on the first index.
        /// </summary>
        public IEnumerable<IMaterial> PossibleStationHeads(List<ScenarioProductCollection> planningGroups)
        {
            // Ziel ist es aus allen PlanningGroups die möglichen Stationsköpfe zu ermitteln. 
            //
            // Da die PlanningGroups dieselben Materialien umfassen, können nur die Materialen
            // der ersten PlanningGroup verwendet werden
            //
            // Es ergibt nur Sinn nach Stationsköpfen zu suchen, wenn die Stations-Variante dies erfordert 
            // (in dem die IOScenarios WAGO Buskoppler oder Profibus Master enthalten)
            var set = new HashSet<IMaterial>();
            foreach (var tuple in planningGroups[0])
            {
                var type = tuple.Ensemble.Any.InterfaceType;
                if (type == AttributeBlockTypes.FieldBusFeature ||
                    type == AttributeBlockTypes.LocalBusFeature || type == AttributeBlockTypes.ControllerFeature)
                {
                    // Das Material-Attribut der Scenarien der WAGO Buskoppler und Profibus Master müssen fixierbar sein 
                    // (und damit dem ProductFamily zugeordnet sein).
                    // Wenn FeldbusScenario fixierte Materialnummer hat, dann ist dies wohl sicherlich ein Stationskopf
                    string fixedMaterialNumber = tuple.Ensemble.MaterialNumbers.First();
                    if (!string.IsNullOrEmpty(fixedMaterialNumber))
                    {
                        // Throws if no pair carries the fixed material number.
                        var material = tuple.Pairs.First(item => item.Material.MaterialNumber == fixedMaterialNumber).Material;
                        if (material.ProductFamily == productFamily)
                        { 
                            set.Add(material);
                            // Leaves the scan of all tuples as soon as a fixed head of this family
                            // is found, so later tuples are not considered.
                            break;
                        }
                    }
                    // Es wird nach allen IO-Scenarios gesucht, die Buskoppler sind, diese haben mindestens einen Kontexte.
                    // Es verbinden sich mindestens 2 IO-Scenarios
                    foreach (MaterialFeaturePair pair in tuple.Pairs)
                    {
                        if (pair.Material.ProductFamily == productFamily && IsStationHead(pair.Material))
                        {
                            set.Add(pair.Material);
                        }
                    }
                }
            }
            // Computed before the single-head check, so it runs even when the single head is
            // returned as is.
            var subProblems = SelectApprovedStationsHeads(set, planningGroups);
            // Wenn es nur ein StationsKopf gibt, dann ist die Auswahl wohl eindeutig.
            if (set.Count == 1)
            {
                return set;
            }

            return RestrictSelectionOfEquivalentStationHeads(subProblems, planningGroups[0]);
        }

        /// <summary>
        /// Narrows the approved head numbers over every pair whose device class ranks above Switch;
        /// an intersection that would become empty is ignored, so the previous numbers are kept.
        /// Example: heads {A, B, C}, approvals {B, C, D} then {D}: result {B, C}.
        /// </summary>
        private HashSet<IMaterial> SelectApprovedStationsHeads(HashSet<IMaterial> set, List<ScenarioProductCollection> subProblems)
        {
            var stationHeadsNumbers = set.Select(item => item.MaterialNumber).ToList();
            var subSet = new HashSet<IMaterial>();
            foreach (var tuples in subProblems)
            {
                foreach (var tuple in tuples)
                {
                    foreach (var pair in tuple.Pairs)
                    {
                        var material = pair.Material;
                        if (material.GetDeviceClass() > DeviceClass.Switch)
                        {
                            var newStationsHeadNumbers =
                                stationHeadsNumbers.Intersect(material.BusCouplerApprovals()).ToList();
                            if (newStationsHeadNumbers.Count > 0)
                            {
                                stationHeadsNumbers = newStationsHeadNumbers;
                            }
                        }
                        else if (set.Contains(material))
                        {
                            // Heads that appear directly in the planning groups stay candidates
                            // besides the approved ones.
                            subSet.Add(material);
                        }

                    }
                }
            }
            // Wenn bei der Verschneidung "Bussystem - Feldbus"-"genehmigte Stationsköpfe(externe Produkte)" weniger Produkte übrig bleiben, 
            // als bereits im Set enthalten sind dann, werden die genehmigten Produkte ergänzt.
            foreach (var stationHeadsNumber in stationHeadsNumbers)
            {
                subSet.Add(productRecommendation.GetMaterial(stationHeadsNumber));
            }

            return subSet;
        }

        /// <summary>
        /// Groups heads that cover exactly the same ensembles and keeps one per group: the only
        /// mandatory one, otherwise the best recommended one. A group whose filter leaves nothing
        /// yields nothing.
        /// </summary>
        private IEnumerable<IMaterial> RestrictSelectionOfEquivalentStationHeads(HashSet<IMaterial> set, ScenarioProductCollection tuples)
        {
            var stationHeadEnsembles = EnsemblesToStationHeads(set, tuples);

            // G R O U P E D (stationHeadEnsembles)
            var groups = new List<List<IMaterial>>();
            // I F (FixedStationHead)
            var fixedStationHead = stationHeadEnsembles.First;
            // Each pass takes the first remaining head, moves every later head with equal
            // ensembles into its group and removes them, so every head lands in exactly one group.
            while(fixedStationHead != null)
            {
                // L E T group = NEW StationHeadList * INITIALIZED WITH * FixedStationHead.StationHead
                var group = new List<IMaterial> { fixedStationHead.Value.Item1 };
                groups.Add(group);

                // L E T ensembles = FixedStationHead.Ensembles
                var ensembles = fixedStationHead.Value.Item2;

                // M A T C H E D (StationHead)
                var matchingStationHead = fixedStationHead.Next;
                while (matchingStationHead != null)
                {
                    // I F (ensembles = StationHead.Ensembles)
                    if (AreEqual(ensembles, matchingStationHead.Value.Item2))
                    {
                        // T R A N S F E R (StationHead.StationHead --> group)
                        group.Add(matchingStationHead.Value.Item1);
                        // R E M O V E (S T A T I O N H E A D --> stationHeadEnsembles) * R E T A I N (NEXT ITEM)
                        var next = matchingStationHead.Next;
                        stationHeadEnsembles.Remove(matchingStationHead);
                        matchingStationHead = next;
                    }
                    else
                    {
                        matchingStationHead = matchingStationHead.Next;
                    }
                }

                // R E M O V E (FixedStationHead --> stationHeadEnsembles)
                var next2 = fixedStationHead.Next;
                stationHeadEnsembles.Remove(fixedStationHead);
                fixedStationHead = next2;
            }

            foreach (var group in groups)
            {
                // Es werden nur diejenigen Stationsköpfe genommen, deren Bestellnummer in der Mindestkonfiguration vorkommen.
                var candidates = mandatoryStationsHeads.Count > 0 ? group.Where(IsMandatoryStationHead).ToList() : group;
                if (candidates.Count == 1)
                {
                    yield return candidates[0];
                }
                else if (candidates.Count > 1 && productRecommendation.TryGetBestItem(candidates, item => item, out var best))
                {
                    yield return best;
                }
            }
        }

        /// <summary>
        /// Lists for each head the ensembles it appears in, in first-seen order; heads not present
        /// in the tuples are left out.
        /// </summary>
        private static LinkedList<(IMaterial, List<ScenarioEnsemble>)> EnsemblesToStationHeads(HashSet<IMaterial> stationHeads, ScenarioProductCollection tuples)
        {
            var dict = new Dictionary<IMaterial, List<ScenarioEnsemble>>();
            var result = new LinkedList<(IMaterial stationHead, List<ScenarioEnsemble> ensembles)>();
            foreach (var tuple in tuples)
            {
                var ensemble = tuple.Ensemble;
                foreach (var pair in tuple.Pairs)
                {
                    var material = pair.Material;
                    if (!stationHeads.Contains(material)) continue;
                    if (!dict.TryGetValue(material, out var item))
                    {
                        item = new List<ScenarioEnsemble>();
                        dict.Add(material, item);
                        result.AddLast((material, item));
                    }
                    item.Add(ensemble);
                }
            }
            return result;
        }

        private static bool AreEqual(List<ScenarioEnsemble> a, List<ScenarioEnsemble> b)
        {
            // Count plus Except treats lists as equal sets; duplicates inside one list can make
            // unequal lists compare equal or equal ones differ.
            return a.Count == b.Count && !a.Except(b).Any();
        }


        // 1. Es wird auf alle AttributeBundles geschaut
        // 2. Von diesen AttributeBundles wird die MaterialNummer geholt; Bundles ohne Materialnummer werden übergangen.
        // 3. Für das Material jeder Materialnummer wird die Methode BusCouplerApprovals aufgerufen, welche eine Menge von Materialnummer 
        //    liefert. Dann wird diese der Menge 'set' hinzugefügt.
        private HashSet<string> InitMandatoryStationHeads(IEquipmentArea station)
        {
            var set = new HashSet<string>();
            // Scenarios without material number are skipped, so a station with none has no
            // mandatory heads and no filtering happens.
            var list = station.Scenarios().Where(s => !string.IsNullOrEmpty(s.MaterialNumber.Value)).ToList();
            foreach (var block in list)
            {
                foreach (var material in productRecommendation.GetMaterial(block.MaterialNumber.Value).BusCouplerApprovals())
                    set.Add(material);
            }
            return set;
        }

        private static bool IsStationHead(IMaterial material)
        {
            var device = material.GetDevice();
            // Both masters and switches count as station heads.
            return device.Class == DeviceClass.Master || device.Class == DeviceClass.Switch;
        }

        private bool IsMandatoryStationHead(IMaterial material)
        {
            return mandatoryStationsHeads.Contains(material.MaterialNumber);
        }
    }
}
