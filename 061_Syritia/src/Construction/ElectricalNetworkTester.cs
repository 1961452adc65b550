/*
 * Recomputes load currents on an electrical network and checks whether its supply arrangement
 * needs rework. Update must run first: it snapshots the network's segments, writes each supply's
 * output current from the consumers that follow it, checks consumer load groups, and lets each
 * segment calculate its supply state. IsUpdateRequired then reads that snapshot to report an
 * invalid segment, surplus reserve or a changed power-in device. Secondary supply-unit scenarios
 * for the same supply are queued at construction and handed out one at a time by
 * RecycleReSupplyScenario. Those still left in the queue can be deleted if unused.
 */
using Syritia.Atom;
using Syritia.Common;
using Syritia.ObjectStore;
using Syritia.ObjectStore.DomainObjects;

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;

using ToolResources;

namespace Syritia.Construction
{
  public class ElectricalNetworkTester : IElectricalNetworkTester
  {
    readonly string defaultPowerInDevice;
    readonly bool supplyRequired;
    readonly IEquipmentArea station;
    readonly Queue<IPowerInFeature> reSupplyScenarios;
    IElectricalConsumer lastSupplied;
    IElectricalConsumer firstNotSupplied;

    public ElectricalNetworkTester(IElectricalNetwork network, int order = 0)
      : this(network, null, order, false)
    { }

    public ElectricalNetworkTester(IElectricalNetwork network, SupplyDeviceSet supplyDeviceSet, int order, bool supplyRequired = true)
    {
      this.supplyRequired = supplyRequired;

      Network = network;
      SupplyDeviceSet = supplyDeviceSet;
      Order = order;
      Supply = network.Supply;

      defaultPowerInDevice = supplyDeviceSet?.DefaultDevice?.MaterialNumber;
      station = network.Station();
      reSupplyScenarios = new Queue<IPowerInFeature>(station.SystemScenarios().OfType<IPowerInFeature>().Where(scenario=> scenario.Supply == this.Supply && scenario.Context == ElectricalScenarioContext.SecondarySupplyUnit));
    }

    public ElectricalNetworkTester(IElectricalNetwork network, int order, bool supplyRequired = true)
    {
      this.supplyRequired = supplyRequired;

      Network = network;
      Order = order;
      Supply = network.Supply;

      station = network.Station();
      // This overload takes no supply device set, so the re-supply queue starts empty and
      // ScenarioChanged always reports false.
      reSupplyScenarios = new Queue<IPowerInFeature>();
    }
    public IElectricalNetwork Network { get; }
    public int Order { get; }
    public IList<ElectricalSegment> Segments { get; private set; }
    public ElectricalSegment InvalidSegment { get; private set; }
    public SupplyDeviceSet SupplyDeviceSet { get; }
    public IReadOnlyCollection<IPowerInFeature> ReSupplyScenarios => reSupplyScenarios;
    public IElectricalConsumer LastSupplied => lastSupplied;
    public IElectricalConsumer FirstNotSupplied => firstNotSupplied;
    public string Supply { get; }

    public bool IsUpdateRequired()
    {
      if (supplyRequired)
      {
        // When supply is demanded, a segment without a supply unit throws instead of returning
        // true.
        if (Segments.Any(s => s.SupplyUnit == null))
        {
          throw new InvalidOperationException("One or more segments are not supplied.");
        }
      }
      
      return InvalidSegment != null || Oversupplied() || ScenarioChanged();
    }

    public IPowerInFeature RecycleReSupplyScenario()
    {
      return reSupplyScenarios.Count > 0
        ? reSupplyScenarios.Dequeue()
        : null;
    }

    public void Update()
    {
      Segments = Network.Segments.ToList();
      UpdateUnits();
      Initialize();
    }

    public void DeleteUnusedReSupplyScenarios()
    {
      // Only scenarios not yet dequeued are considered; those with no instances or only free
      // instances are deleted.
      station.Document().Delete(reSupplyScenarios.Where(scenario => scenario.Instances.Count == 0 || scenario.Instances.All(i => i.IsFree)));
    }

    public static void Update(IElectricalNetwork network)
    {
      if (network != null)
        new ElectricalNetworkTester(network).Update();
    }


    public override string ToString()
    {
      return string.Format("{0}, {1} = {2}", Supply, "Order", Order);
    }


