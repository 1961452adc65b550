/*
 * Copies the IO scenarios of a source equipment area into the station of a StationPlanner and
 * adapts each one to that station's IO system. Do clones each source scenario, adds the clone to
 * the station's planning, records it in a source-to-clone map and registers it with the signal
 * type bar; a second pass then rebuilds section membership from that map. A non-group scenario
 * takes a supported template with the same template name and material number, or else a
 * replacement, and the user is notified of replacements, changed attributes and dropped user
 * device sections. A scenario with no usable target template stops Do with a ToolException.
 */
using System.Collections.Generic;
using System.Linq;
using Syritia.Atom;
using Syritia.Common;
using Syritia.ObjectStore;
using Syritia.Recommendation;
using ToolResources;

namespace Syritia.Planning
{
    internal class StationCopy
    {
        private readonly StationPlanner stationPlanner;

        private readonly IEquipmentArea station;

        private readonly IProductRecommendation productRecommendation;

        private readonly INotificationHandler notificationHandler;

        private readonly SignalTypeBarHandler signalTypeBarHandler;

        private readonly Validator validator;

        private readonly Replacement replacement;

        /// <summary>
        /// Set by Do and read afterwards by RestoreSections and the section label lookup.
        /// </summary>
        private IEquipmentArea sourceStation;

        /// <summary>
        /// Maps each source scenario to its clone. It is filled by Do and never cleared, so a
        /// second Do on the same instance with an already mapped scenario throws on Add.
        /// </summary>
        private readonly Dictionary<IAttributeBlock, IAttributeBlock> mapping = new Dictionary<IAttributeBlock, IAttributeBlock>();

        public StationCopy(StationPlanner stationPlanner, IProductRecommendation productRecommendation, IDeviceApproveProvider deviceApproveProvider, INotificationHandler notificationHandler, SignalTypeBarHandler signalTypeBarHandler)
        {
            this.stationPlanner = stationPlanner;
            this.productRecommendation = productRecommendation;
            this.notificationHandler = notificationHandler;
            this.signalTypeBarHandler = signalTypeBarHandler;
            station = stationPlanner.Station;
            validator = new Validator(station.Planning(), productRecommendation, notificationHandler);
            // The replacement search is limited by a product filter for this station and by the
            // station's device approval.
            replacement = new Replacement(stationPlanner.IOSystem, productRecommendation, new ProductFilter(station, null), deviceApproveProvider.GetDeviceApprove(station));
        }

        public void Do(IEquipmentArea source)
        {
            sourceStation = source;
            var scenarios = station.Planning().Scenarios;
            foreach (var original in sourceStation.IOScenarios())
            {
                var clone = CloneScenario(original);
                scenarios.Add(clone);
                mapping.Add(original, clone);
		        signalTypeBarHandler.Add(clone);
            }
            // Sections are restored only after every clone is mapped, because a section can list
            // members that come later in the source list.
            RestoreSections();
        }

        private void RestoreSections()
        {
            foreach (var pair in sourceStation.IOScenarios())
            {
                if (!pair.IsSection)
                {
                    continue;
                }
                // Sections whose clone CloneScenario turned into a plain scenario are skipped.
                // Members are resolved through the map, so each member must be one of the source's
                // IO scenarios, or the indexer throws.
                var target = mapping[pair];
                if (!target.IsSection)
                {
                    continue;
                }
                foreach (var original in pair.SectionMembers)
                {
                    target.SectionMembers.Add(mapping[original]);
                }
            }
        }

        private IAttributeBlock CloneScenario(IAttributeBlock scenario)
        {
            IAttributeBlock clone;
            // Groups are copied whole and validated against the plant signal with the same
            // template name, or against the source group itself when the plant has none.
            if (scenario.GetGroupingKind() == GroupingKind.Group)
            {
                clone = station.Document().Copy(scenario);
                var group = station.Plant().MySignals().FirstOrDefault(mySignal => mySignal.TemplateName() == scenario.TemplateName());
                validator.Validate(clone, group ?? scenario);
            }
            else if (!TryCloneScenario(scenario, out clone))
            {
                throw new ToolException("ScenarioNotAvailableInTargetSystem",
                    productRecommendation.GetSignalType(stationPlanner.IOSystem, scenario.Category).LongName(),
                    scenario.Description(),
                    ValueStrings.GetString(stationPlanner.IOSystem));
            }
            // User device sections are kept only where the station planner supports them;
            // otherwise the clone becomes a plain scenario and the user is told.
            if (clone.IsSection && clone.SectionType == DeviceSectionType.UserDevice && !stationPlanner.UserDeviceSectionsSupported)
            {
                clone.IsSection = false;
                NotifyUserDeviceSectionNotSupported(scenario);
            }
            return clone;
        }

        private void NotifyUserDeviceSectionNotSupported(IAttributeBlock scenario)
        {
            var sectionName = scenario.SectionName();
            if (string.IsNullOrEmpty(sectionName))
            {
                // An unnamed section is labelled by its position among the source's unnamed
                // sections, counted from one: with index 1 the label is the user device text
                // followed by 2.
                var index = sourceStation.IOScenarios().Where(item => item.IsSection && string.IsNullOrEmpty(item.SectionName())).IndexOfElement(scenario);
                sectionName = string.Concat(ValueStrings.GetString(DeviceSectionType.UserDevice), " ", index + 1);
            }
            this.notificationHandler.Post(station.CreateUri(), "NotSupportedUserDeviceSection", station.IOSystem(), sectionName);
        }

