/*
 * Manages the ordered scenario list of one station's planning: adding, pasting, replacing,
 * deleting, importing and rebinding scenarios. Io scenarios are copied into the station's document
 * when needed, validated, named, inserted at an index from ComputeIndex, given instances and
 * registered with the signal type bar handler. System scenarios are placed next to scenarios with
 * the same template name, and their deleted objects and instances go to the station's recycler.
 * Planning.Scenarios, Document and signalTypeBarHandler are state shared by all methods. Derived
 * classes supply the abstract hooks: section membership, reset, delete notifications, maximum load
 * and the six preparation steps that PreparePlanning calls in a fixed order.
 */
using System;
using System.ComponentModel.Composition;
using System.Linq;
using Syritia.Atom;
using Syritia.Common;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.Recommendation;
using System.Collections.Generic;

namespace Syritia.Planning
{
    public abstract class StationPlanner : IStationPlanner
    {
        /// <summary>
        /// Upper bound on the sum of instance counts over all Io scenarios, checked only by the
        /// sibling-based AddIOScenario. Example: 4990 existing items plus a quantity of 10 gives
        /// 5000, which is above 4999, so a ToolException is thrown.
        /// </summary>
        private const int MaximumNumberOfSignalItems = 4999;

        /// <summary>
        /// Built once in the constructor for this planning. Io scenarios added or pasted here are
        /// registered with it, and deleted or removed ones are unregistered, so it stays in step
        /// only while changes go through these methods.
        /// </summary>
        private readonly SignalTypeBarHandler signalTypeBarHandler;

        /// <summary>
        /// Recomputed on every read by summing the instance counts of the current Io scenarios.
        /// </summary>
        private int TotalNumberOfSignalItems =>
            Planning.IOScenarios().Sum(s => s.Instances.Count);

        protected IProductRecommendation ProductRecommendation { get; }

        protected IProfileProvider ProfileProvider { get; }

        protected IDeviceApproveProvider DeviceApproveProvider { get; }

        protected INotificationHandler NotificationHandler { get; }

        protected IObjectStoreDocument Document { get; }

        protected IPlanning Planning { get; }

        /// <summary>
        /// Captured once in the constructor from Planning.Scenarios; the methods below read
        /// Planning.Scenarios directly.
        /// </summary>
        protected IList<IAttributeBlock> Scenarios { get; }

        public IEquipmentArea Station { get; }

        public abstract bool UserDeviceSectionsSupported { get; }

        public abstract string IOSystem { get; }

        public abstract DoubleRange TemperatureRange { get; set; }

        public abstract void Initialize(IProfile profile);

        public abstract void Initialize(IStationPlanner referenceStation);

        public abstract bool CanDelete(IAttributeBlock scenario);

        public abstract IEnumerable<IList<IAttributeBlock>> GetDeviceSections();

        public abstract void ConcentrateStationPlanning(
                IDictionary<IAttributeBlock, ScenarioEnsemble> group);

        public abstract string GetSpecificMemberTemplateName(IAttributeBlock sectionScenario);

        public abstract bool RequiresAtLeastOneSpecificMember(IAttributeBlock sectionScenario);

        public abstract bool IsSpecificMember(IAttributeBlock sectionScenario, IAttributeBlock member);

        /// <summary>
        /// Planning, Scenarios and Document are all derived from the given station and kept for the
        /// planner's lifetime.
        /// </summary>
        protected StationPlanner(IProductRecommendation productRecommendation,
            IProfileProvider profileProvider, IDeviceApproveProvider deviceApproveProvider,
            INotificationHandler notificationHandler, IEquipmentArea station)
        {
            ProductRecommendation = productRecommendation;
            ProfileProvider = profileProvider;
            DeviceApproveProvider = deviceApproveProvider;
            NotificationHandler = notificationHandler;
            Station = station;
            Planning = station.Planning();
            Scenarios = Planning.Scenarios;
            Document = station.Document();
            // Must follow the Planning assignment, because the handler is given Planning.
            signalTypeBarHandler = new SignalTypeBarHandler(Planning, productRecommendation);
        }