    // Updates the units for each segment
    void UpdateUnits()
    {
      IElectricalSupply segmentSupply = null;
      double segmentCurrent = 0d;

      // Example: units [S1, C 2.0 A, C 1.5 A, S2, C 0.4 A] give S1 an output current of 3.5 and S2
      // an output current of 0.4; current from consumers before the first supply is dropped when
      // S1 resets the sum.
      foreach (IElectricalUnit unit in Network.Units)
      {
        if (unit is IElectricalConsumer consumer)
        {
          consumer.UpdateLoadCurrent();

          CheckLoadGroups(consumer);

          segmentCurrent += consumer.TotalCurrentConsumption();
        }
        else if (unit is IElectricalSupply supply)
        {
          // Store possible current before a next supply in first supply
          if (segmentSupply != null)
            segmentSupply.OutputCurrent = Math.Round(segmentCurrent, 3);

          // New segment started, reset current and segment supply
          segmentSupply = supply;
          segmentCurrent = 0.0d;
        }
      }

      if (segmentSupply != null)
        segmentSupply.OutputCurrent = Math.Round(segmentCurrent, 3);
    }

    static void CheckLoadGroups(IElectricalConsumer consumer)
    {
      int index = 0;
      var exceeded = new List<int>();

      foreach (var max in consumer.LoadCurrentMax)
      {
        // A maximum of zero or less means the group has no limit and is skipped.
        if (max > 0.0d)
        {
          if (consumer.LoadCurrent[index] > max)
            exceeded.Add(index);

          if (Tracing.ShouldTraceInfo)
            TraceLoadGroup(consumer, index);
        }

        index++;
      }

      if (exceeded.Count > 0)
      {
        // All exceeded groups are reported in one exception, numbered from 1 in the message.
        throw new ToolException(UriHelper.CreateUri(consumer.ParentDevice), "MaximumCurrentLoadGroupExceeded",
          consumer.ParentDevice, string.Join("; ", exceeded.Select(i => string.Format(CultureInfo.CurrentUICulture,
            ToolResources.Messages.MaximumCurrentLoadGroupExceededItem,
            consumer.Supply, i + 1, Math.Round(consumer.LoadCurrentMax[i], 3), Math.Round(consumer.LoadCurrent[i], 3)))));
      }
    }

    // Initializes each segment one after the other
    void Initialize()
    {
      lastSupplied = null;
      firstNotSupplied = null;
      InvalidSegment = null;

      // lastSupplied and firstNotSupplied are passed by reference so their values carry from one
      // segment to the next; the first segment that fails to calculate is kept as InvalidSegment
      // and ends the pass.
      foreach (var segment in Segments)
        if (!segment.Calculate(ref lastSupplied, ref firstNotSupplied))
        {
          InvalidSegment = segment;
          return;
        }
    }

    // Check for over supply where the remaining value of a segment is greater than the consumption of the next segment
    bool Oversupplied()
    {
      bool oversupplied = false;
      // Expects at least one segment. Example: a segment with 2.0 A reserve followed by one
      // consuming 1.5 A counts as oversupplied.
      var segment = Segments[0];

      if (segment.SupplyUnit != null)
      {
        foreach (var nextSegment in Segments.Skip(1))
        {
          if (segment.Reserve >= nextSegment.TotalCurrentConsumption)
          {
            oversupplied = true;
            break;
          }

          segment = nextSegment;
        }
      }

      return oversupplied;
    }

    // Check if the power in of the segments changed
    bool ScenarioChanged()
    {
      bool changed = false;

      if (defaultPowerInDevice != null)
      {
        foreach (var segment in Segments)
        {
          var supplyUnit = segment.SupplyUnit;
          var featureBlock = supplyUnit?.Using?.LinkedWith?.AttributeBlock;

          if (featureBlock != null)
          {
            string actualMatNr = supplyUnit.ParentDevice.MaterialNumber;
            string featuredMatNr = featureBlock.MaterialNumber.Value;

            // A material number on the feature block must match the supply device; without one,
            // the device must be the set's default power-in device.
            if ((featuredMatNr != null && actualMatNr != featuredMatNr) ||
                (featuredMatNr == null && actualMatNr != defaultPowerInDevice))
            {
              changed = true;
              break;
            }

            var instanceBlock = supplyUnit.Using.AttributeBlock;
            if (!AttributeBlockEqualityComparer.Default.Fits(featureBlock, instanceBlock))
            {
              changed = true;
              break;
            }
          }
        }
      }

      return changed;
    }

    /// <summary>
    /// Calls are dropped entirely unless TRACE is defined. Utilization example: 8 A of a 10 A
    /// maximum is 80 %.
    /// </summary>
    [Conditional("TRACE")]
    static void TraceLoadGroup(IElectricalConsumer consumer, int groupIndex)
    {
      if (Tracing.ShouldTraceInfo)
      {
        Tracing.TraceInfo("{0}: Load group {1}[{2}], maximum = {3} A, actual = {4} A, utilization = {5} %",
          consumer.ParentDevice, consumer.Supply, groupIndex, Math.Round(consumer.LoadCurrentMax[groupIndex], 3),
          Math.Round(consumer.LoadCurrent[groupIndex], 3), Math.Round(((consumer.LoadCurrent[groupIndex] / consumer.LoadCurrentMax[groupIndex]) * 100.0d)));
      }
    }
  }
}