        private bool TryCloneScenario(IAttributeBlock scenario, out IAttributeBlock clone)
        {
            var result = TryCreateTargetScenario(scenario, out clone);
            if (result)
            {
                // A different template name means a replacement was used, and the old and new
                // signal types are reported. With the same template, attribute changes against the
                // source template are reported instead.
                if (scenario.TemplateName() != clone.TemplateName())
                {
                    notificationHandler.Post("SignalReplacedNotAvailableInTargetSystem",
                        productRecommendation.GetSignalType(stationPlanner.IOSystem, scenario.Category).LongName(),
                        scenario.Description(),
                        ValueStrings.GetString(stationPlanner.IOSystem),
                        productRecommendation.GetSignalType(stationPlanner.IOSystem, clone.Category).LongName(),
                        clone.Description());
                }
                else
                {
                    var sourceTemplate = productRecommendation.GetScenarioTemplate(scenario.TemplateName(), scenario.MaterialNumber.Value, stationPlanner.IOSystem);
                    new NotifyChangedAttribute(stationPlanner.IOSystem, productRecommendation, notificationHandler).Notify(scenario, sourceTemplate, clone);
                }
            }
            return result;
        }

        private bool TryCreateTargetScenario(IAttributeBlock sourceScenario, out IAttributeBlock targetScenario)
        {
            // The material number counts only when it is set and allowed on this station. Failing
            // the lookup, the replacement search supplies the template, and that can also be null.
            if (!productRecommendation.TryGetSupportedScenarioTemplate(sourceScenario.TemplateName(),
                ApplyValidMaterialNumber(sourceScenario.MaterialNumber.Value),
                stationPlanner.IOSystem, out IAttributeBlock targetTemplate))
            {
                targetTemplate = replacement.FindReplacingScenario(sourceScenario);
            }
            if (targetTemplate != null)
            {
                targetScenario = station.Document().Copy(sourceScenario);
                targetScenario.TemplateName(targetTemplate.SimpleName());
                var sourceTemplate = GetScenarioTemplate(sourceScenario);
                
                using (targetScenario.Attribution())
                {
                    // When the template is unchanged, InitFrom receives both templates. A
                    // replacement starts from its own template defaults, and a display name that
                    // differs from the source template's default is kept as the source scenario's
                    // own display name.
                    if (targetTemplate.TemplateName() == sourceTemplate.TemplateName())
                    {
                        targetScenario.InitFrom(targetTemplate, sourceTemplate);
                    }
                    else if (targetScenario.DisplayName != sourceTemplate.DisplayName)
                    {
                        targetScenario.InitFrom(targetTemplate);
                        targetScenario.DisplayName = sourceScenario.DisplayName;
                    }
                    else
                    {
                        targetScenario.InitFrom(targetTemplate);
                    }
                }
                // A group copy whose members cannot all be matched in the target IO system makes
                // the scenario not clonable.
                if (targetScenario is IAttributeBlockGroup attributeBlockGroup && !ValidateGroup(attributeBlockGroup))
                {
                    targetScenario = null;
                }
            }
            else
            {
                targetScenario = null;
            }
            return targetScenario != null;
        }

        private bool ValidateGroup(IAttributeBlockGroup attributeBlockGroup)
        {
            var result = true;
            // The loop stops at the first member with no template in the target IO system, and
            // members before it keep any re-initialisation already applied. A member is
            // re-initialised only when the target template's material number differs from its own.
            foreach (var item in attributeBlockGroup.Grouping)
            {
                var sourceTemplate = GetScenarioTemplate(item);
                if (!productRecommendation.TryGetScenarioTemplate(item.TemplateName(),
                        ApplyValidMaterialNumber(item.MaterialNumber.Value),
                        stationPlanner.IOSystem, out var targetTemplate))
                {
                    result = false;
                    break;
                }
                if (item.MaterialNumber.Value != targetTemplate.MaterialNumber.Value)
                {
                    using (item.Attribution())
                    {
                        item.InitFrom(targetTemplate, sourceTemplate);
                    }
                }
            }
            return result;
        }

        private string ApplyValidMaterialNumber(string materialNumber)
        {
            // Null stands for no usable material number, whether it is empty or not allowed on
            // this station.
            if (string.IsNullOrEmpty(materialNumber) || !productRecommendation.IsAllowed(materialNumber, station))
            {
                return null;
            }
            return materialNumber;
        }

        private IAttributeBlock GetScenarioTemplate(IAttributeBlock scenario)
        {
            // Uses the IO system of the scenario's own station and falls back to the target
            // station when the scenario has none.
            return productRecommendation.GetScenarioTemplate(scenario.TemplateName(), (string)scenario.MaterialNumber, (scenario.Station() ?? station).IOSystem());
        }
    }
}
