/*
 * Extension helpers for a station (equipment area) and its planning. They reach the network, local
 * bus and controller scenarios and their linked devices. They read and write the station's stored
 * details. They also total process data lengths for a device or a local bus. The detail accessors
 * come in get/set pairs that share one detail key, the method name.
 */
using System;
using System.Linq;
using Syritia.Atom;
using Syritia.ObjectStore;

namespace Syritia.Planning
{
  public static class IP20Expert
  {
    /// <summary>
    /// The network scenario is taken by position: index 0 of the planning's scenarios. Index 1
    /// holds the local bus and index 2 the controller. If the entry at that index has another type,
    /// the cast throws.
    /// </summary>
    public static IFieldBusFeature NetworkScenario(this IEquipmentArea station)
    {
      if (station == null)
      {
        throw new ArgumentNullException(nameof(station));
      }

      return (IFieldBusFeature)station.Planning().Scenarios[0];
    }

    public static IDevice NetworkDevice(this IEquipmentArea station)
    {
      if (station == null)
      {
        throw new ArgumentNullException(nameof(station));
      }

      // Unlike NetworkScenario, this looks the scenario up by the name "NetworkScenario".
      // SingleOrDefault returns null when no device is linked and throws when more than one is.
      return station.Planning().Scenarios.DomainObject<IFieldBusFeature>(nameof(NetworkScenario)).LinkedDevices.SingleOrDefault();
    }

    public static ILocalBusFeature LocalBusScenario(this IEquipmentArea station)
    {
      if (station == null)
      {
        throw new ArgumentNullException(nameof(station));
      }

      return (ILocalBusFeature)station.Planning().Scenarios[1];
    }

    public static IDevice LocalBusDevice(this IEquipmentArea station)
    {
      if (station == null)
      {
        throw new ArgumentNullException(nameof(station));
      }

      // The lookup uses the name "LocalBusScenario" and gives null when no device is linked.
      return station.Planning().Scenarios.DomainObject<ILocalBusFeature>(nameof(LocalBusScenario)).LinkedDevices.SingleOrDefault();
    }

    public static IControllerFeature ControllerScenario(this IEquipmentArea station)
    {
      if (station == null)
      {
        throw new ArgumentNullException(nameof(station));
      }

      return (IControllerFeature)station.Planning().Scenarios[2];
    }

    public static IDevice ControllerDevice(this IEquipmentArea station)
    {
      if (station == null)
      {
        throw new ArgumentNullException(nameof(station));
      }

      // The lookup uses the name "ControllerScenario" and gives null when no device is linked.
      return station.Planning().Scenarios.DomainObject<IControllerFeature>(nameof(ControllerScenario)).LinkedDevices.SingleOrDefault();
    }

    public static StationHead StationHead(this IDetailsObject detailsObject)
    {
      if (detailsObject == null)
      {
        throw new ArgumentNullException(nameof(detailsObject));
      }

      // Every detail accessor here, getter or setter, accepts only equipment areas and throws a
      // bare ArgumentException for any other interface type.
      if (detailsObject.InterfaceType != DomainTypes.EquipmentArea)
      {
        throw new ArgumentException();
      }

      // The detail key is the method name, so the getter and setter of each pair share one stored
      // entry.
      return (StationHead) detailsObject.GetDetail(nameof(StationHead)).Value;
    }

    public static void StationHead(this IDetailsObject detailsObject, StationHead value)
    {
      if (detailsObject == null)
      {
        throw new ArgumentNullException(nameof(detailsObject));
      }

      if (detailsObject.InterfaceType != DomainTypes.EquipmentArea)
      {
        throw new ArgumentException();
      }

      detailsObject.GetDetail(nameof(StationHead)).Value = value;
    }

    public static string ControllerClass(this IDetailsObject detailsObject)
    {
      if (detailsObject == null)
      {
        throw new ArgumentNullException(nameof(detailsObject));
      }

      if (detailsObject.InterfaceType != DomainTypes.EquipmentArea)
      {
        throw new ArgumentException();
      }

      return (string) detailsObject.GetDetail(nameof(ControllerClass)).Value;
    }

    public static void ControllerClass(this IDetailsObject detailsObject, string value)
    {
      if (detailsObject == null)
      {
        throw new ArgumentNullException(nameof(detailsObject));
      }

      if (detailsObject.InterfaceType != DomainTypes.EquipmentArea)
      {
        throw new ArgumentException();
      }

      detailsObject.GetDetail(nameof(ControllerClass)).Value = value;
    }

    public static string ProgrammingSystem(this IDetailsObject detailsObject)
    {
      if (detailsObject == null)
      {
        throw new ArgumentNullException(nameof(detailsObject));
      }

      if (detailsObject.InterfaceType != DomainTypes.EquipmentArea)
      {
        throw new ArgumentException();
      }

      return (string) detailsObject.GetDetail(nameof(ProgrammingSystem)).Value;
    }

    public static void ProgrammingSystem(this IDetailsObject detailsObject, string value)
    {
      if (detailsObject == null)
      {
        throw new ArgumentNullException(nameof(detailsObject));
      }

      if (detailsObject.InterfaceType != DomainTypes.EquipmentArea)
      {
        throw new ArgumentException();
      }

      detailsObject.GetDetail(nameof(ProgrammingSystem)).Value = value;
    }

    public static NetworkSpecification Network(this IDetailsObject detailsObject)
    {
      if (detailsObject == null)
      {
        throw new ArgumentNullException(nameof(detailsObject));
      }

      if (detailsObject.InterfaceType != DomainTypes.EquipmentArea)
      {
        throw new ArgumentException();
      }

      return (NetworkSpecification) detailsObject.GetDetail(nameof(Network)).Value;
    }

