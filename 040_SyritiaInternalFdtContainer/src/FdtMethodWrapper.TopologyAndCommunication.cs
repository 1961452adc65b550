/*
 * Forwards container requests to DTM and channel objects through FDT interfaces: channel scans,
 * sub-topology changes and checks, child address assignment, and communication abort, connect and
 * disconnect. Each method checks its arguments, writes an information trace, asks a proxy's state
 * machine whether the FDT method may run in the current DtmState, casts the proxy's
 * EncapsulatedObject to the needed interface, and calls it inside a try block. Bad arguments and
 * missing interfaces are thrown as ArgumentNullException and caught at method level, where they
 * are logged without a resource manager. Exceptions from the called object are logged and turned
 * into a false or null result. DtmProxy overloads of the scan and communication methods fan out
 * over the proxy's Children channels, and the DtmProxy-child topology overloads forward the
 * child's SystemTag to the string overloads.
 */
using System;
using System.Diagnostics;
using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;
using Syritia.Internal.Fdt.Container.XmlWrapper;
using Jigfdt.Fdt100;

namespace Syritia.Internal.Fdt.Container
{
    /// <summary>
    /// This class provides function members for easier calling of container methods.
    /// </summary>
    public static partial class FdtMethodWrapper
    {
        #region Methods

        #region IFdtChannelScan
        /// <summary>
        /// Returns true only when all three arguments are valid, the channel's own state machine
        /// allows IFdtChannelScan_ScanRequest, the encapsulated object implements IFdtChannelScan
        /// and that object itself returns true; every other path leaves the result false.
        /// </summary>
        public static bool FdtChannelScanScanRequest(FdtChannelProxy fdtChannelProxy, string invokeId, FdtTopologyScanRequest fdtTopologyScanRequest)
        {
            // Starts false so that the outer catch and the wrong-state branch both report failure
            // without having to set anything.
            bool success = false;
            try
            {
                if (fdtChannelProxy == null)
                {
                    throw new ArgumentNullException("fdtChannelProxy");
                }

                // IsNullOrEmpty rejects an empty id the same way as a null one, and both are
                // reported as ArgumentNullException; an id made only of spaces still passes.
                if (string.IsNullOrEmpty(invokeId))
                {
                    throw new ArgumentNullException("invokeId");
                }

                if (fdtTopologyScanRequest == null)
                {
                    throw new ArgumentNullException("fdtTopologyScanRequest");
                }

                TraceWrapper.WriteMessageToLog(traceSource, fdtChannelProxy.ResourceManager, "FdtMethodWrapper.FdtChannelScanScanRequest", fdtChannelProxy.Name, TraceEventType.Information);

                // The state check comes before the interface cast, so a proxy in a forbidden state
                // is logged as a state failure even if its object does not implement
                // IFdtChannelScan.
                if (fdtChannelProxy.StateMachine.CanExecuteMethod(FdtMethod.IFdtChannelScan_ScanRequest))
                {
                    // The as-cast gives null for an object without the interface; that null is
                    // thrown as an ArgumentNullException so the outer catch logs it the same way
                    // as a bad argument.
                    var fdtChannelScan = fdtChannelProxy.EncapsulatedObject as IFdtChannelScan;
                    if (fdtChannelScan == null)
                    {
                        throw new ArgumentNullException("fdtChannelScan");
                    }

                    try
                    {
                        // The request object is passed in its ToString form, because the interface
                        // method takes a string.
                        success = fdtChannelScan.ScanRequest(invokeId, fdtTopologyScanRequest.ToString());
                    }
                    catch (Exception e)
                    {
                        // Resetting success here makes the finally block log the generic failure
                        // as well, so an exception from the channel produces two error entries
                        // while a plain false return produces only the failure entry.
                        TraceWrapper.WriteMessageToLog(traceSource, fdtChannelProxy.ResourceManager, "Error.FdtChannelScanScanRequest.DtmThrowException", e.Message, TraceEventType.Error);
                        success = false;
                    }
                    finally
                    {
                        if (!success)
                        {
                            TraceWrapper.WriteMessageToLog(traceSource, fdtChannelProxy.ResourceManager, "Error.FdtChannelScanScanRequest.Failed", TraceEventType.Error);
                        }
                    }
                }
                else
                {
                    // Nothing is called on the channel in this branch; the current DtmState is
                    // logged as text and the method returns false.
                    TraceWrapper.WriteMessageToLog(traceSource, fdtChannelProxy.ResourceManager, "Error.IFdtCommunication.Abort.FailedBecausOfWrongState", fdtChannelProxy.StateMachine.DtmState.ToString(), TraceEventType.Error);
                }
            }
            catch (ArgumentNullException ane)
            {
                // No resource manager is passed because the proxy itself may be the null argument
                // that caused this exception.
                TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException.FdtChannelScanScanRequest", ane.Message, TraceEventType.Error);
            }

            return success;
        }

