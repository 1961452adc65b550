namespace Syritia.Internal.Fdt.Container
{
    using System;
    using System.Diagnostics;
    using System.Resources;

    using Syritia.Fdt.Container;
    using Syritia.Internal.Fdt.Container.Manager;

    /// <summary>
    /// The FDT state chart of a DTM as the container sees it: which FDT method may be called in
    /// which state, and the state that a successful call leads to.
    /// PreInitialization (no object) - CreateInstance - Up (object without data) - InitNew or
    /// Load - NewCreated/ExistingCreated - Environment - Configured (offline) - SetCommunication
    /// - CommunicationSet (connected) - the device online - Online; PrepareToReleaseCommunication
    /// - GoingOffline - ReleaseCommunication - Configured; Release - PreInitialization.
    /// The project node's machine stays in ReadWrite, where no DTM method applies.
    /// </summary>
    public class StateMachine : IStateMachine
    {
        private static readonly TraceSource traceSource = new TraceSource("Syritia.Fdt.Container.StateMachine", SourceLevels.Error);

        private readonly ResourceManager resourceManager;
        private readonly MethodExecutionManager methodExecutionManager;
        private DtmState dtmState;
        private DtmState previousState;

        public event EventHandler<DtmStateChangedEventArgs> DtmStateChanged;

        public StateMachine(ResourceManager resourceManager, MethodExecutionManager methodExecutionManager, DtmState dtmState)
        {
            this.resourceManager = resourceManager;
            this.methodExecutionManager = methodExecutionManager;
            this.dtmState = dtmState;
            this.previousState = dtmState;
        }

        public DtmState DtmState
        {
            get { return this.dtmState; }
        }

        public bool CanExecuteMethod(FdtMethod fdtMethod)
        {
            return GetStateAfter(this.dtmState, fdtMethod).HasValue;
        }

        public bool ChangeStateAfterMethodCall(FdtMethod fdtMethod)
        {
            return ChangeStateAfterMethodCall(fdtMethod, true);
        }

        /// <summary>
        /// Moves to the state that the method leads to; false when the method was not allowed in
        /// the current state. An unsuccessful call leaves the state as it is.
        /// </summary>
        public bool ChangeStateAfterMethodCall(FdtMethod fdtMethod, bool success)
        {
            DtmState? next = GetStateAfter(this.dtmState, fdtMethod);
            if (!next.HasValue)
            {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "StateMachine.MethodNotAllowed", fdtMethod.ToString(), TraceEventType.Warning);
                return false;
            }
            if (success)
            {
                SetState(next.Value);
            }
            return true;
        }

        /// <summary>
        /// Goes back to the state before the last change, when the DTM refused the call that the
        /// state was changed for.
        /// </summary>
        public void RestorePreviousState()
        {
            SetState(this.previousState);
        }

        /// <summary>
        /// Sets a state that the DTM reported itself (online or offline with its device).
        /// </summary>
        internal void SetState(DtmState newState)
        {
            if (newState == this.dtmState)
            {
                return;
            }
            this.previousState = this.dtmState;
            this.dtmState = newState;
            EventHandler<DtmStateChangedEventArgs> handler = DtmStateChanged;
            if (handler != null)
            {
                handler(this, new DtmStateChangedEventArgs(newState));
            }
        }

        public object Clone()
        {
            return new StateMachine(this.resourceManager, this.methodExecutionManager, this.dtmState);
        }

        /// <summary>
        /// The state after the method, or null when the method is not allowed in the state.
        /// </summary>
        internal static DtmState? GetStateAfter(DtmState state, FdtMethod fdtMethod)
        {
            bool hasObject = state != DtmState.PreInitialization && state != DtmState.ReadWrite;
            bool created = state == DtmState.NewCreated || state == DtmState.ExistingCreated;
            bool configured = state == DtmState.Configured;
            bool connected = state == DtmState.CommunicationSet || state == DtmState.Online;
            bool ready = configured || connected || state == DtmState.GoingOffline;

            switch (fdtMethod)
            {
                case FdtMethod.CoCreateInstance:
                    return state == DtmState.PreInitialization ? DtmState.Up : null;
                case FdtMethod.IUnknownRelease:
                    return hasObject ? DtmState.PreInitialization : null;
                case FdtMethod.IPersistXXXInitNew:
                    return state == DtmState.Up ? DtmState.NewCreated : null;
                case FdtMethod.IPersistXXXLoad:
                    return state == DtmState.Up ? DtmState.ExistingCreated : null;
                case FdtMethod.IPersistXXXSave:
                    return created || ready ? state : null;
                case FdtMethod.IDtmEnvironment:
                case FdtMethod.IDtm2Environment2:
                    return created ? DtmState.Configured : (configured ? state : null);
                case FdtMethod.IDtmInitNew:
                    return configured ? state : null;
                case FdtMethod.IDtmSetCommunication:
                    return configured ? DtmState.CommunicationSet : null;
                case FdtMethod.IDtmPrepareToReleaseCommunication:
                    return connected ? DtmState.GoingOffline : null;
                case FdtMethod.IDtmReleaseCommunication:
                    return connected || state == DtmState.GoingOffline ? DtmState.Configured : null;
                case FdtMethod.IDtmPrepareToRelease:
                case FdtMethod.IDtmPrepareToDelete:
                    return hasObject ? state : null;
                case FdtMethod.IDtmOnlineParameterAllMethods:
                case FdtMethod.IDtmOnlineDiagnosisAllMethods:
                case FdtMethod.IDtmSingleDeviceDataAccessCancelRequest:
                case FdtMethod.IDtmSingleDeviceDataAccessItemListRequest:
                case FdtMethod.IDtmSingleDeviceDataAccessReadRequest:
                case FdtMethod.IDtmSingleDeviceDataAccessWriteRequest:
                case FdtMethod.IFdtChannelScanScanRequest:
                case FdtMethod.IFdtChannelScanCancelAction:
                case FdtMethod.IFdtChannelSubTopologyScanRequest:
                case FdtMethod.IFdtCommunicationConnectRequest:
                case FdtMethod.IFdtCommunicationDisconnectRequest:
                case FdtMethod.IFdtCommunicationAbort:
                case FdtMethod.IFdtCommunicationTransactionRequest:
                case FdtMethod.IDtmHardwareIdentificationAllMethods:
                    return connected ? state : null;
                default:
                    // Every other method of an instantiated DTM is allowed once it is configured.
                    return ready ? state : null;
            }
        }
    }
}