        /// <summary>
        /// Dispatches on the template's planning type: Io goes through the checked Io path with its
        /// signal limit, every other type through the system path. The result is cast back to T.
        /// </summary>
        public T Add<T>(T template, int quantity = 1, IAttributeBlock sibling = null,
                InsertPosition position = InsertPosition.Bottom) where T : class, IAttributeBlock
        {
            if (template == null)
            {
                throw new ArgumentNullException(nameof(template));
            }

            T ret;
            if (template.PlanningType == PlanningType.Io)
            {
                ret = (T)AddIOScenario(template, quantity, sibling, position);
            }
            else
            {
                ret = (T)AddSystemScenario(template, quantity, sibling, position);
            }

            return ret;
        }

        /// <summary>
        /// Index-based add, Io only. A negative index appends. Below is passed so that section
        /// membership is updated as for an item placed under its neighbour. This path skips the
        /// total signal limit check, and a non-Io template throws NotImplementedException.
        /// </summary>
        public IAttributeBlock Add(IAttributeBlock template, int quantity, int index)
        {
            if (template == null)
            {
                throw new ArgumentNullException(nameof(template));
            }

            IAttributeBlock scenario;
            if (template.PlanningType == PlanningType.Io)
            {
                scenario = AddIOScenario(template, quantity, index, InsertPosition.Below);
            }
            else
            {
                throw new NotImplementedException();
            }

            return scenario;
        }

        /// <summary>
        /// Pastes several templates in order. The start index is computed once and increased after
        /// each item, so the pasted items keep their relative order. Each entry's flag only matters
        /// when the sibling is not in a section.
        /// </summary>
        public IEnumerable<IAttributeBlock> Paste(
                IList<(IAttributeBlock scenario, int flag)> templates,
                IAttributeBlock sibling, InsertPosition position)
        {
            int i = ComputeIndex(sibling, position);
            // True when the paste target is a section itself or a member of one.
            bool member = sibling != null && (sibling.IsSection || sibling.Section != null);
            var ret = new List<IAttributeBlock>();
            for (int j = 0; j < templates.Count; j++)
            {
                (IAttributeBlock template, int flag) = templates[j];
                // Templates that belong to a parent or to another document are copied. Ones
                // already loose in this document are reset by the derived class and reused as they
                // are.
                if (template.Parent != null || template.Document() != Document)
                {
                    template = Document.Copy(template);
                }
                else
                {
                    Reset(template);
                }

                // Post-increment, so the next template lands directly below this one.
                ret.Add(PasteIOScenario(template, i++));
                // PasteIOScenario deletes every non-Common instance, which can leave none. At
                // least one instance is always kept.
                if (template.Instances.Count == 0)
                {
                    template.AddInstance();
                }

                if (member)
                {
                    // Inside a section, a pasted automatic-routing section is turned into a plain
                    // block instead of staying a section.
                    if (template.IsSection && template.SectionType == DeviceSectionType.AutomaticRouting)
                    {
                        template.IsSection = false;
                    }
                }
                else if (flag >= 0 && j > 0)
                {
                    (IAttributeBlock _, int prevFlag) = templates[j - 1];
                    if (prevFlag >= 0 && flag != prevFlag)
                    {
                        position = InsertPosition.Top;
                    }
                }

                signalTypeBarHandler.Add(template);
                UpdateSectionMembership(template, position);
                // After the first item (or a Top item), later items always follow their
                // predecessor.
                position = InsertPosition.Below;
            }

            return ret;
        }

        /// <summary>
        /// Single paste for Io only. Unlike the list overload it does not reset the template, add a
        /// missing instance or look at flags. Other planning types throw NotImplementedException.
        /// </summary>
        public IAttributeBlock Paste(IAttributeBlock templates, IAttributeBlock sibling,
                InsertPosition position)
        {
            IAttributeBlock ret;
            if (templates.PlanningType == PlanningType.Io)
            {
                int index = ComputeIndex(sibling, position);
                ret = PasteIOScenario(templates, index);
                signalTypeBarHandler.Add(ret);
                UpdateSectionMembership(ret, position);
            }
            else
            {
                throw new NotImplementedException();
            }

            return ret;
        }