        /// <summary>
        /// Sends the same scan request to every child channel of the DTM, each under its own invoke
        /// id, and discards the per-channel results, so callers cannot tell how many channels
        /// accepted the request.
        /// </summary>
        public static void FdtChannelScanScanRequest(DtmProxy dtmProxy, FdtTopologyScanRequest fdtTopologyScanRequest)
        {
            try
            {
                if (dtmProxy == null)
                {
                    throw new ArgumentNullException("dtmProxy");
                }

                if (fdtTopologyScanRequest == null)
                {
                    throw new ArgumentNullException("fdtTopologyScanRequest");
                }

                TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, "FdtMethodWrapper.FdtChannelScanScanRequest", dtmProxy.Name, TraceEventType.Information);
                // The typed loop variable casts each child to FdtChannelProxy. There is no state
                // check on the DTM here; each channel's own state machine decides inside the
                // per-channel overload, which catches and logs its own ArgumentNullException, so
                // one rejected channel does not stop the loop.
                foreach (FdtChannelProxy child in dtmProxy.Children)
                {
                    // Assumes the channel's container is a SyritiaFdtContainer. Another type
                    // makes the cast throw outside the caught exception type.
                    string invokeId = ((SyritiaFdtContainer)child.SyritiaFdtContainer).InvokeIdObjectManager.CreateInvokeIdForNewEntry(child);
                    // A fresh id is created for each child before its call; with three children,
                    // three ids are created and three requests are sent, even if some channels
                    // then refuse in their state check.
                    FdtChannelScanScanRequest(child, invokeId, fdtTopologyScanRequest);
                }
            }
            catch (ArgumentNullException ane)
            {
                TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException.FdtChannelScanScanRequest", ane.Message, TraceEventType.Error);
            }
        }

