/*
 * Proposes how a station's IO scenarios are split into device sections and returns each section's
 * scenario list in order. Build gathers the safety bridge islands, then passes every IO scenario
 * through Add, which picks a list by section scenario, signal quality or grouping, recursing into
 * section and grouped scenarios. Two helpers find or create Default and intrinsically safe
 * sections, keeping the ordered deviceSections list and the sectionScenarios lookup in step.
 * Island placeholders not placed beside one of their scenarios land in the first section.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syritia.Atom;
using Syritia.Common;
using Syritia.ObjectStore;

namespace Syritia.Planning
{
    /// <summary>
    /// Diese Klasse schlägt die Anzahl der Device Sections einer Automatisierungstation samt Zuordnung der Ads-Szenarien
    /// vor. Es können auch Safety Bridge-Projekte eingebunden werden.
    /// </summary>
    internal class DeviceSectionBuilder
    {
        private readonly IEquipmentArea station;
        /// <summary>
        /// Maps each section scenario to the tuple it owns in deviceSections, so scenarios pointing
        /// at the same section share one list and a second registration can be detected.
        /// </summary>
        private readonly Dictionary<IAttributeBlock, (DeviceSectionType type, List<IAttributeBlock> list)> sectionScenarios = new Dictionary<IAttributeBlock, (DeviceSectionType, List<IAttributeBlock>)>();

        /// <summary>
        /// Ordered result; index 0 starts as a Default section and no insertion ever happens before
        /// it.
        /// </summary>
        private readonly List<(DeviceSectionType type, List<IAttributeBlock> list)> deviceSections = 
            new List<(DeviceSectionType type, List<IAttributeBlock> list)> { (DeviceSectionType.Default, new List<IAttributeBlock>()) };

        /// <summary>
        /// Aspects whose placeholder is still pending; Add removes an aspect once its placeholder
        /// is placed, so each is added once.
        /// </summary>
        private HashSet<IAspect> safetyBridgeIslands;

        /// <summary>
        /// Initialisiert eine neue Instanz der <see cref="DeviceSectionBuilder"/>-Klasse.
        /// </summary>
        /// <param name="station">automatisierte Station, für welche beim Build-Aufruf Device Sections zugeordnet werden</param>
        public DeviceSectionBuilder(IEquipmentArea station)
        {
            this.station = station;
        }

        /// <summary>
        /// Ermittelnt die Device Sections.
        /// </summary>
        public IEnumerable<List<IAttributeBlock>> Build()
        {
            // Set on every call and must exist before any Add, which reads it.
            safetyBridgeIslands = station.Plant().SafetyBridgeIslands(station).ToHashSet();

            foreach (var scenario in station.IOScenarios())
            {
                Add(scenario);
            }

            // Aussortierte Safety Applikationen werden der ersten Device Section zugewiesen.
            foreach (IApp safetyApp in safetyBridgeIslands.Cast<IApp>())
            {
                deviceSections[0].list.Add(safetyApp.SafetyBridgeLogicScenario());
            }

            // Lazy projection, so enumeration sees the lists as they are at that time.
            return deviceSections.Select(tuple => tuple.list);
        }

        /// <summary>
        /// Weist dem Szenario seine Device Section zu.
        /// </summary>
        private void Add(IAttributeBlock scenario)
        {
            List<IAttributeBlock> list;
            IAttributeBlock sectionScenario = scenario.SectionScenario();
            if (scenario.IsSection)
            {
                IAttributeBlock childScenario = scenario.Section;
                // The nested section is registered first, so its device section comes before this
                // one in the list.
                if (childScenario != null && !sectionScenarios.ContainsKey(childScenario))
                {
                    Add(childScenario);
                }

                list = new List<IAttributeBlock>();
                var deviceSection = (scenario.SectionType, list);
                
                // A scenario may become a section only once; a repeat means the planning cannot be
                // mapped onto the station's IO system.
                if (sectionScenarios.ContainsKey(scenario))
                {
                    throw new ToolException("SignalPlanningCanNotBeRealizedInOSystem", station.StationName(), ToolResources.ValueStrings.GetString(station.IOSystem()));
                }
                
                sectionScenarios.Add(scenario, deviceSection);
                
                // New sections go before the first intrinsically safe one, keeping those at the
                // end; e.g. [Default, IS] becomes [Default, new, IS].
                var index = deviceSections.FindIndex(item => item.type == DeviceSectionType.IntrinsicallySafe);
                if (index < 0)
                {
                    deviceSections.Add(deviceSection);
                }
                else
                {
                    deviceSections.Insert(index, deviceSection);
                }
            }
            else if (sectionScenario == null)
            {
                list = scenario.GetSignalQuality() == SignalQuality.SafeThroughHardware ? GetIntrinsicallySafeSection() : GetDefaultDeviceSection();
            }
            else
            {
                if (sectionScenarios.TryGetValue(sectionScenario, out var tuple))
                {
                    list = tuple.list;
                }
                else
                {
                    // Registers the section on demand, after which the lookup holds it.
                    Add(sectionScenario);
                    list = sectionScenarios[sectionScenario].list;
                }
            }

            GroupingKind groupingKind = scenario.GetGroupingKind();

            // Grouped scenarios are not placed themselves; each member is resolved on its own, and
            // list is then only used for a safety bridge placeholder.
            if (groupingKind == GroupingKind.Generic || groupingKind == GroupingKind.Weak)
                foreach (var g in scenario.GetGrouping())
                    Add(g);

            else
                list.Add(scenario);

            // Wenn der Signalbaustein zu einer Safety Applikation im fremden Projekt gehört, wird der Platzhalterbaustein hinzugefügt.
            if (safetyBridgeIslands.Contains(scenario.Aspect))
            {
                safetyBridgeIslands.Remove(scenario.Aspect);
                IApp safetyApp = (IApp)scenario.Aspect;
                list.Add(safetyApp.SafetyBridgeLogicScenario());
            }
        }

        /// <summary>
        /// Findet die aktuelle intrinsisch sichere Device Section oder erstellt eine.
        /// </summary>
        private List<IAttributeBlock> GetIntrinsicallySafeSection()
        {
            (DeviceSectionType type, List<IAttributeBlock> list) tuple = deviceSections.Last();
            // Only the last section is reused, so intrinsically safe signals following another
            // section start a new one.
            if (tuple.type != DeviceSectionType.IntrinsicallySafe)
            {
                tuple = (DeviceSectionType.IntrinsicallySafe, new List<IAttributeBlock>());
                deviceSections.Add(tuple);
            }
            return tuple.list;
        }

        /// <summary>
        /// Findet oder erstellt eine Device Section, die Signale standardmäßig aufnimmt.
        /// </summary>
        private List<IAttributeBlock> GetDefaultDeviceSection()
        {
            List<IAttributeBlock> list = null;
            // Walks backwards: the nearest Default wins unless a section typed below Rack comes
            // first, in which case a new Default is inserted right after it; other sections are
            // skipped. E.g. [Default, A, B] with A below Rack and B neither Default nor below Rack
            // gives [Default, A, Default, B].
            for (var i = deviceSections.Count - 1; i >= 0; i--)
            {
                var tuple = deviceSections[i];
                if (tuple.type == DeviceSectionType.Default)
                {
                    list = tuple.list;
                    break;
                }

                if (tuple.type < DeviceSectionType.Rack)
                {
                    list = new List<IAttributeBlock>();
                    deviceSections.Insert(i + 1, (DeviceSectionType.Default, list));
                    break;
                }
            }

            // Not null, since the scan reaches index 0, which is always a Default section.
            return list;
        }
    }
}