        /// <summary>
        /// For Io, the map from IncludeSectionMembers gives the blocks to process as keys and, as
        /// values, the instance counts to keep (see DeleteIOScenarios). The derived class is
        /// notified before and after with the same key list. A system scenario is deleted on its
        /// own, with no notifications.
        /// </summary>
        public void Delete(IAttributeBlock scenario)
        {
            if (scenario == null)
            {
                throw new ArgumentNullException();
            }

            List<IAttributeBlock> removeScenarios;
            if (scenario.PlanningType == PlanningType.Io)
            {
                IDictionary<IAttributeBlock, int> remainTuples =
                        scenario.IncludeSectionMembers();
                removeScenarios = remainTuples.Keys.ToList();
                DeletingIOScenarios(removeScenarios);
                DeleteIOScenarios(remainTuples);
                IOScenariosDeleted(removeScenarios);
            }
            else
            {
                removeScenarios = new List<IAttributeBlock> { scenario };
                DeleteSystemScenarios(removeScenarios);
            }
        }

        /// <summary>
        /// Deletes what a device contributed. Its (scenario, remain) tuples are grouped by planning
        /// type. Io groups go through IncludeSectionMembers and DeleteIOScenarios without the
        /// Deleting/Deleted hooks. System groups delete whole scenarios and ignore remain. Other
        /// planning types are skipped.
        /// </summary>
        public void Delete(IMaterial device)
        {
            if (device == null)
            {
                throw new ArgumentNullException(nameof(device));
            }

            IEnumerable<IGrouping<PlanningType, (IAttributeBlock scenario, int remain)>> groups =
                    device.GetScenarioRemainTuples().GroupBy(tuple => tuple.Item1.PlanningType);
            foreach (IGrouping<PlanningType, (IAttributeBlock scenario, int remain)> group in groups)
            {
                if (group.Key == PlanningType.Io)
                {
                    DeleteIOScenarios(group.IncludeSectionMembers());
                }
                else if (group.Key == PlanningType.System)
                {
                    DeleteSystemScenarios(group.Select(item => item.scenario));
                }
            }
        }

        /// <summary>
        /// Only detaches the scenario from the list. There is no instance deletion, no recycler and
        /// no hooks; for Io the signal type bar registration is also dropped.
        /// </summary>
        public void Remove(IAttributeBlock scenario)
        {
            if (scenario.PlanningType == PlanningType.Io)
            {
                signalTypeBarHandler.Remove(scenario);
                Planning.Scenarios.Remove(scenario);
            }
            else
            {
                Planning.Scenarios.Remove(scenario);
            }
        }

        /// <summary>
        /// System features are imported through the hook first, even when the device also has Io
        /// features. With no Io features the result is empty. Otherwise the materialized
        /// MaximumLoad list drives the Io import.
        /// </summary>
        public IEnumerable<IAttributeBlock> Import(IDevice device, int quantity,
                IAttributeBlock sibling, InsertPosition position)
        {
            if (device.GetFeatures().Any(feature => feature.PlanningType == PlanningType.System))
            {
                ImportDeviceSystemFeatures(device);
            }

            if (!device.GetFeatures().Any(feature => feature.PlanningType == PlanningType.Io))
            {
                return Enumerable.Empty<IAttributeBlock>();
            }

            IEnumerable<IAttributeBlock> ret = new ImportDeviceIOFeatures(
                    this, signalTypeBarHandler, ProductRecommendation)
                .Do(MaximumLoad(device, sibling).ToList(), quantity, sibling, position);
            return ret;
        }

        public virtual void ReleaseListChanged()
        {
        }

        public virtual void PriceListChanged()
        {
        }

        public void Clear()
        {
            // Enumerable.Reverse buffers the sequence, so each Delete can shrink
            // Planning.Scenarios without disturbing the loop. Each scenario goes through the
            // public Delete with its hooks. System scenarios are left in place.
            Planning.IOScenarios().Reverse().ForEach(Delete);
        }

        /// <summary>
        /// The hooks run in this fixed order: general, station, then Io, each with a preparing and
        /// a prepared step.
        /// </summary>
        public void PreparePlanning()
        {
            PreparingPlanning();
            PreparingStationPlanning();
            StationPlanningPrepared();
            PreparingIOPlanning();
            IOPlanningPrepared();
            PlanningPrepared();
        }

        /// <summary>
        /// An empty value means unbinding. A non-empty value is looked up and cast to IDevice.
        /// Outcomes: a device whose material number differs from the current binding converts the
        /// scenario to that device; the same number changes nothing; no device plus an existing
        /// binding converts back to the common template; no device and no binding does nothing.
        /// </summary>
        public void SetBinding(IAttributeBlock scenario, string value)
        {
            IDevice device = string.IsNullOrEmpty(value) ? null : (IDevice)ProductRecommendation.GetMaterial(value);
            string binding = scenario.Binding();

            if (device != null)
            {
                if (binding != device.MaterialNumber)
                {
                    ConvertToDeviceScenario(scenario, device.MaterialNumber);
                }
            }
            else if (!string.IsNullOrEmpty(binding))
            {
                ConvertToCommonScenario(scenario);
            }
        }

