/*
 * Puts device I/O features into a station plan as scenarios, in order, each at a quantity
 * multiplied by the number of devices. Each inserted scenario becomes the anchor for the next.
 * Subnet and subsystem section scenarios also get child device scenarios copied in, with instance
 * counts derived from address numbers. Their Quantities record the addresses per child.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Syritia.Atom;
using Syritia.Common;
using Syritia.ObjectStore;
using Syritia.Recommendation;

namespace Syritia.Planning
{
  internal class ImportDeviceIOFeatures
  {
    private readonly StationPlanner stationPlanner;
    private readonly SignalTypeBarHandler signalTypeBarHandler;
    private readonly IProductRecommendation productRecommendation;

    internal ImportDeviceIOFeatures(StationPlanner stationPlanner, SignalTypeBarHandler signalTypeBarHandler, IProductRecommendation productRecommendation)
    {
      this.stationPlanner = stationPlanner;
      this.signalTypeBarHandler = signalTypeBarHandler;
      this.productRecommendation = productRecommendation;
    }

    internal List<IAttributeBlock> Do(List<(IAttributeBlock feature, int quantity)> tuples, int numberOfDevices, IAttributeBlock sibling, InsertPosition position)
    {
      var position1 = position;

      var insertedFeatures = new List<IAttributeBlock>();
      foreach (var valueTuple in tuples)
      {
        IAttributeBlock attributeBlock;

        // Supply and ground features are not looked up directly. They take the first potential
        // distribution scenario offered for their parent device's material number.
        if (valueTuple.feature.InterfaceType == AttributeBlockTypes.PeripherySupplyFeature ||
            valueTuple.feature.InterfaceType == AttributeBlockTypes.PeripheryGroundFeature)
        {
          var device = (IDevice)valueTuple.feature.Parent;
          var material = device.Product().MaterialNumber;
          attributeBlock = this.productRecommendation.GetDeviceScenarios<IPotentialDistributionFeature>(material).First();
        }
        else
        {
          attributeBlock = this.productRecommendation.GetDeviceScenario<IAttributeBlock>(valueTuple.feature);
        }

        // The quantity is multiplied by the number of devices. For example, quantity 2 for 3
        // devices adds 6.
        var featureScenario = this.stationPlanner.Add(
          attributeBlock, 
          valueTuple.quantity * numberOfDevices, sibling, position1);

        insertedFeatures.Add(featureScenario);
        if (featureScenario.InterfaceType == AttributeBlockTypes.SubNetFeature)
        {
          InsertSubNetDeviceScenarios((ISubNetFeature)featureScenario, (ISubNetFeature)valueTuple.feature);
        }
        else if (featureScenario.InterfaceType == AttributeBlockTypes.SubSysSectionFeature)
        {
          InsertSubSysDeviceScenarios((ISubSysSectionFeature)featureScenario, (ISubSysSectionFeature)valueTuple.feature);
        }

        sibling = featureScenario;
        // Only the first feature uses the caller's position. Each later one goes right after the
        // scenario inserted before it. For example, with Before sibling S, A goes before S and B
        // after A, which keeps the tuple order.
        position1 = InsertPosition.After;
      }

      return insertedFeatures;
    }

    /// <summary>
    /// Adds one copy per subnet device feature of the parent device, naming the copies "1", "2" and
    /// so on. Each copy gets addresses-per-copy × the scenario's instance count instances. The
    /// per-copy address counts are kept in Quantities in the same order.
    /// </summary>
    private void InsertSubNetDeviceScenarios(ISubNetFeature scenario, ISubNetFeature feature)
    {
      var v = (IDevice)feature.Parent;

      var i = 1;
      var numberOfAddresses = new List<int>();
      var scenariosAreLimited = false;
      foreach (var subNetDeviceFeature in v.Features.OfType<ISubNetDeviceFeature>())
      {
        var deviceScenario = this.productRecommendation.GetDeviceScenario(subNetDeviceFeature, v);
        var copy = scenario.Document().Copy(deviceScenario, i.ToString());
        copy.TemplateName(deviceScenario.TemplateName());
        scenario.Scenarios.Add(copy);

        int numberOfAddressesPerScenario;
        switch (copy.DeviceType.Value)
        {
          // DALI drivers and sensors take fixed address limits and the loop goes on. Any other
          // device type takes the slave address array of the single subnet slave entry and stops
          // the loop after this copy. For example, a driver followed by a sensor gives Quantities
          // of DALIMaxAddresses and DALIMaxSensorsByMaxGears.
          case SubNetDeviceType.DALI_Driver:
            numberOfAddressesPerScenario = SubNetExpert.DALIMaxAddresses;
            break;
          case SubNetDeviceType.DALI_Sensor:
            numberOfAddressesPerScenario = SubNetExpert.DALIMaxSensorsByMaxGears;
            break;
          default:
            numberOfAddressesPerScenario = SubNetExpert.SubNetSlaves(feature).Single().Item2.Length;
            scenariosAreLimited = true;
            break;
        }

        copy.AddInstances(numberOfAddressesPerScenario * scenario.Instances.Count);
        numberOfAddresses.Add(numberOfAddressesPerScenario);

        // The bar is updated after each copy is added, not once at the end.
        this.signalTypeBarHandler.Update(scenario);

        ++i;

        if (scenariosAreLimited)
        {
          break;
        }
      }

      scenario.Quantities = numberOfAddresses.ToArray();
    }

    /// <summary>
    /// Only the first subsystem device feature is used. Its single copy is named "1", and its
    /// address count is that feature's instance count. For example, 4 feature instances on a
    /// scenario with 2 instances give 8 copy instances and Quantities of 4.
    /// </summary>
    private void InsertSubSysDeviceScenarios(ISubSysSectionFeature scenario, ISubSysSectionFeature feature)
    {
      var v = (IDevice)feature.Parent;
      // First throws when the parent device has no subsystem device feature.
      var subSysDeviceFeature = v.Features.OfType<ISubSysDeviceFeature>().First();

      var deviceScenario = this.productRecommendation.GetDeviceScenario(subSysDeviceFeature, v);
      var copy = scenario.Document().Copy(deviceScenario, 1.ToString());
      copy.TemplateName(deviceScenario.TemplateName());
      scenario.Scenarios.Add(copy);

      var numberOfAddressesPerScenario = subSysDeviceFeature.Instances.Count;
      copy.AddInstances(numberOfAddressesPerScenario * scenario.Instances.Count);

      this.signalTypeBarHandler.Update(scenario);

      scenario.Quantities = new []{numberOfAddressesPerScenario};
    }
  }
}