    public static void Network(this IDetailsObject detailsObject, NetworkSpecification value)
    {
      if (detailsObject == null)
      {
        throw new ArgumentNullException(nameof(detailsObject));
      }

      if (detailsObject.InterfaceType != DomainTypes.EquipmentArea)
      {
        throw new ArgumentException();
      }

      detailsObject.GetDetail(nameof(Network)).Value = value;
    }

    public static DoubleRange TemperatureRange(this IDetailsObject detailsObject)
    {
      if (detailsObject == null)
      {
        throw new ArgumentNullException(nameof(detailsObject));
      }

      if (detailsObject.InterfaceType != DomainTypes.EquipmentArea)
      {
        throw new ArgumentException();
      }

      // A stored DoubleRange is returned as it is; a stored double is unboxed and then converted.
      var stored = detailsObject.GetDetail(nameof(TemperatureRange)).Value;
      return stored is DoubleRange range ? range : (DoubleRange)(double) stored;
    }

    public static void TemperatureRange(this IDetailsObject detailsObject, DoubleRange value)
    {
      if (detailsObject == null)
      {
        throw new ArgumentNullException(nameof(detailsObject));
      }

      if (detailsObject.InterfaceType != DomainTypes.EquipmentArea)
      {
        throw new ArgumentException();
      }

      detailsObject.GetDetail(nameof(TemperatureRange)).Value = value;
    }

    /// <summary>
    /// Gives a device's process data lengths. An IO-Link device whose first relevant slave is on an
    /// IO-Link network is measured from its port scenarios. Any other device sums the in and out
    /// lengths of its relevant slaves and gets a default ProcessDataLength when there are none.
    /// </summary>
    public static ProcessDataLength ComputeDeviceProcessDataLength(IDevice device)
    {
      bool RelevantSlave(ICommunicationNode node)
      {
        // Only compact slaves count, and only when they carry an in or out length.
        return node.Role == CommunicationRole.CompactSlave && (node.UserData.Contains("ProcessDataInLength") || 
               node.UserData.Contains("ProcessDataOutLength"));
      }

      var slaves = device.GetResources().OfType<ICommunicationNode>().Where(RelevantSlave).ToList();

      // This branch adds no per-device overhead. SumProfinetProcessDataLength adds 8 bytes in each
      // direction for the same device.
      if (device.IsIOLinkDevice() && slaves.FirstOrDefault()?.FieldBusSpecification() == NetworkSpecification.IOLink)
      {
        var (a, b) = ComputeIOLinkDeviceProcessDataLength(device);
        return new ProcessDataLength(a, b);
      }

      return slaves.Count <= 0 
        ? new ProcessDataLength()
        : new ProcessDataLength(slaves.Sum(slave => slave.ProcessDataInLength()), slaves.Sum(slave => slave.ProcessDataOutLength()));
    }

    /// <summary>
    /// Totals the lengths for every compact slave on a local bus. Each used direction costs its
    /// length plus one byte, and one byte more in the opposite direction. For example, in 4 and out
    /// 2 give in 4+1+1 = 6 and out 1+2+1 = 4. An IO-Link device is counted from its ports, plus 8
    /// in each direction.
    /// </summary>
    public static ProcessDataLength SumProfinetProcessDataLength(ICommunicationNetwork localBus)
    {
      var inDataLengthSum = 0;
      var outDataLengthSum = 0;

      foreach (var communicationNode in localBus.Nodes.Where(node => node.Role == CommunicationRole.CompactSlave))
      {
        if (communicationNode.ParentDevice.IsIOLinkDevice())
        {
          var (inLength, outLength) = ComputeIOLinkDeviceProcessDataLength(communicationNode.ParentDevice);
          inDataLengthSum += inLength + 8;
          outDataLengthSum += outLength + 8;
          // The continue keeps the node-level in and out lengths from counting a second time for
          // an IO-Link device.
          continue;
        }

        // A missing value or a zero or negative length adds nothing for that direction.
        if (communicationNode.TryGetValue("ProcessDataInLength", out int inDataLength) && inDataLength > 0)
        {
          inDataLengthSum += inDataLength + 1;
          ++outDataLengthSum;
        }

        if (communicationNode.TryGetValue("ProcessDataOutLength", out int outDataLength) && outDataLength > 0)
        {
          ++inDataLengthSum;
          outDataLengthSum += outDataLength + 1;
        }
      }

      return new ProcessDataLength(inDataLengthSum, outDataLengthSum);
    }

    /// <summary>
    /// Counts each instance of each IO-Link port scenario once, using the lengths aligned by
    /// IOLinkExpert.Align rather than the raw used values. For example, an aligned in length of 2
    /// with no out data over 3 instances gives in 3×(2+1) = 9 and out 3.
    /// </summary>
    private static (int, int) ComputeIOLinkDeviceProcessDataLength(IDevice device)
    {
      int inDataLengthSum = 0, outDataLengthSum = 0;

      foreach (var portScenario in device.GetLinkedScenarios().OfInterfaceType<IIOLinkPortFeature>())
      {
        var (inDataLength, outDataLength) = IOLinkExpert.Align(portScenario.InDataUsed.Value, portScenario.OutDataUsed.Value);
        foreach (var _ in portScenario.Instances)
        {
          if (inDataLength > 0)
          {
            inDataLengthSum += inDataLength + 1;
            ++outDataLengthSum;
          }

          if (outDataLength > 0)
          {
            ++inDataLengthSum;
            outDataLengthSum += outDataLength + 1;
          }
        }
      }

      return (inDataLengthSum, outDataLengthSum);
    }
  }
}
