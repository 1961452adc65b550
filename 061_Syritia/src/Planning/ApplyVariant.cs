/*
 * Changes a List or Group scenario over to another template of the same interface type, keeping
 * its data consistent. Do drops the product binding when the bound product cannot carry the new
 * template. It then takes the scenario out of the signal type bar and unlinks it. A snapshot is
 * taken before Apply copies the template values, so NotifyChangedAttribute can compare old and
 * new. The scenario is added back to the bar at the end.
 */
using System;
using System.Collections.Generic;
using Syritia.Atom;
using Syritia.Common;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;
using Syritia.Recommendation;

namespace Syritia.Planning
{
  internal class ApplyVariant
  {
    private readonly StationPlanner stationPlanner;
    private readonly SignalTypeBarHandler signalTypeBarHandler;

    private readonly IProductRecommendation productRecommendation;
    private readonly INotificationHandler notificationHandler;

    public ApplyVariant(
      StationPlanner stationPlanner,
      IProductRecommendation productRecommendation,
      INotificationHandler notificationHandler, 
      SignalTypeBarHandler signalTypeBarHandler)
    {
      this.stationPlanner = stationPlanner;
      this.signalTypeBarHandler = signalTypeBarHandler;
      this.productRecommendation = productRecommendation;
      this.notificationHandler = notificationHandler;
    }

    public void Do(IAttributeBlock scenario, IAttributeBlock template)
    {
      // A variant may only swap templates within one interface type; a mismatch is rejected before
      // anything is changed.
      if (scenario.InterfaceType != template.InterfaceType)
      {
        throw new InvalidOperationException("The variant has an unexpected interface type.");
      }

      var groupingKind = scenario.GetGroupingKind();
      if (groupingKind == GroupingKind.List || groupingKind == GroupingKind.Group)
      {
        // The old template is resolved from the scenario's current template name, so this lookup
        // has to run before Apply overwrites that name.
        var oldTemplate = this.productRecommendation.GetScenarioTemplate(scenario.TemplateName(), scenario.MaterialNumber.Value, this.stationPlanner.IOSystem);

        var material = scenario.MaterialNumber.Value;
        if (!string.IsNullOrEmpty(material))
        {
          var product = this.productRecommendation.GetMaterial(material).Product();
          // Only a product that cannot take the new template is unbound. Clearing both material
          // number and product family leaves the scenario unbound, and the posted notice names the
          // product and the new template.
          if (!product.SupportsScenario(template))
          {
            scenario.MaterialNumber = (string)null;
            scenario.ProductFamily = (string)null;

            var parameters = new object[]{product, template};
            this.notificationHandler.Post("ScenarioProductBindingRemovedFormat", parameters);
          }
        }

        // The scenario leaves the signal type bar while its values change and is added back
        // afterwards, so the bar is rebuilt from the updated scenario.
        this.signalTypeBarHandler.Remove(scenario);
        scenario.Unlink();
        {
          // The backup holds the values from before Apply, which Notify compares with the changed
          // scenario and the old template.
          var scenarioBackup = new AttributeBlockMock(scenario);
          Apply(scenario, oldTemplate, template);
          new NotifyChangedAttribute(
            this.stationPlanner.IOSystem,
            this.productRecommendation, this.notificationHandler)
            .Notify(scenarioBackup, oldTemplate, scenario);
        }
        this.signalTypeBarHandler.Add(scenario);
        return;
      }

      throw new InvalidOperationException($"Grouping kind '{groupingKind}' is not supported.");
    }

    private static void Apply(IAttributeBlock scenario, IAttributeBlock oldTemplate, IAttributeBlock newTemplate)
    {
      using (scenario.Attribution())
      {
        // InitFrom runs inside the Attribution scope and receives both templates, the new one
        // first and the old one second.
        scenario.InitFrom(newTemplate, oldTemplate);
      }

      var templateName = newTemplate.SimpleName();
      scenario.TemplateName(templateName);
      // The name is built from the new template's simple name, so a renamed template also gives
      // the scenario a fresh name.
      scenario.Name = scenario.Planning().CreateScenarioName(templateName);
    }
  }
}