        public bool CanReplace(IAttributeBlock scenario, IAttributeBlock template)
        {
            return CanReplaceScenario(scenario, template);
        }

        /// <summary>
        /// Keeps the old scenario's list index, instance count, section flag, member list and place
        /// inside its parent section. It then deletes the scenario and inserts the replacement in
        /// the freed slot. Example: a scenario at index 5 with 3 instances is replaced by a new
        /// block at index 5 with 3 instances.
        /// </summary>
        public IAttributeBlock Replace(IAttributeBlock scenario, IAttributeBlock template)
        {
            IAttributeBlock ret;
            if (scenario.PlanningType == PlanningType.Io)
            {
                int i = Planning.Scenarios.IndexOf(scenario);
                int quantity = scenario.Instances.Count;
                bool isSection = scenario.IsSection;
                IAttributeBlock section = scenario.Section;
                List<IAttributeBlock> sectionMembers = null;
                // Position inside the parent section's member list, or -1 when the scenario is in
                // no section.
                int m = section?.SectionMembers.IndexOf(scenario) ?? -1;
                if (isSection)
                {
                    sectionMembers = scenario.SectionMembers.ToList();
                    // Members are detached before deletion so they are not deleted with their
                    // section and can be moved onto the replacement.
                    scenario.SectionMembers.Clear();
                }
                DeleteIOScenarios(scenario.IncludeSectionMembers());
                // Replace makes AddIOScenario skip UpdateSectionMembership, because section links
                // are restored by hand just below.
                ret = AddIOScenario(template, quantity, i, InsertPosition.Replace);
                if (isSection)
                {
                    ret.IsSection = true;
                    sectionMembers.ForEach(member => ret.SectionMembers.Add(member));
                }

                if (m >= 0)
                {
                    section.SectionMembers.Insert(m, ret);
                }
            }
            else
            {
                throw new NotImplementedException();
            }

            return ret;
        }

        /// <summary>
        /// Delegates to a helper that shares this planner, the notification handler and the same
        /// signal type bar handler.
        /// </summary>
        public void ApplyVariant(IAttributeBlock scenario, IAttributeBlock template)
        {
            new ApplyVariant(this, ProductRecommendation, NotificationHandler,
                signalTypeBarHandler).Do(scenario, template);
        }

        /// <summary>
        /// Copying from another station is delegated the same way, additionally passing the device
        /// approve provider.
        /// </summary>
        public void CopyFrom(IEquipmentArea sourceStation)
        {
            new StationCopy(this, ProductRecommendation, DeviceApproveProvider, NotificationHandler,
                    signalTypeBarHandler)
                .Do(sourceStation);
        }

        /// <summary>
        /// Unlinks every system scenario instance that is linked to the removed device. It then
        /// deletes the station's signal types that no scenario uses any more.
        /// </summary>
        public void UpdateOnDeviceDeleted(IDevice device)
        {
            if (device == null)
            {
                throw new ArgumentNullException(nameof(device));
            }

            foreach (IAttributeBlockInstance instance in Planning.SystemScenarios().SelectMany(s => s.Instances))
            {
                IDevice linkedDevice = instance.LinkedDevice;

                if (device.Equals(linkedDevice))
                {
                    instance.Unlink();
                }
            }

            List<ISignalType> nonUsedSignalType = Station.SignalTypeBar().SignalTypes.Where(
                    item => item.Scenarios.Count == 0).ToList();
            Station.Document().Delete(nonUsedSignalType);
        }

        protected abstract void DeletingIOScenarios(IList<IAttributeBlock> scenarios);

        protected abstract void IOScenariosDeleted(IList<IAttributeBlock> scenarios);

        protected abstract void PreparingPlanning();

        protected abstract void PreparingStationPlanning();

        protected abstract void StationPlanningPrepared();

        protected abstract void PreparingIOPlanning();

        protected abstract void IOPlanningPrepared();

        protected abstract void PlanningPrepared();