        /// <summary>
        /// Cancels an action on one channel by invoke id. Unlike the scan request, invokeId is not
        /// checked here, so null or empty values reach the channel object unchanged.
        /// </summary>
        public static bool FdtChannelScanCancelAction(FdtChannelProxy fdtChannelProxy, string invokeId)
        {
            bool success = false;
            try
            {
                if (fdtChannelProxy == null)
                {
                    throw new ArgumentNullException("fdtChannelProxy");
                }

                TraceWrapper.WriteMessageToLog(traceSource, fdtChannelProxy.ResourceManager, "FdtMethodWrapper.FdtChannelScanCancelAction", fdtChannelProxy.Name, TraceEventType.Information);

                if (fdtChannelProxy.StateMachine.CanExecuteMethod(FdtMethod.IFdtChannelScan_CancelAction))
                {
                    var fdtChannelScan = fdtChannelProxy.EncapsulatedObject as IFdtChannelScan;
                    if (fdtChannelScan == null)
                    {
                        throw new ArgumentNullException("fdtChannelScan");
                    }

                    try
                    {
                        // There is no finally block after this call, so a plain false return from
                        // the channel is not logged; only an exception writes an error entry.
                        success = fdtChannelScan.CancelAction(invokeId);
                    }
                    catch (Exception e)
                    {
                        TraceWrapper.WriteMessageToLog(traceSource, fdtChannelProxy.ResourceManager, "Error.FdtChannelScanCancelAction.Failed", e.Message, TraceEventType.Error);
                        success = false;
                    }
                }
                else
                {
                    // The method returns false without calling the channel when its state machine
                    // forbids IFdtChannelScan_CancelAction.
                    TraceWrapper.WriteMessageToLog(traceSource, fdtChannelProxy.ResourceManager, "Error.FdtChannelScanCancelAction.FailedBecausOfWrongState", fdtChannelProxy.StateMachine.DtmState.ToString(), TraceEventType.Error);
                }
            }
            catch (ArgumentNullException ane)
            {
                TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException.FdtChannelScanCancelAction", ane.Message, TraceEventType.Error);
            }

            return success;
        }
        #endregion
        #region IFdtChannelSubTopology
        /// <summary>
        /// Tells a channel that a child with the given system tag was added. The state gate is the
        /// parent DTM's state machine, not the channel's own, so the channel's Parent must be a
        /// DtmProxy or the call is rejected as an ArgumentNullException named after the parent.
        /// </summary>
        public static void TopologyOnAddChild(FdtChannelProxy channelToAddTo, string systemTag)
        {
            try
            {
                if (channelToAddTo == null)
                {
                    throw new ArgumentNullException("channelToAddTo");
                }

                if (string.IsNullOrEmpty(systemTag))
                {
                    throw new ArgumentNullException("systemTag");
                }

                TraceWrapper.WriteMessageToLog(traceSource, channelToAddTo.ResourceManager, "FdtMethodWrapper.TopologyOnAddChild", channelToAddTo.Name, "Placeholder.Name", systemTag, TraceEventType.Information);

                // The parent is looked up after the trace line, so the information entry is
                // written even when the parent turns out not to be a DtmProxy.
                DtmProxy dtm = channelToAddTo.Parent as DtmProxy;
                if (dtm == null)
                {
                    throw new ArgumentNullException("parent");
                }

                if (dtm.StateMachine.CanExecuteMethod(FdtMethod.IFdtChannelSubTopology_OnAddChild))
                {
                    // Starts true because OnAddChild returns nothing; only a caught exception can
                    // turn it false, and that is the only case the finally block reports.
                    bool success = true;
                    var fdtChannelSubTopology = channelToAddTo.EncapsulatedObject as IFdtChannelSubTopology;
                    if (fdtChannelSubTopology == null)
                    {
                        throw new ArgumentNullException("fdtChannelSubTopology");
                    }

                    try
                    {
                        fdtChannelSubTopology.OnAddChild(systemTag);
                    }
                    catch (Exception e)
                    {
                        TraceWrapper.WriteMessageToLog(traceSource, channelToAddTo.ResourceManager, "Error.TopologyOnAddChild.DtmThrowException", e.Message, TraceEventType.Error);
                        success = false;
                    }
                    finally
                    {
                        if (!success)
                        {
                            TraceWrapper.WriteMessageToLog(traceSource, channelToAddTo.ResourceManager, "Error.TopologyOnAddChild.Failed", TraceEventType.Error);
                        }
                    }
                }
                else
                {
                    // The wrong-state entry uses the parent DTM's resource manager and state,
                    // since that is the state machine that refused.
                    TraceWrapper.WriteMessageToLog(traceSource, dtm.ResourceManager, "Error.IFdtChannelSubTopology.OnAddChild.FailedBecausOfWrongState", dtm.StateMachine.DtmState.ToString(), TraceEventType.Error);
                }
            }
            catch (ArgumentNullException ane)
            {
                TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException.TopologyOnAddChild", ane.Message, TraceEventType.Error);
            }
        }

        /// <summary>
        /// Forwards the child's SystemTag to the string overload. A null or empty SystemTag is
        /// rejected and logged by that overload, so the catch here only handles the two null checks
        /// above it.
        /// </summary>
        public static void TopologyOnAddChild(FdtChannelProxy channelToAddTo, DtmProxy childToAdd)
        {
            try
            {
                if (channelToAddTo == null)
                {
                    throw new ArgumentNullException("channelToAddTo");
                }

                if (childToAdd == null)
                {
                    throw new ArgumentNullException("childToAdd");
                }

                TopologyOnAddChild(channelToAddTo, childToAdd.SystemTag);
            }
            catch (ArgumentNullException ane)
            {
                TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException.TopologyOnAddChild", ane.Message, TraceEventType.Error);
            }
        }

