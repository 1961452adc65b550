using System.Collections.Generic;
using Syritia.Atom;

namespace Syritia.Construction
{
    /// <summary>
    /// Examines one electrical network fed by one supply and reports where supply fails.
    /// </summary>
    public interface IElectricalNetworkTester
    {
        /// <summary>
        /// Gets the supply of the current electrical network.
        /// </summary>
        string Supply { get; }

        /// <summary>
        /// Gets the electrical network on which the analysis is working on.
        /// </summary>
        IElectricalNetwork Network { get; }

        /// <summary>
        /// Gets the order of the analysed network.
        /// </summary>
        int Order { get; }

        /// <summary>
        /// Gets the electrical segment which caused the network to become invalid.
        /// </summary>
        ElectricalSegment InvalidSegment { get; }

        /// <summary>
        /// Gets the device set which will be used to supply the network.
        /// </summary>
        SupplyDeviceSet SupplyDeviceSet { get; }

        /// <summary>
        /// Gets the active re-supply scenarios.
        /// </summary>
        IReadOnlyCollection<IPowerInFeature> ReSupplyScenarios { get; }

        /// <summary>
        /// Gets the last consumer that was supplied without power in errors.
        /// </summary>
        IElectricalConsumer LastSupplied { get; }

        /// <summary>
        /// Gets the first consumer that was not supplied without power in errors.
        /// </summary>
        IElectricalConsumer FirstNotSupplied { get; }

        /// <summary>
        /// Resets the re-supply scenarios for the current network and returns the first scenario.
        /// </summary>
        /// <returns>The first re-supply scenario.</returns>
        IPowerInFeature RecycleReSupplyScenario();

        /// <summary>
        /// Updates all (power related) features of the networks elements. 
        /// </summary>
        void Update();

        /// <summary>
        /// Determines whether an update of the PowerIn scenarios and SupplyDeviceSet is required.
        /// </summary>
        /// <returns><c>true</c> if an updated is required, otherwise <c>false</c>.</returns>
        bool IsUpdateRequired();

        /// <summary>
        /// Deletes the unused re-supply scenarios of the current network.
        /// </summary>
        void DeleteUnusedReSupplyScenarios();
    }
}
