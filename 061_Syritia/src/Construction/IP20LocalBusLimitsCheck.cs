namespace Syritia.Construction
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Syritia.Atom;
    using Syritia.Common;
    using Syritia.ObjectStore;
    using Syritia.Planning;
    using Syritia.Recommendation;
    using GeneralDeviceClass = Syritia.Atom.DeviceClass;

    /// <summary>
    /// The <b>IP20LocalBusLimitsCheck</b> class is the base class of several
    /// checks which are necessary for a recommendation of IP20 modules.
    /// </summary>
    /// <remarks>
    /// <para>
    /// This class provides basic support methods which are necessary for
    /// various different local bus technologies. For better understanding this
    /// class extracts all fields out of a given <see cref="ICommunicationNetwork"/>
    /// and delegates the check of them to the class itself.
    /// </para>
    /// </remarks>
    public abstract class IP20LocalBusLimitsCheck : ICheck
    {
        //  Holds all slave components in one list, so that contained methods do not
        //  need to decide whether profibus limits have to be checked or not.
        private List<ICommunicationNode> localBusSlaves;

        //  A buffered attribute block, used to enhance the performance by avoiding
        //  unnecessary recommendation calls.
        private ILocalBusFeature localBusScenarioTemplate;

        //  A buffered attribute block, used to ease the overall management of attribute
        //  blocks.
        private ILocalBusFeature localBusScenario;

        //  A buffered attribute block, used to ease the overall management of attribute
        //  blocks.
        private ILocalBusFeature localBusFeature;

        /// <summary>
        /// Initializes a new instance of the <see cref="IP20LocalBusLimitsCheck"/>
        /// class.
        /// </summary>
        /// <param name="productRecommendation">
        /// The underlying product recommendation in order to provide all other
        /// necessarily information which is needed.
        /// </param>
        /// <param name="station">
        /// The underlying <see cref="IEquipmentArea"/> object which contains
        /// either the given <paramref name="localBus"/> or the master of it in
        /// case, that the given local bus was either a extender or a 2nd-level.
        /// </param>
        /// <param name="localBus">
        /// The <see cref="ICommunicationNetwork"/> structure which should be
        /// checked.
        /// </param>
        protected IP20LocalBusLimitsCheck(IProductRecommendation productRecommendation, IEquipmentArea station, ICommunicationNetwork localBus)
        {
            this.ProductRecommendation = productRecommendation;
            this.Station = station;
            this.LocalBus = localBus;
        }

        /// <summary>
        /// Gets or sets the underlying produced <see cref="IResult"/> object which
        /// will be returned by a call of <see cref="Run"/>.
        /// </summary>
        protected IResult Result { get; set; }

        /// <summary>
        /// Gets the underlying <see cref="IProductRecommendation"/> object which
        /// was given to the constructor.
        /// </summary>
        protected IProductRecommendation ProductRecommendation { get; }

        /// <summary>
        /// Gets the underlying <see cref="IEquipmentArea"/> object which was given
        /// to the constructor.
        /// </summary>
        protected IEquipmentArea Station { get; }

        /// <summary>
        /// Gets the <see cref="ICommunicationNetwork"/> structure which should be
        /// checked against various limits given by the master component.
        /// </summary>
        protected ICommunicationNetwork LocalBus { get; }

        /// <summary>
        /// Gets the root <see cref="ICommunicationNode"/> of the current local bus.
        /// </summary>
        protected ICommunicationNode LocalBusMaster { get; private set; }

        /// <summary>
        /// Gets all underlying <see cref="ICommunicationNode"/> components inside
        /// the current local bus except the master.
        /// </summary>
        protected IList<ICommunicationNode> LocalBusSlaves => this.localBusSlaves;

        /// <summary>
        /// Gets the underlying <see cref="ILocalBusFeature"/> of the current local
        /// bus on the ROOT side.
        /// </summary>
        protected ILocalBusFeature LocalBusFeature => this.localBusFeature ?? (this.localBusFeature = this.LocalBusMaster.Features.OfType<ILocalBusFeature>().Single());

        /// <summary>
        /// Gets the template-based <see cref="ILocalBusFeature"/> object which
        /// will be used to obtain all further available increments <see cref="NetworkLoad"/>
        /// object which could be provided by a correspondingly master component,
        /// if the result is not sufficient for it.
        /// </summary>
        protected ILocalBusFeature LocalBusScenarioTemplate => this.localBusScenarioTemplate ?? (this.localBusScenarioTemplate = (ILocalBusFeature)this.ProductRecommendation.GetScenarioTemplate(this.LocalBusScenario.TemplateName(), this.LocalBusScenario.MaterialNumber.Value, this.Station.IOSystem()));

        /// <summary>
        /// Gets the <see cref="ILocalBusFeature"/> object with which the
        /// current recommendation request was made.
        /// </summary>
        protected ILocalBusFeature LocalBusScenario => this.localBusScenario ?? (this.localBusScenario = this.localBusFeature.LinkedScenarios<ILocalBusFeature>().Single());

        /// <summary>
        /// Computes the summation frame of the current local bus.
        /// </summary>
        /// <returns>The summation frame used by the local bus slaves.</returns>
        protected abstract int ComputeSummationFrame();

        /// <summary>
        /// Computes the process data length of the current local bus.
        /// </summary>
        /// <returns>The process data length used by the local bus slaves.</returns>
        protected abstract ProcessDataLength ComputeProcessDataLength();

        /// <summary>
        /// This is the main entry point of the check. It determines the master
        /// and the slaves of the local bus and runs all checks in case that a
        /// master has been found.
        /// </summary>
        /// <returns>
        /// The result of whatever checks were performed. If every check passed,
        /// <see cref="Syritia.Common.Result.OK"/> is returned, else the result which
        /// has been produced by the checks.
        /// </returns>
        /// <seealso cref="RunChecks"/>
        public IResult Run()
        {
            if (this.LocalBus != null)
            {
                // SingleOrDefault throws when more than one node has the master role. With no
                // master, no checks run and the run reports OK.
                this.LocalBusMaster = this.LocalBus.Nodes.SingleOrDefault(node => node.Role == CommunicationRole.Master);
                // Only nodes with the slave role are counted, so nodes with any other role are
                // left out of every limit.
                this.localBusSlaves = this.LocalBus.Nodes.Where(node => node.Role == CommunicationRole.Slave).ToList();

                if (this.LocalBusMaster != null)
                {
                    this.RunChecks();
                }
            }

            // Limits other than process data length throw instead of setting Result, so a null
            // Result here means every performed check passed.
            return this.Result ?? Common.Result.OK;
        }

        /// <summary>
        /// Runs all limit checks of the current local bus. The further checks
        /// are only run if the process data length check has passed.
        /// </summary>
        protected virtual void RunChecks()
        {
            // The specification is read before any check, and a missing branch yields null, so the
            // Profibus checks are skipped for such a master.
            var specification = this.LocalBusMaster.Branch?.Specification;
            this.CheckNumberOfNodesMax();
            // An exceeded process data length ends the run here. The result then holds an action
            // for a retry, and the later checks would only judge a master that is about to change.
            if (this.CheckProcessDataLength() is true)
            {
                this.CheckSummationFrameMax();

                if (specification == NetworkSpecification.Profibus)
                {
                    this.CheckProfibusParameterDataLength();
                    this.CheckProfibusConfigurationDataLength();
                }

                this.CheckNumberOfIOLMaster();
            }
        }

        /// <summary>
        /// Checks whether the master communication node exceeds the maximum number
        /// of summation frame slots for it's own local bus definition or not.
        /// </summary>
        /// <remarks>
        /// <para>
        /// If the issue occurs, then an exception will be thrown immediately.
        /// </para>
        /// </remarks>
        private void CheckSummationFrameMax()
        {
            var summationFramMax = this.LocalBusMaster.SummationFrameMax();
            // A maximum of zero or less means there is no limit, so the summation frame is not
            // even computed.
            if (summationFramMax > 0)
            {
                var summationFrame = this.ComputeSummationFrame();
                if (summationFrame > summationFramMax)
                {
                    throw new ToolException(UriHelper.CreateUri(this.LocalBusMaster.ParentDevice), "SummationFrameMaxExceeded", this.LocalBusMaster.ParentDevice, this.Station.StationName(), summationFramMax, summationFrame);
                }
            }
        }

        /// <summary>
        /// Checks whether the local bus exceeds the maximum number of slaves
        /// given by the master or not.
        /// </summary>
        /// <remarks>
        /// <para>
        /// If the issue occurs, then an exception will be thrown immediately.
        /// </para>
        /// </remarks>
        private void CheckNumberOfNodesMax()
        {
            var numberOfNodes = this.localBusSlaves.Count;
            // A missing NumberOfNodesMax value means there is no node limit, and zero slaves never
            // exceed it.
            if (this.LocalBusMaster.TryGetValue("NumberOfNodesMax", out int maxValue) && numberOfNodes > maxValue)
            {
                throw new ToolException(UriHelper.CreateUri(this.LocalBusMaster.ParentDevice), "NumberOfNodesMaxExceeded", this.LocalBusMaster.ParentDevice, this.Station.StationName(), maxValue, numberOfNodes);
            }
        }

        /// <summary>
        /// Checks whether the process data length for in-, output- or input-output
        /// exceeds the maximum process data length for input- or output-only or
        /// local bus style (<see cref="INetworkLoadFeature.ProcessDataLength"/>,
        /// i.e. real-time data).
        /// </summary>
        /// <returns>
        /// Returns <b>false</b> in case that the limit has been exceeded, which
        /// means that the whole recommendation process has to be repeated with
        /// a changed master component, else <b>true</b>.
        /// </returns>
        /// <remarks>
        /// <para>
        /// If the limit has been exceeded, the result carries an exception and,
        /// if the scenario allows it, an action which updates the process data
        /// length of the scenario to the computed value.
        /// </para>
        /// <para>
        /// If the limit has not been exceeded and the process data length of the
        /// scenario differs from the computed value, the scenario value will be
        /// updated to the next fitting increment.
        /// </para>
        /// </remarks>
        private bool CheckProcessDataLength()
        {
            var retVal = true;
            var processDataLength = this.ComputeProcessDataLength();
            var max = this.LocalBusFeature.ProcessDataLength.Value;
            // Separate input and output limits take precedence. The shared InOut limit is used
            // only when both separate limits are zero, and when all three are zero no check is
            // made.
            if (max.In > 0 || max.Out > 0)
            {
                if (processDataLength.In > max.In || processDataLength.Out > max.Out)
                {
                    // The result carries the error and, only when the computed length does not
                    // exceed the scenario's allowed maximum, an action that writes that length
                    // back into the scenario. Otherwise the action is null and no adjustment is
                    // offered.
                    this.Result = new CheckResult(new ToolException(UriHelper.CreateUri(this.LocalBusMaster.ParentDevice), "ProcessDataLengthMaxExceeded", this.LocalBusMaster.ParentDevice, this.Station.StationName(), max, processDataLength), processDataLength <= this.LocalBusScenario.ProcessDataLength.Max ? () => this.localBusScenario.ProcessDataLength = this.localBusScenario.ProcessDataLength.NewValue(processDataLength) : default(Action));
                    retVal = false;
                }
                else if (this.LocalBusScenario.ProcessDataLength.Value != AttributeValue<ProcessDataLength>.DoNotCare)
                {
                    if (this.localBusScenario.ProcessDataLength.Value != processDataLength)
                    {
                        this.UpdateProcessDataLength(processDataLength);
                    }
                }
            }
            else if (max.InOut > 0)
            {
                // With a shared limit, input and output are summed. Example: 20 in and 12 out give
                // 32, checked against InOut.
                processDataLength = new ProcessDataLength(processDataLength.In + processDataLength.Out);
                if (processDataLength.InOut > max.InOut)
                {
                    this.Result = new CheckResult(new ToolException(UriHelper.CreateUri(this.LocalBusMaster.ParentDevice), "ProcessDataLengthMaxExceeded", this.LocalBusMaster.ParentDevice, this.Station.StationName(), max, processDataLength), processDataLength <= this.LocalBusScenario.ProcessDataLength.Max ? () => this.localBusScenario.ProcessDataLength = this.localBusScenario.ProcessDataLength.NewValue(processDataLength) : default(Action));
                    retVal = false;
                }
                else if (this.LocalBusScenario.ProcessDataLength.Value != AttributeValue<ProcessDataLength>.DoNotCare)
                {
                    if (this.localBusScenario.ProcessDataLength.Value != processDataLength)
                    {
                        this.UpdateProcessDataLength(processDataLength);
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Checks whether the process parameter data length is satisfied by the
        /// present configuration.
        /// </summary>
        /// <remarks>
        /// <para>
        /// If the issue occurs, then an exception will be thrown immediately.
        /// </para>
        /// </remarks>
        private void CheckProfibusParameterDataLength()
        {
            // A missing or non-positive ParameterDataLengthMax skips the check. Slaves without the
            // value add nothing to the sum.
            if (this.LocalBusMaster.TryGetValue("ParameterDataLengthMax", out int parameterDataLengthMax) && parameterDataLengthMax > 0)
            {
                int parameterDataLenth = 0;
                foreach (var communicationNode in this.LocalBusSlaves)
                {
                    if (communicationNode.TryGetValue("ProfibusParameterDataLength", out int value))
                    {
                        parameterDataLenth += value;
                    }
                }

                if (parameterDataLenth > parameterDataLengthMax)
                {
                    throw new ToolException(UriHelper.CreateUri(this.LocalBusMaster.ParentDevice), "ParameterDataLengthMaxExceeded", this.LocalBusMaster.ParentDevice, this.Station.StationName(), parameterDataLengthMax, this.LocalBusMaster.UserData.Unit("ParameterDataLengthMax"), parameterDataLenth);
                }
            }
        }

        /// <summary>
        /// Checks whether the process configuration data length is satisfied by
        /// the present configuration.
        /// </summary>
        /// <remarks>
        /// <para>
        /// If the issue occurs, then an exception will be thrown immediately.
        /// </para>
        /// </remarks>
        private void CheckProfibusConfigurationDataLength()
        {
            // This follows the same rule as the parameter data length: no limit unless the value
            // is positive, and slaves without a value add nothing.
            if (this.LocalBusMaster.TryGetValue("ConfigurationDataLengthMax", out int configurationDataLengthMax) && configurationDataLengthMax > 0)
            {
                int configurationDataLength = 0;
                foreach (var communicationNode in this.LocalBusSlaves)
                {
                    if (communicationNode.TryGetValue("ProfibusConfigurationDataLength", out int value))
                    {
                        configurationDataLength += value;
                    }
                }

                if (configurationDataLength > configurationDataLengthMax)
                {
                    throw new ToolException(UriHelper.CreateUri(this.LocalBusMaster.ParentDevice), "ConfigurationDataLengthMaxExceeded", this.LocalBusMaster.ParentDevice, this.Station.StationName(), configurationDataLengthMax, this.LocalBusMaster.UserData.Unit("ConfigurationDataLengthMax"), configurationDataLength);
                }
            }
        }

        /// <summary>
        /// Checks whether the underlying station supports the necessary amount of
        /// IO-Link masters according to the used slaves.
        /// </summary>
        /// <remarks>
        /// <para>
        /// Basically spoken, the communication nodes are check if they target soley
        /// IO-Link master or further sub local bus elements ending up at IO-Link
        /// masters.
        /// </para>
        /// </remarks>
        private void CheckNumberOfIOLMaster()
        {
            var iolinkMaster = this.LocalBusMaster.NumberOfIOLMasterMax();
            // A limit of zero or less disables the check.
            if (iolinkMaster > 0)
            {
                // A set is used so that an IO-Link master reached over several paths counts only
                // once.
                var iolinkMasters = new HashSet<IDevice>();
                IP20LocalBusLimitsCheck.CollectIOLinkMaster(this.LocalBusSlaves, iolinkMasters);
                if (iolinkMasters.Count > iolinkMaster)
                {
                    throw new ToolException(UriHelper.CreateUri(this.LocalBusMaster.ParentDevice), "NumberOfIOLMasterMaxExceeded", this.LocalBusMaster.ParentDevice, this.Station.StationName(), iolinkMaster, iolinkMasters.Count);
                }
            }
        }

        /// <summary>
        /// Collects all underlying IO-Link masters to the given <see cref="HashSet{IDevice}"/>
        /// object, which will be used afterwards to check the limit.
        /// </summary>
        /// <param name="slaves">The current collection of slaves.</param>
        /// <param name="iolMaster">The collection of all IO-Link masters.</param>
        private static void CollectIOLinkMaster(IEnumerable<ICommunicationNode> slaves, HashSet<IDevice> iolMaster)
        {
            foreach (var communicationNode in slaves)
            {
                var device = communicationNode.ParentDevice;
                // An IO-Link master ends the descent; only devices that are not masters have their
                // branch searched.
                if (IP20LocalBusLimitsCheck.IsIOLinkMaster(device))
                {
                    iolMaster.Add(device);
                }
                else
                {
                    var branch = communicationNode.Branch;
                    if (branch != null)
                    {
                        // The search recurses into sub local buses, so masters behind extenders or
                        // second-level buses count against this master's limit.
                        IP20LocalBusLimitsCheck.CollectIOLinkMaster(branch.Network.Nodes.Where(n => n.Role == CommunicationRole.Slave), iolMaster);
                    }
                }
            }
        }

        /// <summary>
        /// Retrieves whether the given <paramref name="device"/> is an IO-Link
        /// master or not.
        /// </summary>
        /// <param name="device">The current device which should be checked.</param>
        /// <returns>Returns <b>true</b> in case that the given <paramref name="device"/>
        /// is an IO-Link master, else <b>false</b>.</returns>
        private static bool IsIOLinkMaster(IDevice device)
            => device.Features.Any(f => f.InterfaceType == AttributeBlockTypes.IOLinkPortFeature);

        /// <summary>
        /// This method retrieves all possible combinations of products
        /// inside the referenced station from the underlying scenario template
        /// feature in order to update the attributes automatically.
        /// </summary>
        private IEnumerable<ProcessDataLength> GetProcessDataLengthMaxIncrements()
        {
            // Only terminal blocks and IO devices of this station are offered as candidates, and
            // the result is narrowed further below to products of the same station head.
            var filter = new ProductFilter(this.Station, new[] { GeneralDeviceClass.TermBlock, GeneralDeviceClass.Io });
            var stationHead = this.Station.StationHead();

            // Return all, but only of those products which belong to the
            // station head of the current station.
            return this.ProductRecommendation
                       .SelectProducts(this.LocalBusScenarioTemplate, filter, null)
                       .Where(item => item.Material.StationHead() == stationHead)
                       .Select(item => ((ILocalBusFeature)item.Feature).ProcessDataLength.Value);
        }

        /// <summary>
        /// Updates the current process data actual value to the next more
        /// close increment.
        /// </summary>
        /// <param name="totalProcessDataLength">The total process data length.</param>
        private void UpdateProcessDataLength(ProcessDataLength totalProcessDataLength)
        {
            // Both trackers start at the largest representable length, so any real increment
            // compares smaller and replaces them.
            var diffNext = new ProcessDataLength(int.MaxValue);
            var diffPrev = diffNext;

            foreach (var processDataLength in this.GetProcessDataLengthMaxIncrements())
            {
                // diffNext tracks the smallest increment that still holds the total. Example:
                // increments 8, 16 and 32 with a total of 12 give 16.
                if (processDataLength >= totalProcessDataLength && processDataLength < diffNext)
                {
                    diffNext = processDataLength;
                }

                // diffPrev tracks the smallest positive increment offered. Zero increments are
                // skipped, so an empty or all-zero sequence leaves it at the int.MaxValue
                // sentinel.
                if (processDataLength > default(ProcessDataLength) && processDataLength < diffPrev)
                {
                    diffPrev = processDataLength;
                }

                // This runs inside the loop, so the comparison uses the best increment found so
                // far and a later, closer increment replaces the result set by an earlier one; the
                // last assignment wins.
                if (diffNext < this.localBusFeature.ProcessDataLength.Value)
                {
                    // If the total fits within the smallest positive increment, any product will
                    // do, so the scenario value becomes DoNotCare; otherwise the exact total is
                    // requested.
                    var newValue = totalProcessDataLength <= diffPrev ? ProcessDataLength.DoNotCare : totalProcessDataLength;
                    this.Result = new CheckResult(() => this.localBusScenario.ProcessDataLength = this.localBusScenario.ProcessDataLength.NewValue(newValue));
                }
            }
        }
    }
}