        /// <summary>
        /// Mirror of the add notification: same parent DTM gate, here for
        /// IFdtChannelSubTopology_OnRemoveChild, and the channel object receives only the system
        /// tag of the removed child.
        /// </summary>
        public static void TopologyOnRemoveChild(FdtChannelProxy channelToRemoveFrom, string systemTag)
        {
            try
            {
                if (channelToRemoveFrom == null)
                {
                    throw new ArgumentNullException("channelToAddTo");
                }

                // This test matches IsNullOrEmpty: null and zero-length tags are rejected, while a
                // tag of one space passes.
                if ((systemTag == null) || (systemTag.Length < 1))
                {
                    throw new ArgumentNullException("systemTag");
                }

                TraceWrapper.WriteMessageToLog(traceSource, channelToRemoveFrom.ResourceManager, "FdtMethodWrapper.TopologyOnRemoveChild", channelToRemoveFrom.Name, "Placeholder.Name", systemTag, TraceEventType.Information);

                DtmProxy dtm = channelToRemoveFrom.Parent as DtmProxy;
                if (dtm == null)
                {
                    throw new ArgumentNullException("parent");
                }

                if (dtm.StateMachine.CanExecuteMethod(FdtMethod.IFdtChannelSubTopology_OnRemoveChild))
                {
                    // As in the add notification, OnRemoveChild returns nothing, so success can
                    // only turn false through a caught exception.
                    bool success = true;
                    var fdtChannelSubTopology = channelToRemoveFrom.EncapsulatedObject as IFdtChannelSubTopology;
                    if (fdtChannelSubTopology == null)
                    {
                        throw new ArgumentNullException("fdtChannelSubTopology");
                    }

                    try
                    {
                        fdtChannelSubTopology.OnRemoveChild(systemTag);
                    }
                    catch (Exception e)
                    {
                        TraceWrapper.WriteMessageToLog(traceSource, channelToRemoveFrom.ResourceManager, "Error.TopologyOnRemoveChild.DtmThrowException", e.Message, TraceEventType.Error);
                        success = false;
                    }
                    finally
                    {
                        if (!success)
                        {
                            TraceWrapper.WriteMessageToLog(traceSource, channelToRemoveFrom.ResourceManager, "Error.TopologyOnRemoveChild.Failed", TraceEventType.Error);
                        }
                    }
                }
                else
                {
                    TraceWrapper.WriteMessageToLog(traceSource, dtm.ResourceManager, "Error.IFdtChannelSubTopology.OnRemoveChild.FailedBecausOfWrongState", dtm.StateMachine.DtmState.ToString(), TraceEventType.Error);
                }
            }
            catch (ArgumentNullException ane)
            {
                TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException.TopologyOnRemoveChild", ane.Message, TraceEventType.Error);
            }
        }

        /// <summary>
        /// Forwards the child's SystemTag; empty tags are caught and logged by the string overload
        /// rather than here.
        /// </summary>
        public static void TopologyOnRemoveChild(FdtChannelProxy channelToRemoveFrom, DtmProxy childToRemove)
        {
            try
            {
                if (channelToRemoveFrom == null)
                {
                    throw new ArgumentNullException("channelToRemoveFrom");
                }

                if (childToRemove == null)
                {
                    throw new ArgumentNullException("childToRemove");
                }

                TopologyOnRemoveChild(channelToRemoveFrom, childToRemove.SystemTag);
            }
            catch (ArgumentNullException ane)
            {
                TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException.TopologyOnRemoveChild", ane.Message, TraceEventType.Error);
            }
        }

        /// <summary>
        /// Asks one channel to scan its sub-topology under the given invoke id and returns true
        /// only if the channel object accepts the request.
        /// </summary>
        public static bool TopologyScanRequest(FdtChannelProxy fdtChannelProxy, string invokeId)
        {
            bool success = false;
            try
            {
                if (fdtChannelProxy == null)
                {
                    throw new ArgumentNullException("fdtChannelProxy");
                }

                if (string.IsNullOrEmpty(invokeId))
                {
                    throw new ArgumentNullException("invokeId");
                }

                TraceWrapper.WriteMessageToLog(traceSource, fdtChannelProxy.ResourceManager, "FdtMethodWrapper.TopologyScanRequest", fdtChannelProxy.Name, "Placeholder.InvokeId", invokeId, TraceEventType.Information);
                // A channel that is only Configured is connected first, so the state check below
                // sees the state Connect leaves behind; in any other state the check runs
                // directly. Connect is outside the inner try, so only an ArgumentNullException
                // from it would be caught in this method.
                if (fdtChannelProxy.StateMachine.DtmState == DtmState.Configured)
                {
                    fdtChannelProxy.Connect();
                }

                // Unlike the add and remove notifications, this gate uses the channel's own state
                // machine.
                if (fdtChannelProxy.StateMachine.CanExecuteMethod(FdtMethod.IFdtChannelSubTopology_ScanRequest))
                {
                    var fdtChannelSubTopology = fdtChannelProxy.EncapsulatedObject as IFdtChannelSubTopology;
                    if (fdtChannelSubTopology == null)
                    {
                        throw new ArgumentNullException("fdtChannelSubTopology");
                    }

                    try
                    {
                        // The invoke id is passed through unchanged; the returned bool is the
                        // method's result unless an exception replaces it with false.
                        success = fdtChannelSubTopology.ScanRequest(invokeId);
                    }
                    catch (Exception e)
                    {
                        TraceWrapper.WriteMessageToLog(traceSource, fdtChannelProxy.ResourceManager, "Error.FdtChannelSubTopologyScanRequest.DtmThrowException", e.Message, TraceEventType.Error);
                        success = false;
                    }
                    finally
                    {
                        if (!success)
                        {
                            TraceWrapper.WriteMessageToLog(traceSource, fdtChannelProxy.ResourceManager, "Error.FdtChannelSubTopologyScanRequest.Failed", TraceEventType.Error);
                        }
                    }
                }
                else
                {
                    TraceWrapper.WriteMessageToLog(traceSource, fdtChannelProxy.ResourceManager, "Error.IFdtChannelSubTopology.ScanRequest.FailedBecausOfWrongState", fdtChannelProxy.StateMachine.DtmState.ToString(), TraceEventType.Error);
                }
            }
            catch (ArgumentNullException ane)
            {
                TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException.FdtChannelSubTopologyScanRequest", ane.Message, TraceEventType.Error);
            }

            return success;
        }