        protected abstract IEnumerable<(IAttributeBlock precedingScenario, int amount)>
                MaximumLoad(IMaterial device, IAttributeBlock precedingScenario);

        protected abstract void ImportDeviceSystemFeatures(IMaterial device);

        protected abstract void UpdateSectionMembership(IAttributeBlock scenario,
                InsertPosition position);

        protected abstract void Reset(IAttributeBlock scenario);

        protected abstract bool CanReplaceScenario(IAttributeBlock scenario, IAttributeBlock template);

        /// <summary>
        /// The name is taken from the template name before a possible copy. The template itself is
        /// reused only when it is loose in this document; otherwise a recycled or newly copied
        /// block is used. Instances are added after insertion, so a quantity of zero or less leaves
        /// none.
        /// </summary>
        private IAttributeBlock AddSystemScenario(IAttributeBlock template, int quantity,
                IAttributeBlock sibling, InsertPosition position)
        {
            string name = Planning.CreateScenarioName(template.TemplateName());
            IAttributeBlock ret = template.Parent == null && template.Document() == Document ?
                    template : CopyScenario(template, name);
            ret.TemplateName(template.TemplateName());
            AddSystemScenario(ret, sibling, position);
            for (int i = 0; i < quantity; i++)
            {
                ret.AddInstance();
            }

            return ret;
        }

        /// <summary>
        /// Without a sibling, Bottom goes after the last scenario with the same template name.
        /// Example: [A1, A2, B1] with template A gives index 2; with no match it uses the count of
        /// system scenarios. Any other position goes before the first match, or index 0. With a
        /// sibling, Below inserts after it and any other position takes the sibling's index.
        /// </summary>
        private void AddSystemScenario(IAttributeBlock scenario, IAttributeBlock sibling,
                InsertPosition position)
        {
            IList<IAttributeBlock> list = Planning.Scenarios;
            int i;
            if (sibling == null)
            {
                string templateName = scenario.TemplateName();
                if (position == InsertPosition.Bottom)
                {
                    IAttributeBlock last = list.LastOrDefault(s => s.TemplateName() == templateName);
                    i = last == null ?
                            Planning.SystemScenarios().Count() :
                            list.IndexOf(last) + 1;
                }
                else
                {
                    IAttributeBlock first = list.FirstOrDefault(s => s.TemplateName() == templateName);
                    i = first == null ? 0 : list.IndexOf(first);
                }
            }
            else
            {
                i = list.IndexOf(sibling);
                if (position == InsertPosition.Below)
                {
                    i++;
                }
            }

            list.Insert(i, scenario);
        }

        /// <summary>
        /// An object of the same interface type is taken from the station's recycler when one is
        /// available. It is renamed and initialized from the scenario inside an attribution scope.
        /// Otherwise the planning's document makes a named copy.
        /// </summary>
        private IAttributeBlock CopyScenario(IAttributeBlock scenario, string name)
        {
            IDomainObject dieObject;
            IAttributeBlock ret;
            if (!Station.Recycler.TryGet(scenario.InterfaceType, out dieObject))
            {
                ret = Planning.Document().Copy(scenario, name);
            }
            else
            {
                ret = (IAttributeBlock)dieObject;
                ret.Name = name;
                using (ret.Attribution())
                {
                    ret.InitFrom(scenario, ret);
                }
            }

            return ret;
        }

        private IAttributeBlock AddIOScenario(IAttributeBlock template, int quantity,
                IAttributeBlock sibling, InsertPosition position)
        {
            // Only templates that sit inside a parent are accepted by this path. This also means
            // the core overload below always copies them.
            if (template.Parent == null)
            {
                throw new ArgumentException("Not a valid scenario template.", nameof(template));
            }

            int totalNumber = TotalNumberOfSignalItems + quantity;
            // A negative quantity is rejected with the same error as an overflow of the signal
            // limit.
            if (quantity < 0 || totalNumber > MaximumNumberOfSignalItems)
            {
                throw new ToolException("InputValueToHighTotalNumberSignalsLimited",
                        quantity, MaximumNumberOfSignalItems, totalNumber);
            }

            int index = ComputeIndex(sibling, position);
            return AddIOScenario(template, quantity, index, position);
        }

