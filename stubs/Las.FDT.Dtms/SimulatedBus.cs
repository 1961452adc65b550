// Stand-in for the devices and the bus behind the stand-in DTMs: the sensor bus of this process,
// with one simulated RS6045 sensor at address 1 that keeps its parameters while the process runs.
namespace Las.FDT
{
    using System.Collections.Generic;

    /// <summary>
    /// A simulated device on the bus: its address, type and the parameters stored in it.
    /// </summary>
    internal class SimulatedDevice
    {
        public SimulatedDevice(int address, string deviceTypeId, IDictionary<string, string> parameters)
        {
            Address = address;
            DeviceTypeId = deviceTypeId;
            Parameters = new Dictionary<string, string>(parameters);
        }

        public int Address { get; private set; }

        public string DeviceTypeId { get; private set; }

        public Dictionary<string, string> Parameters { get; private set; }
    }

    /// <summary>
    /// The bus that the communication DTM gives access to.
    /// </summary>
    internal static class SimulatedBus
    {
        private static readonly object lockObject = new object();
        private static readonly Dictionary<int, SimulatedDevice> devices = new Dictionary<int, SimulatedDevice>();

        static SimulatedBus()
        {
            devices.Add(1, new SimulatedDevice(1, RS6045Dtm.DeviceTypeIdValue, RS6045Dtm.FactoryParameters()));
        }

        public static SimulatedDevice Find(int address)
        {
            lock (lockObject)
            {
                SimulatedDevice device;
                return devices.TryGetValue(address, out device) ? device : null;
            }
        }

        public static IList<SimulatedDevice> Devices
        {
            get
            {
                lock (lockObject)
                {
                    return new List<SimulatedDevice>(devices.Values);
                }
            }
        }
    }
}