        /// <summary>
        /// Asks the channel whether childToAdd may be added, identified by its system tag. The
        /// channel is typed as ProjectNode, and the gate is the parent DtmProxy's state machine
        /// with the IFdtChannelSubTopology_OnAddChild entry; false is returned on every path except
        /// a true answer from the channel object.
        /// </summary>
        public static bool TopologyValidateAddChild(ProjectNode channelToAddTo, DtmProxy childToAdd)
        {
            bool success = false;
            try
            {
                if (channelToAddTo == null)
                {
                    throw new ArgumentNullException("channelToAddTo");
                }

                if (childToAdd == null)
                {
                    throw new ArgumentNullException("childToAdd");
                }

                TraceWrapper.WriteMessageToLog(traceSource, channelToAddTo.ResourceManager, "FdtMethodWrapper.TopologyValidateAddChild", channelToAddTo.Name, "Placeholder.ChildToAdd.Name", childToAdd.Name, TraceEventType.Information);
                DtmProxy dtmProxy = channelToAddTo.Parent as DtmProxy;
                if (dtmProxy == null)
                {
                    throw new ArgumentNullException("parent");
                }

                if (dtmProxy.StateMachine.CanExecuteMethod(FdtMethod.IFdtChannelSubTopology_OnAddChild))
                {
                    // The channel node may wrap any object; only one implementing
                    // IFdtChannelSubTopology is asked, otherwise the method logs an
                    // ArgumentNullException and returns false.
                    var fdtChannelSubTopology = channelToAddTo.EncapsulatedObject as IFdtChannelSubTopology;
                    if (fdtChannelSubTopology == null)
                    {
                        throw new ArgumentNullException("fdtChannelSubTopology");
                    }

                    try
                    {
                        // The child's SystemTag is not checked for null or empty here; the channel
                        // object receives it as is.
                        success = fdtChannelSubTopology.ValidateAddChild(childToAdd.SystemTag);
                    }
                    catch (Exception e)
                    {
                        TraceWrapper.WriteMessageToLog(traceSource, channelToAddTo.ResourceManager, "Error.TopologyValidateAddChild.DtmThrowException", e.Message, TraceEventType.Error);
                        success = false;
                    }
                    finally
                    {
                        if (!success)
                        {
                            TraceWrapper.WriteMessageToLog(traceSource, channelToAddTo.ResourceManager, "Error.IFdtChannelSubTopology.ValidateAddChild.Failed", TraceEventType.Error);
                        }
                    }
                }
                else
                {
                    TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, "Error.IFdtChannelSubTopology.ValidateAddChild.FailedBecausOfWrongState", dtmProxy.StateMachine.DtmState.ToString(), TraceEventType.Error);
                }
            }
            catch (ArgumentNullException ane)
            {
                TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException.TopologyValidateAddChild", ane.Message, TraceEventType.Error);
            }