        /// <summary>
        /// Core Io insertion shared by Add and Replace. The block is copied unless it is loose in
        /// this document, validated against the template, and named from "SignalGroup" or the
        /// template name. It is then inserted (a negative index appends), placed into sections,
        /// given instances and registered with the signal type bar.
        /// </summary>
        private IAttributeBlock AddIOScenario(IAttributeBlock template, int quantity, int index,
                InsertPosition position)
        {
            IAttributeBlock scenario = template.Parent != null || template.Document() != Document ?
                    Document.Copy(template) : template;
            string templateName = template.TemplateName();
            scenario.TemplateName(templateName);
            new Validator(Planning, ProductRecommendation, NotificationHandler).Validate(
                scenario, template);
            scenario.Name = Planning.CreateScenarioName(
                    template.InterfaceType == AttributeBlockTypes.SignalGroup ?
                        "SignalGroup" :
                        templateName);
            if (index < 0)
            {
                Planning.Scenarios.Add(scenario);
            }
            else
            {
                Planning.Scenarios.Insert(index, scenario);
            }

            if (position != InsertPosition.Replace)
            {
                UpdateSectionMembership(scenario, position);
            }

            scenario.AddInstances(quantity);
            signalTypeBarHandler.Add(scenario);
            return scenario;
        }

        /// <summary>
        /// Paste counterpart of the core insertion. It drops non-Common instances and neither adds
        /// instances nor registers the block with the signal type bar or sections; its callers do
        /// that afterwards.
        /// </summary>
        private IAttributeBlock PasteIOScenario(IAttributeBlock template, int index)
        {
            IAttributeBlock scenario = template.Parent != null || template.Document() != Document ?
                    Document.Copy(template) : template;
            string templateName = template.TemplateName();
            scenario.TemplateName(templateName);
            Document.Delete(scenario.Instances.Where(
                    i => i.Character != AttributeBlockCharacter.Common));
            new Validator(Planning, ProductRecommendation, NotificationHandler).Validate(
                    scenario, template);
            scenario.Name = Planning.CreateScenarioName(
                    template.InterfaceType == AttributeBlockTypes.SignalGroup ?
                        "SignalGroup" : templateName);
            if (index < 0)
            {
                Planning.Scenarios.Add(scenario);
            }
            else
            {
                Planning.Scenarios.Insert(index, scenario);
            }

            return scenario;
        }

        private void DeleteIOScenarios(IDictionary<IAttributeBlock, int> dictionary)
        {
            IList<IAttributeBlock> scenarios = Planning.Scenarios;
            // The list indices are computed before any removal, and the deletion runs from the
            // highest index down. Blocks not in the list get -1 and come last.
            foreach (KeyValuePair<IAttributeBlock, int> pair in
                    dictionary.OrderByDescending(item => scenarios.IndexOf(item.Key)))
            {
                List<IAttributeBlockInstance> instances = pair.Key.Instances.ToList();
                // A kept count of 0 removes all instances, unregisters the block from the signal
                // type bar and deletes it. Any other differing count trims instances. Example: 5
                // instances with a kept count of 2 deletes 3.
                if (pair.Value == 0)
                {
                    if (instances.Count > 0)
                    {
                        pair.Key.DeleteInstances(instances.Count);
                    }

                    signalTypeBarHandler.Remove(pair.Key);
                    DeleteScenario(pair.Key);
                }
                else if (instances.Count != pair.Value)
                {
                    int count = instances.Count - pair.Value;
                    pair.Key.DeleteInstances(count);
                }
            }
        }

        /// <summary>
        /// Each scenario is unlinked first. Its instances are then moved to the recycler from the
        /// end, one by one, before the scenario itself is deleted.
        /// </summary>
        private void DeleteSystemScenarios(IEnumerable<IAttributeBlock> scenarios)
        {
            foreach (IAttributeBlock scenario in scenarios)
            {
                scenario.Unlink();
                IList<IAttributeBlockInstance> instances = scenario.Instances;
                while (instances.Count > 0)
                {
                    IAttributeBlockInstance instance = instances[instances.Count - 1];
                    instances.RemoveAt(instances.Count - 1);
                    Station.Recycler.Add(instance);
                }

                DeleteScenario(scenario);
            }
        }

        /// <summary>
        /// Only blocks actually removed from the list lose their section link and go to the
        /// recycler, so a second delete of the same block does nothing.
        /// </summary>
        private void DeleteScenario(IAttributeBlock scenario)
        {
            if (Planning.Scenarios.Remove(scenario))
            {
                scenario.Section = null;
                Station.Recycler.Add(scenario);
            }
        }

