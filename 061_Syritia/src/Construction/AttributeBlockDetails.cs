/*
 * Exposes an attribute block's settings as detail rows for a property view. The constructor
 * resolves the block's document and station. With a station it fetches a planner and a device
 * approval and builds a station-based product filter. Without one, every setter throws and the
 * filter is built from the IO system or product family. Each setter first compares the new value
 * with the current one. It then either wraps the change in a named DelegateObjectStoreCommand,
 * when the active command context requires commands, or applies it directly. CreateDetails
 * assembles the rows, and subclasses decide which scenario attributes are read-only.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Syritia.Atom;
using Syritia.ObjectStore.DomainObjects;
using Syritia.Planning;
using Syritia.Recommendation;
namespace Syritia.Construction {
  public abstract class AttributeBlockDetails : DetailsObject {
    private readonly IPropertyProvider propertyProvider;
    private readonly IConstructor constructor;
    private readonly IStationPlanner stationPlanner;
    private readonly IProductRecommendation productRecommendation;
    private readonly Syritia.ObjectStore.IObjectStoreDocument document;
    private readonly IEquipmentArea station;
    private readonly IDeviceApprove deviceApprove;
    private readonly ProductFilter filter;
    protected AttributeBlockDetails(IAttributeBlock attributeBlock, IPropertyProvider propertyProvider, IConstructor constructor,
      IProductRecommendation productRecommendation, IDeviceApproveProvider deviceApproveProvider, IStationPlannerProvider stationPlannerProvider) {
      this.propertyProvider = propertyProvider;
      this.constructor = constructor;
      this.productRecommendation = productRecommendation;
      AttributeBlock = attributeBlock;
      document = attributeBlock.Document();
      station = attributeBlock.Station();
      // A planner, a device approval and a station filter are only set up when the block belongs
      // to a station. Otherwise stationPlanner and deviceApprove stay null, and the filter uses
      // the IO system, or the product family when the IO system is null.
      if (station is not null) {
        stationPlanner = stationPlannerProvider.GetStationPlanner(station);
        deviceApprove = deviceApproveProvider.GetDeviceApprove(station);
        filter = new ProductFilter(station, null);
      } else
        filter = new ProductFilter(AttributeBlock.IOSystem ?? AttributeBlock.ProductFamily.Value, default, null, null);
    }
    protected IAttributeBlock AttributeBlock { get; }
    [Obfuscation(Exclude = true), DisplayName("DisplayName@Property")]
    public string DisplayName {
      get => AttributeBlock.DisplayName(null);
      set {
        // A block without a station accepts no edits through any setter.
        if (station is null)
          throw new InvalidOperationException();
        // An unchanged value creates no command and causes no write.
        if (DisplayName != value) {
          if (document.ActiveCommandContext.CommandRequired)
            new DelegateObjectStoreCommand("Edit.Rename.Scenario", () => { AttributeBlock.DisplayName(value); }).Execute(
              document.ActiveCommandContext);
          else
            AttributeBlock.DisplayName(value);
        }
      }
    }
    [Obfuscation(Exclude = true), DisplayName("Description@Property")]
    public string Description {
      get => AttributeBlock.Description(null);
      set {
        if (station is null)
          throw new InvalidOperationException();
        // Only signal groups accept a description, and both write paths cast to ISignalGroup, so
        // other grouping kinds are rejected before the cast.
        if (AttributeBlock.GetGroupingKind() != GroupingKind.SignalGrouping)
          throw new InvalidOperationException($"'{this}' is not a signal group.");
        if (AttributeBlock.Description(null) != value) {
          if (document.ActiveCommandContext.CommandRequired)
            new DelegateObjectStoreCommand("Edit.Update.Value", () => { ((ISignalGroup)AttributeBlock).Description(value); }).Execute(
              document.ActiveCommandContext);
          else
            ((ISignalGroup)AttributeBlock).Description(value);
        }
      }
    }
    [Obfuscation(Exclude = true), DisplayName("SafetyBridgeSystem@Attribute")]
    public SafetyBridgeSystem System {
      get {
        // When the aspect is an app, the system is read from the app; any other block reports its
        // own value.
        return AttributeBlock.Aspect is IApp app
          ? SafetyBridgeExpert.SafetyBridgeSystem(app)
          : SafetyBridgeExpert.SafetyBridgeSystem(AttributeBlock);
      }
      set {
        if (station is null)
          throw new InvalidOperationException();
        if (value != System) {
          if (document.ActiveCommandContext.CommandRequired)
            new DelegateObjectStoreCommand("Edit.Update.Value", () => {
              // Like the direct path below, an aspect that is not an app sets the system on the
              // block itself.
              if (AttributeBlock.Aspect is not IApp app) {
                SafetyBridgePlanner.SafetyBridgeSystem(AttributeBlock, value);
                constructor.Update(AttributeBlock.Station());
                return;
              }
              SafetyBridgePlanner.SafetyBridgeSystem(app, value);
              // Collecting stations in a set means each station touched by the assigned scenarios
              // is rebuilt once, even when several scenarios share it.
              var stations = new HashSet < IEquipmentArea>();
              foreach (var scenario in AttributeBlock.Aspect.AssignedScenarios) {
                SafetyBridgePlanner.SafetyBridgeSystem(scenario, value);
                stations.Add(scenario.Station());
              }
              stations.ForEach(item => constructor.Update(item));
            }).Execute(document.ActiveCommandContext);
          else {
            // On the direct path, the app and each of its assigned scenarios receive the new
            // system.
            if (AttributeBlock.Aspect is IApp app) {
              SafetyBridgePlanner.SafetyBridgeSystem(app, value);
              foreach (var scenario in AttributeBlock.Aspect.AssignedScenarios) {
                SafetyBridgePlanner.SafetyBridgeSystem(scenario, value);
              }
            } else {
              SafetyBridgePlanner.SafetyBridgeSystem(AttributeBlock, value);
            }
          }
        }
      }
    }
    [Obfuscation(Exclude = true), DisplayName("IslandNumber@Parameter")]
    public int IslandNumber {
      get => SafetyBridgeExpert.SafetyBridgeIslandNumber(AttributeBlock);
      set {
        if (station is null)
          throw new InvalidOperationException();
        if (IslandNumber != value) {
          if (document.ActiveCommandContext.CommandRequired)
            new DelegateObjectStoreCommand("Edit.SafetyBridgeIslandNumber", () => {
              // The command path also rebuilds the block's station after the island number
              // changes.
              SafetyBridgePlanner.SafetyBridgeIslandNumber(AttributeBlock, value);
              constructor.Update(AttributeBlock.Station());
            }).Execute(document.ActiveCommandContext);
          else
            SafetyBridgePlanner.SafetyBridgeIslandNumber(AttributeBlock, value);
        }
      }
    }
    [Obfuscation(Exclude = true), DisplayName("SectionName@Property")]
    public string SectionName {
      get => AttributeBlock.SectionName();
      set {
        if (station is null)
          throw new InvalidOperationException();
        if (AttributeBlock.SectionName() != value) {
          if (document.ActiveCommandContext.CommandRequired)
            new DelegateObjectStoreCommand("Edit.Update.Value", () => {
              // A section stores its own name, while any other block writes to its owning section.
              // A block with no section ignores the new name.
              var attributeBlock = AttributeBlock.IsSection ? AttributeBlock : AttributeBlock.Section;
              if (attributeBlock is null)
                return;
              attributeBlock.SectionName(value);
            }).Execute(document.ActiveCommandContext);
          else {
            var attributeBlock = AttributeBlock.IsSection ? AttributeBlock : AttributeBlock.Section;
            if (attributeBlock is null)
              return;
            attributeBlock.SectionName(value);
          }
        }
      }
    }
    [Obfuscation(Exclude = true), DisplayName("DeviceBinding@Property")]
    public AttributeValue<IMaterial> DeviceBinding {
      get {
        AttributeValue<IMaterial> result = default;
        // Only templates that are not signal groups offer a device binding; all other blocks
        // return the default value.
        if (AttributeBlock.Character is AttributeBlockCharacter.Template && AttributeBlock.GetGroupingKind() is not GroupingKind.SignalGrouping) {
          var template = GetTemplate();
          // Only the first resolved scenario of the template is used. Its bindable devices become
          // the choices, and the selected one is the device whose order number equals the
          // scenario's material number.
          var (scenario, devices) = GetBindableDevices(template).First();
          var value = devices.FirstOrDefault((device) => {
            return device.OrderNumber() == scenario.MaterialNumber;
          });
          // Prepending null adds an unbound choice at the top of the list, which the setter's null
          // branch turns into removing the binding.
          result = new AttributeValue<IMaterial>(value, devices.Prepend(null));
        }
        return result;
      }
      set {
        if (station is null)
          throw new InvalidOperationException();
        // Choices are compared by material number, so a null choice compares as null against the
        // current binding.
        if (value.Value?.MaterialNumber != AttributeBlock.Binding()) {
          if (value.Value is null) {
            if (document.ActiveCommandContext.CommandRequired)
              new DelegateObjectStoreCommand("Project.RemoveDeviceBinding", () => {
                stationPlanner.SetBinding(AttributeBlock, null);
                constructor.Update(AttributeBlock.Station());
              }).Execute(AttributeBlock.Document().ActiveCommandContext);
            else
              stationPlanner.SetBinding(AttributeBlock, null);
          } else if (document.ActiveCommandContext.CommandRequired)
            new DelegateObjectStoreCommand("Project.BindToDevice", () => {
              stationPlanner.SetBinding(AttributeBlock, value.Value.MaterialNumber);
              constructor.Update(AttributeBlock.Station());
            }).Execute(AttributeBlock.Document().ActiveCommandContext);
          else
            stationPlanner.SetBinding(AttributeBlock, value.Value.MaterialNumber);
        }
      }
    }
    [Obfuscation(Exclude = true), DisplayName("Variant@Property")]
    public AttributeValue<IAttributeBlock> Variant {
      get {
        AttributeValue<IAttributeBlock> result = default;
        if (AttributeBlock.Character is AttributeBlockCharacter.Template && AttributeBlock.GetGroupingKind() is not GroupingKind.SignalGrouping) {
          var templateName = AttributeBlock.TemplateName();
          // Variants are listed in Order() sequence, and the current one is matched by template
          // name. When nothing matches, the default value is returned.
          var variants = GetVariants().OrderBy(v => v.Order()).ToList();
          if (variants.Count > 0) {
            var variant = variants.FirstOrDefault(item => item.TemplateName() == templateName);
            if (variant is not null)
              result = new AttributeValue<IAttributeBlock>(variant, variants);
          }
        }
        return result;
      }
      set {
        if (station is null)
          throw new InvalidOperationException();
        if (value.Value.TemplateName() != AttributeBlock.TemplateName()) {
          if (document.ActiveCommandContext.CommandRequired)
            new DelegateObjectStoreCommand("Project.ApplyScenarioVariant", () => {
              // With the same interface type and a Standard or Variant grouping, the variant is
              // applied in place; anything else replaces the block.
              if (AttributeBlock.InterfaceType == value.Value.InterfaceType &&
                  (AttributeBlock.GetGroupingKind() is GroupingKind.Standard or GroupingKind.Variant))
                stationPlanner.ApplyVariant(AttributeBlock, value.Value);
              else
                stationPlanner.Replace(AttributeBlock, value.Value);
              constructor.Update(station);
            }).Execute(AttributeBlock.Document().ActiveCommandContext);
          else if (AttributeBlock.InterfaceType == value.Value.InterfaceType &&
                   (AttributeBlock.GetGroupingKind() is GroupingKind.Standard or GroupingKind.Variant))
            stationPlanner.ApplyVariant(AttributeBlock, value.Value);
          else
            stationPlanner.Replace(AttributeBlock, value.Value);
        }
      }
    }
    public override Type InterfaceType => AttributeBlock.InterfaceType;
    public override IDomainObject DomainObject => AttributeBlock;
    public override IEnumerable<IDomainObject> Dependencies {
      // The details depend on nothing but the block itself.
      get { yield return AttributeBlock; }
    }
    public override string ToString() => AttributeBlock.ToString();
    [Obfuscation(Exclude = true)]
    public string ToString(CultureInfo culture) => AttributeBlock.ToString(culture);
    protected override IEnumerable<IDetail> CreateDetails() {
      // The display name and description rows always come first.
      var result = new List<IDetail> {
        new Detail(this, propertyProvider.GetProperty(ownerType, "DisplayName"), true),
        new Detail(this, propertyProvider.GetProperty(ownerType, "Description"), true, AttributeBlock is IPrimitiveFeature)
      };
      // System and island number rows appear only for SafetyBridge IO scenarios. The island number
      // row is given the choices 1 through 31.
      if (SafetyBridgeExpert.IsSafetyBridgeIOScenario(AttributeBlock)) {
        result.Add(new Detail(this, propertyProvider.GetProperty(ownerType, "System"), false));
        result.Add(new Detail(this, propertyProvider.GetProperty(ownerType, "IslandNumber"), SafetyBridgeIslandNumbers(), true, false));
      }
      var section = AttributeBlock.IsSection ? AttributeBlock : AttributeBlock.Section;
      // The section name is editable only when the block, or its section, is an SBaseFront
      // section; the fourth argument receives the opposite flag.
      var editable = section is not null && section.SectionType is DeviceSectionType.SBaseFront;
      result.Add(new Detail(this, propertyProvider.GetProperty(ownerType, "SectionName"), editable, !editable));
      // The remaining scenario attributes follow. System and IslandNumber are skipped because
      // those names are placed in the exclusion set before resolving.
      result.AddRange(ScenarioAttributes("System", "IslandNumber"));
      // Signal groups get no binding or variant rows, which matches the getters returning defaults
      // for them.
      if (AttributeBlock.GetGroupingKind() is not GroupingKind.SignalGrouping) {
        result.Add(new Detail(this, propertyProvider.GetProperty(ownerType, "DeviceBinding"), true));
        result.Add(new Detail(this, propertyProvider.GetProperty(ownerType, "Variant"), true));
      }
      return result;
    }
    IEnumerable<IAttributeBlock> GetVariants() {
      // Variants exist only for the scenario planning type. They come from the signal type found
      // for the IO system, the category and the current device binding; other types get none.
      return AttributeBlock.PlanningType is PlanningType.Scenario
        ? productRecommendation.GetSignalType(AttributeBlock.IOSystem, AttributeBlock.Category, GetDeviceBinding()).AssignedContents
          .OfType<IAttributeBlock>()
        : Enumerable.Empty<IAttributeBlock>();
    }
    private IEnumerable<(IAttributeBlock template, List<IMaterial> devices)> GetBindableDevices(IAttributeBlock template) {
      // For each resolved scenario, the recommended products are narrowed by the filter and the
      // device approval. Only those that are IO planning devices are kept, with duplicates
      // removed.
      foreach (var scenario in template.Resolve()) {
        var devices = productRecommendation.SelectProducts(scenario, filter, deviceApprove).Select(pair => pair.Material)
          .Where(product => product.IsIOPlanningDevice()).Distinct().ToList();
        yield return (scenario, devices);
      }
    }
    private IAttributeBlock GetTemplate() {
      IAttributeBlock result;
      // A block without a material number serves as its own template. Otherwise a mock is built
      // from the named scenario template and initialised from this block. Each set-valued scenario
      // attribute then takes the block's current value when the template's set contains it and
      // differs from it. For example, a template value 1 with set {1,2} and a block value 2
      // becomes 2.
      if (string.IsNullOrEmpty(AttributeBlock.MaterialNumber.Value))
        result = AttributeBlock;
      else {
        var scenario = productRecommendation.GetScenarioTemplate(AttributeBlock.TemplateName(), null, null);
        result = new AttributeBlockMock(scenario);
        result.InitFrom(AttributeBlock, scenario);
        var attributes = result.Attributes.Where(attribute => attribute.Kind == AttributeKind.Scenario);
        foreach (var attrib in attributes) {
          var attribute = AttributeBlock.GetAttribute(attrib.Name);
          var value = attrib.Value;
          var otherValue = attribute.Value;
          if (value.Kind is AttributeValueKind.Set &&
              !Equals(((IValueSet)value).Value, ((IValueSet)otherValue).Value) &&
              ((IValueSet)value).Contains(((IValueSet)otherValue).Value))
            attrib.Value = value.NewValue(((IValueSet)otherValue).Value);
        }
      }
      return result;
    }
    private IEnumerable<IDetail> ScenarioAttributes(params string[] except) {
      // Seeding the set with the excluded names lets Resolve skip them and also drop any later
      // repeat of an attribute name.
      var attributes = Resolve(new HashSet<string>(except));
      // With a station, the fourth argument comes from the subclass's IsReadOnly; without one it
      // is false for every row.
      return station is not null
        ? attributes.Select(tuple =>
          new Detail(tuple.attributeBlock, new ScenarioPropertyInfo(tuple.info, productRecommendation, constructor), true,
            IsReadOnly(tuple.info)))
        : attributes.Select(tuple =>
          new Detail(tuple.attributeBlock, new ScenarioPropertyInfo(tuple.info, productRecommendation, constructor), true, false));
    }
    private IEnumerable<(IAttributeBlock attributeBlock, PropertyInfo info)> Resolve(HashSet<string> set) {
      // Only attributes whose visibility ranks below Hidden are listed. Because set.Add returns
      // false for names already seen, each name appears once.
      foreach (var detail in AttributeBlock.GetDetails().Where(d => Visibility(d.info) < AttributeVisibility.Hidden))
        if (set.Add(detail.info.Name))
          yield return detail;
    }
    private static AttributeVisibility Visibility(PropertyInfo property) {
      // A property without a visibility attribute gets the default visibility.
      return property.GetCustomAttribute<VisibilityAttribute>()?.Visibility ?? default;
    }
    private static IEnumerable<int> SafetyBridgeIslandNumbers() => Enumerable.Range(1, 31);
    private string GetDeviceBinding() {
      // For a switch grouping, the binding comes from the first block in the grouping; otherwise
      // it comes from this block.
      return AttributeBlock.GetGroupingKind() is GroupingKind.SwitchGrouping
        ? AttributeBlock.GetGrouping().First().MaterialNumber.Value
        : AttributeBlock.MaterialNumber.Value;
    }
    protected abstract bool IsReadOnly(PropertyInfo detailProperty);
    /// <summary>
    /// Property lookups for the detail rows always use this base type, so every subclass resolves
    /// the same property definitions.
    /// </summary>
    private static readonly Type ownerType = typeof(AttributeBlockDetails);
  }
}