            return success;
        }

        /// <summary>
        /// Only the child is passed in; the channel it would be removed from is found as the
        /// child's Parent, which must be an FdtChannelProxy. The state gate is that channel's own
        /// state machine with IFdtChannelSubTopology_OnRemoveChild.
        /// </summary>
        public static bool TopologyValidateRemoveChild(DtmProxy childToRemove)
        {
            bool success = false;
            try
            {
                if (childToRemove == null)
                {
                    throw new ArgumentNullException("childToRemove");
                }

                // The local named dtmProxy holds the parent channel proxy, and every log entry and
                // call below goes through it.
                FdtChannelProxy dtmProxy = childToRemove.Parent as FdtChannelProxy;
                if (dtmProxy == null)
                {
                    throw new ArgumentNullException("dtmProxy");
                }

                TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, "FdtMethodWrapper.TopologyValidateRemoveChild", dtmProxy.Name, "Placeholder.ChildToRemove.Name", childToRemove.Name, TraceEventType.Information);

                if (dtmProxy.StateMachine.CanExecuteMethod(FdtMethod.IFdtChannelSubTopology_OnRemoveChild))
                {
                    var fdtChannelSubTopology = dtmProxy.EncapsulatedObject as IFdtChannelSubTopology;
                    if (fdtChannelSubTopology == null)
                    {
                        throw new ArgumentNullException("iFdtChannelSubTopology");
                    }

                    try
                    {
                        // Returns the channel object's answer; a thrown exception is logged and
                        // becomes false.
                        success = fdtChannelSubTopology.ValidateRemoveChild(childToRemove.SystemTag);
                    }
                    catch (Exception e)
                    {
                        TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, "Error.TopologyValidateRemoveChild.DtmThrowException", e.Message, TraceEventType.Error);
                        success = false;
                    }
                    finally
                    {
                        if (!success)
                        {
                            TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, "Error.IFdtChannelSubTopology.ValidateRemoveChild.Failed", TraceEventType.Error);
                        }
                    }
                }
                else
                {
                    TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, "Error.IFdtChannelSubTopology.ValidateRemoveChild.FailedBecausOfWrongState", dtmProxy.StateMachine.DtmState.ToString(), TraceEventType.Error);
                }
            }
            catch (ArgumentNullException ane)
            {
                TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException.TopologyValidateRemoveChild", ane.Message, TraceEventType.Error);
            }

            return success;
        }

        /// <summary>
        /// Sends a device list to the channel's IFdtChannelSubTopology2 and parses the returned
        /// string into a new DeviceList. It returns null when the proxy is null, the state forbids
        /// IFdtChannelSubTopology2_SetChildrenAddresses, the interface is missing, the call throws
        /// or the reply is null or empty, so callers must handle null.
        /// </summary>
        public static IDeviceList SetChildrenAddresses(FdtChannelProxy fdtChannelProxy, IDeviceList deviceList)
        {
            // This initial value is non-empty but is only read on the path that overwrites it with
            // the channel's reply, so on every other path the method returns the null list
            // instead.
            var expectedResult = "Quatsch";
            DeviceList adjustedDeviceList = null;

            try
            {
                if (fdtChannelProxy == null)
                {
                    throw new ArgumentNullException("fdtChannelProxy");
                }

                TraceWrapper.WriteMessageToLog(traceSource, fdtChannelProxy.ResourceManager, "FdtMethodWrapper.SetChildrenAddresses", fdtChannelProxy.Name, TraceEventType.Information);
                if (fdtChannelProxy.StateMachine.CanExecuteMethod(FdtMethod.IFdtChannelSubTopology2_SetChildrenAddresses))
                {
                    var fdtChannelSubTopology2 = fdtChannelProxy.EncapsulatedObject as IFdtChannelSubTopology2;
                    if (fdtChannelSubTopology2 == null)
                    {
                        throw new ArgumentNullException("iFdtChannelSubTopology2");
                    }

                    try
                    {
                        // deviceList is not null-checked; because ToString is called inside this
                        // try, a null list raises a NullReferenceException here, which the catch
                        // below logs and turns into an empty result, so the method returns null.
                        expectedResult = fdtChannelSubTopology2.SetChildrenAdresses(deviceList.ToString());
                    }
                    catch (Exception e)
                    {
                        TraceWrapper.WriteMessageToLog(traceSource, fdtChannelProxy.ResourceManager, "Error.SetChildrenAddresses.DtmThrowException", e.Message, TraceEventType.Error);
                        expectedResult = string.Empty;
                    }
                    finally
                    {
                        // Null and empty replies are both failures; a reply counts only if it has
                        // at least one character.
                        if (string.IsNullOrEmpty(expectedResult))
                        {
                            TraceWrapper.WriteMessageToLog(traceSource, fdtChannelProxy.ResourceManager, "Error.IFdtChannelSubTopology2.SetChildrenAddresses.Failed", TraceEventType.Error);
                        }
                    }

                    // Parsing happens after the finally block and outside the inner try, so an
                    // exception from CreateInstance is not handled by the catch for the channel
                    // call.
                    if (!string.IsNullOrEmpty(expectedResult))
                    {
                        adjustedDeviceList = DeviceList.CreateInstance(expectedResult, null, false);
                    }
                }
                else
                {
                    TraceWrapper.WriteMessageToLog(traceSource, fdtChannelProxy.ResourceManager, "Error.IFdtChannelSubTopology.SetChildrenAddresses.FailedBecausOfWrongState", fdtChannelProxy.StateMachine.DtmState.ToString(), TraceEventType.Error);
                }
            }
            catch (ArgumentNullException ane)
            {
                TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException.SetChildrenAddresses", ane.Message, TraceEventType.Error);
            }

            return adjustedDeviceList;
        }
        #endregion
        #region IFdtCommunication
        /// <summary>
        /// Aborts communication on every child channel of the DTM with the same fieldbus frame. The
        /// DTM's own state is checked once before the loop; if it forbids IFdtCommunication_Abort,
        /// no child is called.
        /// </summary>
        public static void FdtCommunicationAbort(DtmProxy dtmProxy, string fieldbusFrame)
        {
            try
            {
                if (dtmProxy == null)
                {
                    throw new ArgumentNullException("dtmProxy");
                }

                if (string.IsNullOrEmpty(fieldbusFrame))
                {
                    throw new ArgumentNullException("fieldbusFrame");
                }

                TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, "FdtMethodWrapper.FdtCommunicationAbort", dtmProxy.Name, TraceEventType.Information);
                if (dtmProxy.StateMachine.CanExecuteMethod(FdtMethod.IFdtCommunication_Abort))
                {
                    // An exception from one child's Abort is caught per child, so the loop goes
                    // on; a child whose object lacks IFdtCommunication instead throws
                    // ArgumentNullException, which leaves the loop, so children after it are not
                    // aborted.
                    foreach (FdtChannelProxy child in dtmProxy.Children)
                    {
                        // Reset for each child so the failure entry refers only to the current
                        // child.
                        bool success = true;
                        var fdtCommunication = child.EncapsulatedObject as IFdtCommunication;
                        if (fdtCommunication == null)
                        {
                            throw new ArgumentNullException("fdtCommunication");
                        }

                        try
                        {
                            fdtCommunication.Abort(fieldbusFrame);
                        }
                        catch (Exception e)
                        {
                            TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, "Error.FdtCommunicationAbort.DtmThrowException", e.Message, TraceEventType.Error);
                            success = false;
                        }
                        finally
                        {
                            if (!success)
                            {
                                TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, "Error.FdtCommunicationAbort.Failed", TraceEventType.Error);
                            }
                        }
                    }
                }
                else
                {
                    TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, "Error.IFdtCommunication.Abort.FailedBecausOfWrongState", dtmProxy.StateMachine.DtmState.ToString(), TraceEventType.Error);
                }
            }
            catch (ArgumentNullException ane)
            {
                TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException.FdtCommunicationAbort", ane.Message, TraceEventType.Error);
            }
        }

        /// <summary>
        /// Sends a connect request to every child channel with the same invokeId, protocolId and
        /// fieldbusFrame. The DTM's own encapsulated object must implement IFdtCommunicationEvents
        /// and is passed to each channel as the events target for its reply.
        /// </summary>
        public static bool FdtCommunicationConnectRequest(DtmProxy dtmProxy, string invokeId, string protocolId, string fieldbusFrame)
        {
            // result holds only the last child's return value, while totalResult latches false
            // once any child fails; both are combined at the end.
            var result = false;
            var totalResult = true;
            try
            {
                if (dtmProxy == null)
                {
                    throw new ArgumentNullException("dtmProxy");
                }

                if (string.IsNullOrEmpty(invokeId))
                {
                    throw new ArgumentNullException("invokeId");
                }

                if (string.IsNullOrEmpty(protocolId))
                {
                    throw new ArgumentNullException("protocolId");
                }

                if (string.IsNullOrEmpty(fieldbusFrame))
                {
                    throw new ArgumentNullException("fieldbusFrame");
                }

                TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, "FdtMethodWrapper.FdtCommunicationConnectRequest", dtmProxy.Name, TraceEventType.Information);
                if (dtmProxy.StateMachine.CanExecuteMethod(FdtMethod.IFdtCommunication_ConnectRequest))
                {
                    // The events object is fetched once before the loop; if it is missing, the
                    // method fails before any child is called.
                    var fdtCommunicationEvents = dtmProxy.EncapsulatedObject as IFdtCommunicationEvents;
                    if (fdtCommunicationEvents == null)
                    {
                        throw new ArgumentNullException("fdtCommunicationEvents");
                    }

                    foreach (IProjectNode child in dtmProxy.Children)
                    {
                        // Each child must be an FdtChannelProxy; this cast is outside the inner
                        // try, so any other node type escapes the method as an
                        // InvalidCastException.
                        var fdtCommunication = ((FdtChannelProxy)child).EncapsulatedObject as IFdtCommunication;
                        if (fdtCommunication == null)
                        {
                            throw new ArgumentNullException("fdtCommunication");
                        }

                        try
                        {
                            result = fdtCommunication.ConnectRequest(fdtCommunicationEvents, invokeId, protocolId, fieldbusFrame);
                        }
                        catch (Exception e)
                        {
                            TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, "Error.FdtCommunicationConnectRequest.DtmThrowException", e.Message, TraceEventType.Error);
                            result = false;
                        }
                        finally
                        {
                            if (!result)
                            {
                                TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, "Error.FdtCommunicationConnectRequest.Failed", TraceEventType.Error);
                                // Once false, totalResult stays false for the rest of the loop, so
                                // a later success cannot hide an earlier failure.
                                totalResult = false;
                            }
                        }
                    }
                }
                else
                {
                    TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, "Error.IFdtCommunication.ConnectRequest.FailedBecausOfWrongState", dtmProxy.StateMachine.DtmState.ToString(), TraceEventType.Error);
                }
            }
            catch (ArgumentNullException ane)
            {
                TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException.FdtCommunicationConnectRequest", ane.Message, TraceEventType.Error);
            }

            // Examples: children returning true and true give true; false then true give result
            // true but totalResult false, so false. With no children result stays false, so false
            // is returned. If an ArgumentNullException stops the loop after a first child returned
            // true, both flags are still true and true is returned for the children handled.
            return result && totalResult;
        }

        /// <summary>
        /// Sends a disconnect request to every child channel with one shared invokeId and
        /// fieldbusFrame; no events object is needed, otherwise it follows the connect pattern and
        /// its result rules.
        /// </summary>
        public static bool FdtCommunicationDisconnectRequest(DtmProxy dtmProxy, string invokeId, string fieldbusFrame)
        {
            var result = false;
            var totalResult = true;
            try
            {
                if (dtmProxy == null)
                {
                    throw new ArgumentNullException("dtmProxy");
                }

                if (string.IsNullOrEmpty(invokeId))
                {
                    throw new ArgumentNullException("invokeId");
                }

                if (string.IsNullOrEmpty(fieldbusFrame))
                {
                    throw new ArgumentNullException("fieldbusFrame");
                }

                TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, "FdtMethodWrapper.FdtCommunicationDisconnectRequest", dtmProxy.Name, TraceEventType.Information);
                if (dtmProxy.StateMachine.CanExecuteMethod(FdtMethod.IFdtCommunication_DisconnectRequest))
                {
                    // As in the connect request, each child is cast to FdtChannelProxy outside the
                    // inner try, and a child without IFdtCommunication stops the loop for all
                    // children after it.
                    foreach (IProjectNode child in dtmProxy.Children)
                    {
                        var fdtCommunication = ((FdtChannelProxy)child).EncapsulatedObject as IFdtCommunication;
                        if (fdtCommunication == null)
                        {
                            throw new ArgumentNullException("fdtCommunication");
                        }

                        try
                        {
                            result = fdtCommunication.DisconnectRequest(invokeId, fieldbusFrame);
                        }
                        catch (Exception e)
                        {
                            TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, "Error.FdtCommunicationDisconnectRequest.DtmThrowException", e.Message, TraceEventType.Error);
                            result = false;
                        }
                        finally
                        {
                            if (!result)
                            {
                                TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, "Error.FdtCommunicationDisconnectRequest.Failed", TraceEventType.Error);
                                // Latches the failure so that a later child returning true does
                                // not make the method report success.
                                totalResult = false;
                            }
                        }
                    }
                }
                else
                {
                    TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, "Error.IFdtCommunication.DisconnectRequest.FailedBecausOfWrongState", dtmProxy.StateMachine.DtmState.ToString(), TraceEventType.Error);
                }
            }
            catch (ArgumentNullException ane)
            {
                TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException.FdtCommunicationDisconnectRequest", ane.Message, TraceEventType.Error);
            }

            // Same combination as the connect request: true needs the last child to return true
            // and no child to have failed, so a DTM without children or in a forbidden state
            // yields false.
            return totalResult && result;
        }
        #endregion
        #endregion
    } // End of the class
} // End of the namespace