        /// <summary>
        /// Bottom gives the list count. Below gives the sibling's index plus one, or 0 when the
        /// sibling is absent. Above gives the sibling's index, and -1 there makes the inserters
        /// append. Top gives the index of the first Io scenario, so that system scenarios stay
        /// ahead of it. Example: [S1, S2, IoA] gives 2. Other positions throw.
        /// </summary>
        private int ComputeIndex(IAttributeBlock sibling, InsertPosition position)
        {
            int ret;
            IList<IAttributeBlock> scenarios = Planning.Scenarios;
            switch (position)
            {
                case InsertPosition.Bottom:
                    ret = scenarios.Count;
                    break;
                case InsertPosition.Below:
                    ret = scenarios.IndexOf(sibling) + 1;
                    break;
                case InsertPosition.Above:
                    ret = scenarios.IndexOf(sibling);
                    break;
                case InsertPosition.Top:
                    ret = scenarios.IndexOfFirst(scenario => scenario.PlanningType == PlanningType.Io);
                    if (ret < 0)
                    {
                        ret = scenarios.Count;
                    }

                    break;
                default:
                    throw new NotImplementedException();
            }

            return ret;
        }

        /// <summary>
        /// Fetches the device-specific template for the material. A signal group is paired block by
        /// block, in resolve order, with the device template's blocks. This assumes the device
        /// template resolves to at least as many blocks. The common template is passed as the
        /// second InitFrom argument.
        /// </summary>
        private void ConvertToDeviceScenario(IAttributeBlock scenario, string materialNumber)
        {
            IAttributeBlock deviceScenario = GetDeviceScenario(scenario, materialNumber);
            if (scenario.GetGroupingKind() == GroupingKind.SignalGroup)
            {
                List<IAttributeBlock> list = deviceScenario.Resolve().ToList();
                int i = 0;
                foreach (IAttributeBlock s in scenario.Resolve())
                {
                    IAttributeBlock to = list[i++];
                    using (s.Attribution())
                    {
                        s.InitFrom(to, GetScenario(s));
                    }
                }
            }
            else
            {
                using (scenario.Attribution())
                {
                    scenario.InitFrom(deviceScenario, GetScenario(scenario));
                }
            }
        }

        /// <summary>
        /// Reverse of the device conversion: the common template is the target. For each signal
        /// group block, the second InitFrom argument is that block's device template when it
        /// carries a material number, else the common template.
        /// </summary>
        private void ConvertToCommonScenario(IAttributeBlock deviceScenario)
        {
            IAttributeBlock scenario = GetScenario(deviceScenario);
            if (deviceScenario.GetGroupingKind() == GroupingKind.SignalGroup)
            {
                List<IAttributeBlock> list = scenario.Resolve().ToList();
                int i = 0;
                foreach (IAttributeBlock s in deviceScenario.Resolve())
                {
                    IAttributeBlock to = list[i++];
                    IAttributeBlock from = string.IsNullOrEmpty(s.MaterialNumber.Value) ?
                            GetScenario(s) :
                            GetDeviceScenario(s, s.MaterialNumber.Value);
                    using (s.Attribution())
                    {
                        s.InitFrom(to, from);
                    }
                }
            }
            else
            {
                using (deviceScenario.Attribution())
                {
                    deviceScenario.InitFrom(scenario,
                            GetDeviceScenario(deviceScenario, deviceScenario.MaterialNumber.Value));
                }
            }
        }

        /// <summary>
        /// Device templates are keyed by template name and the material's order number, with no IO
        /// system.
        /// </summary>
        private IAttributeBlock GetDeviceScenario(IAttributeBlock scenario, string materialNumber)
        {
            return ProductRecommendation
                .GetScenarioTemplate(
                    scenario.TemplateName(),
                    ProductRecommendation.GetMaterial(materialNumber).OrderNumber(),
                    null);
        }

        /// <summary>
        /// Common templates are keyed by template name and this planner's IOSystem, with no order
        /// number.
        /// </summary>
        private IAttributeBlock GetScenario(IAttributeBlock scenario)
        {
            return ProductRecommendation.GetScenarioTemplate(scenario.TemplateName(), null, IOSystem);
        }
    }
}
