/*
 * Receives the callbacks that DTMs raise toward the container (general events, state changes, scan
 * results, device and instance data access, and ActiveX control requests) and turns them into
 * container and proxy events. Most handlers follow one pattern: trace the raw call, reject a null
 * or empty key with ArgumentNullException, resolve the target, mark the response on the proxy and
 * raise the matching event. The target comes either from a system tag through
 * GetDtmProxyBySystemTag or from a lowercased invoke id through invokeIdObjectManager. Invoke-id
 * lookups use GetRemovedValue for finished uploads, downloads, reads, writes, item lists and
 * invoked functions, but GetValue for scan responses and close requests. Progress, state changes
 * and ActiveX openings are handed to MainFormInvoker.BeginInvokeIfRequired, and release
 * preparation may be queued on methodExecutionManager.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Resources;
using System.Text;
using System.Xml;

using Syritia.Components;
using Syritia.Internal.Fdt.Container;
using Syritia.Internal.Fdt.Container.Manager;
using Syritia.Internal.Fdt.Container.XmlWrapper;

using Jigfdt.Fdt100;
using Jigfdt.FdtFa;

using Syritia.Internal;

namespace Syritia.Fdt.Container
{
	/// <summary>
	/// FDT container class.
	/// </summary>
	public partial class SyritiaFdtContainer : ISyritiaFdtContainer,
											IDisposable,
											IDtmAuditTrailEvents,
											IDtmEvents,
											IDtmEvents2,
											IDtmScanEvents,
											IDtmSingleDeviceDataAccessEvents,
											IDtmSingleInstanceDataAccessEvents,
											IFdtActiveX,
											IFdtActiveX2,
											IFdtContainer,
											IFdtDialog,
											IFdtProcessImageEvents,
											IFdtFaProcessImageControl,
											IFdtFaEvents,
											IFdtTopology,
											IFieldbusInfo
	{
        /// <summary>
        /// Resolves the proxy by system tag, fetches its documentation for the given function call
        /// and raises PrintOccurred with it. An unknown tag does not stop the call: the null proxy
        /// is still passed to DtmGetDocumentation and into the event args.
        /// </summary>
        public void OnPrint(string systemTag, string functionCall)
        {
            // The verbose trace runs before validation, so even a call with an empty tag leaves a
            // record of what the DTM sent.
            TraceWrapper.WriteMessageToLogDebug(
                traceSource, resourceManager, "IDtmEvents.OnPrint",
                systemTag, "Placeholder.FunctionCall", functionCall,
                System.Diagnostics.TraceEventType.Verbose);

            // Null and empty tags are treated alike: both are logged as errors and rethrown to the
            // DTM as ArgumentNullException.
            if (systemTag == null || systemTag.Length < 1)
            {
                TraceWrapper.WriteMessageToLog(
                    traceSource, resourceManager, "ArgumentNullException.SystemTag",
                    System.Diagnostics.TraceEventType.Error);
                throw new ArgumentNullException("systemTag");
            }

            // The as-cast yields null both when no entry exists for the tag and when the entry is
            // not a DtmProxy, so every later use must check for null.
            DtmProxy dtmProxy = GetDtmProxyBySystemTag(systemTag) as DtmProxy;

            if (dtmProxy != null)
            {
                TraceWrapper.WriteMessageToLog(
                    traceSource, resourceManager, "IDtmEvents.OnPrint",
                    dtmProxy.Name,
                    System.Diagnostics.TraceEventType.Information);
            }

            // The documentation is fetched on the calling thread before the event is raised, so
            // handlers of PrintOccurred receive finished text.
            string documentation = FdtMethodWrapper.DtmGetDocumentation(dtmProxy, functionCall);

            OnPrintOccurred(new PrintOccurredEventArgs(dtmProxy, documentation));
        }

        /// <summary>
        /// Forwards the progress report to InternalOnProgress through MainFormInvoker, so the work
        /// runs on the main form's thread. The array order (tag, title, percent, show) must match
        /// the ProgressChangedDelegate signature, or the invoke fails at run time.
        /// </summary>
        public void OnProgress(string systemTag, string title, short percent, bool show)
        {
            MainFormInvoker.BeginInvokeIfRequired(
                new ProgressChangedDelegate(InternalOnProgress),
                new object[] { systemTag, title, percent, show });
        }

        /// <summary>
        /// Validates the tag, supplies a default title when none is given, and raises
        /// ProgressChanged only for a known proxy; reports for unknown tags are dropped without an
        /// event.
        /// </summary>
        private void InternalOnProgress(string systemTag, string title, short percent, bool show)
        {
            TraceWrapper.WriteMessageToLogDebug(
                traceSource, resourceManager, "IDtmEvents.OnProgress",
                systemTag, "Placeholder.Percent", percent.ToString(),
                "Placeholder.Show", show.ToString(),
                System.Diagnostics.TraceEventType.Verbose);

            if (systemTag == null || systemTag.Length < 1)
            {
                TraceWrapper.WriteMessageToLog(
                    traceSource, resourceManager, "ArgumentNullException.SystemTag",
                    System.Diagnostics.TraceEventType.Error);
                throw new ArgumentNullException("systemTag");
            }
            // A missing title is not an error here: it is logged only at verbose level and
            // replaced by the localized "UserDialog" resource string.
            if (title == null || title.Length < 1)
            {
                TraceWrapper.WriteMessageToLogDebug(
                    traceSource, resourceManager, "ArgumentNullException.Title",
                    System.Diagnostics.TraceEventType.Verbose);
                title = resourceManager.GetString("UserDialog");
            }

            DtmProxy dtmProxy = GetDtmProxyBySystemTag(systemTag) as DtmProxy;

            if (dtmProxy != null)
            {
                // The first argument is always string.Empty; the proxy's name and the title
                // identify the progress source, and percent and show are passed through unchanged.
                OnProgressChanged(new ProgressChangedEventArgs(string.Empty, title, dtmProxy.Name, percent, show));
            }
        }

        /// <summary>
        /// Only validates and logs the navigation request; no event is raised and no state on the
        /// proxy is changed.
        /// </summary>
        public void OnNavigation(string systemTag)
        {
            TraceWrapper.WriteMessageToLogDebug(
                traceSource, resourceManager, "IDtmEvents.OnNavigation",
                systemTag,
                System.Diagnostics.TraceEventType.Verbose);

            if (systemTag == null || systemTag.Length < 1)
            {
                TraceWrapper.WriteMessageToLog(
                    traceSource, resourceManager, "ArgumentNullException.SystemTag",
                    System.Diagnostics.TraceEventType.Error);
                throw new ArgumentNullException("systemTag");
            }

            DtmProxy dtmProxy = GetDtmProxyBySystemTag(systemTag) as DtmProxy;

            if (dtmProxy != null)
            {
                TraceWrapper.WriteMessageToLog(
                    traceSource, resourceManager, "IDtmEvents.OnNavigation",
                    dtmProxy.Name,
                    System.Diagnostics.TraceEventType.Information);
            }
        }

        /// <summary>
        /// Records that an error message arrived on the proxy and raises ErrorOccurred with the
        /// DTM's text; an unknown tag passes validation but produces no event.
        /// </summary>
        public void OnErrorMessage(string systemTag, string errorMessage)
        {
            TraceWrapper.WriteMessageToLogDebug(
                traceSource, resourceManager, "IDtmEvents.OnErrorMessage",
                systemTag, "Placeholder.ErrorMessage", errorMessage,
                System.Diagnostics.TraceEventType.Verbose);

            if (systemTag == null || systemTag.Length < 1)
            {
                TraceWrapper.WriteMessageToLog(
                    traceSource, resourceManager, "ArgumentNullException.SystemTag",
                    System.Diagnostics.TraceEventType.Error);
                throw new ArgumentNullException("systemTag");
            }

            DtmProxy dtmProxy = GetDtmProxyBySystemTag(systemTag) as DtmProxy;

            if (dtmProxy != null)
            {
                // The flag is OR-ed in, so earlier recorded responses stay set; for example a
                // proxy already holding OnStateChanged ends up with both OnStateChanged and
                // OnErrorMessage.
                dtmProxy.AsynchronousResponseEvent |= AsynchronousResponseEvent.OnErrorMessage;

                TraceWrapper.WriteMessageToLog(
                    traceSource, resourceManager, "IDtmEvents.OnErrorMessage",
                    dtmProxy.Name, "Placeholder.ErrorMessage", errorMessage,
                    System.Diagnostics.TraceEventType.Information);

                OnErrorOccurred(new ErrorOccurredEventArgs(dtmProxy, errorMessage));
            }
        }

        /// <summary>
        /// Completes an earlier invoked function: the invoke id is normalized, its entry is taken
        /// from invokeIdObjectManager, and the result is only logged. The success flag is not
        /// passed on to any event.
        /// </summary>
        public void OnInvokedFunctionFinished(string invokeId, bool success)
        {
            TraceWrapper.WriteMessageToLogDebug(
                traceSource, resourceManager, "IDtmEvents.OnInvokedFunctionFinished",
                invokeId, "Placeholder.Success", success.ToString(),
                System.Diagnostics.TraceEventType.Verbose);

            if (invokeId == null || invokeId.Length < 1)
            {
                TraceWrapper.WriteMessageToLog(
                    traceSource, resourceManager, "ArgumentNullException.InvokeId",
                    System.Diagnostics.TraceEventType.Error);
                throw new ArgumentNullException("invokeId");
            }

            // Lookups use the lowercased id, so "A1B2" and "a1b2" address the same entry.
            invokeId = invokeId.ToLower();

            // Here the stored object is expected to be a ProjectNode rather than a DtmProxy;
            // anything else, or no entry, ends in the exception below.
            ProjectNode projectNode = invokeIdObjectManager.GetRemovedValue(invokeId) as ProjectNode;

            if (projectNode == null)
            {
                TraceWrapper.WriteMessageToLog(
                    traceSource, resourceManager, "ArgumentNullException.ProjectNode",
                    System.Diagnostics.TraceEventType.Error);
                throw new ArgumentNullException("projectNode");
            }

            TraceWrapper.WriteMessageToLog(
                traceSource, resourceManager, "IDtmEvents.OnInvokedFunctionFinished",
                projectNode.Name, "Placeholder.Success", success.ToString(),
                System.Diagnostics.TraceEventType.Information);
        }

        /// <summary>
        /// When methodExecutionManager exists and reports InvokeRequired, the call is queued there
        /// with the tag as its only parameter and this method returns at once. In every other case,
        /// including a missing manager, InternalOnPreparedToRelease runs directly on the calling
        /// thread.
        /// </summary>
        public void OnPreparedToRelease(string systemTag)
        {
            if (methodExecutionManager != null)
            {
                if (methodExecutionManager.InvokeRequired)
                {
                    object[] parameters = new object[] { systemTag };
                    methodExecutionManager.AddMethodQuery(new MethodExecutionCall(InternalOnPreparedToRelease), parameters);
                    return;
                }

                InternalOnPreparedToRelease(systemTag);
                return;
            }

            InternalOnPreparedToRelease(systemTag);
        }

        /// <summary>
        /// Finishes an online parameter upload: the proxy stored under the invoke id is taken out,
        /// flagged and told to finish the upload for that id.
        /// </summary>
        public void OnUploadFinished(string invokeId, bool success)
        {
            TraceWrapper.WriteMessageToLogDebug(
                traceSource, resourceManager, "IDtmEvents.OnUploadFinished",
                invokeId, "Placeholder.Success", success.ToString(),
                System.Diagnostics.TraceEventType.Verbose);

            if (invokeId == null || invokeId.Length < 1)
            {
                TraceWrapper.WriteMessageToLog(
                    traceSource, resourceManager, "ArgumentNullException.InvokeId",
                    System.Diagnostics.TraceEventType.Error);
                throw new ArgumentNullException("invokeId");
            }

            invokeId = invokeId.ToLower();

            DtmProxy dtmProxy = invokeIdObjectManager.GetRemovedValue(invokeId) as DtmProxy;

            if (dtmProxy == null)
            {
                TraceWrapper.WriteMessageToLog(
                    traceSource, resourceManager, "ArgumentNullException.DtmProxy",
                    System.Diagnostics.TraceEventType.Error);
                throw new ArgumentNullException("dtmProxy");
            }

            // The flag is set and FinishOnlineParameterUpload is called whether success is true or
            // false; the success value itself only reaches the log.
            dtmProxy.AsynchronousResponseEvent |= AsynchronousResponseEvent.OnUploadFinished;
            // The lowercased id is passed on, so the proxy sees the same key form as the lookup
            // above.
            dtmProxy.FinishOnlineParameterUpload(invokeId);

            TraceWrapper.WriteMessageToLog(
                traceSource, resourceManager, "IDtmEvents.OnUploadFinished",
                dtmProxy.Name, "Placeholder.Success", success.ToString(),
                System.Diagnostics.TraceEventType.Information);
        }

        /// <summary>
        /// Schedules an asynchronous ReleaseCommunication for the proxy of this tag through
        /// AsyncDisconnect.
        /// </summary>
        public void OnPreparedToReleaseCommunication(string systemTag)
        {
            TraceWrapper.WriteMessageToLogDebug(
                traceSource, resourceManager, "IDtmEvents.OnPreparedToReleaseCommunication",
                systemTag,
                System.Diagnostics.TraceEventType.Verbose);

            if (systemTag == null || systemTag.Length < 1)
            {
                TraceWrapper.WriteMessageToLog(
                    traceSource, resourceManager, "ArgumentNullException.SystemTag",
                    System.Diagnostics.TraceEventType.Error);
                throw new ArgumentNullException("systemTag");
            }

            DtmProxy dtmProxy = GetDtmProxyBySystemTag(systemTag) as DtmProxy;

            if (dtmProxy != null)
            {
                dtmProxy.AsynchronousResponseEvent |= AsynchronousResponseEvent.OnPreparedToReleaseCommunication;

                AsyncDisconnectDelegate disconnectDelegate = new AsyncDisconnectDelegate(AsyncDisconnect);

                // Before queuing a new disconnect, it waits up to 1000 ms for the previous one to
                // finish. The WaitOne result is ignored, so after the timeout the next disconnect
                // is queued anyway.
                if (lastReleaseCommunicationCallResult != null)
                {
                    lastReleaseCommunicationCallResult.AsyncWaitHandle.WaitOne(1000, false);
                }

                // The new async result replaces the stored one, so the next call waits on this
                // disconnect.
                lastReleaseCommunicationCallResult = MainFormInvoker.BeginInvokeIfRequired(
                    disconnectDelegate, new object[] { dtmProxy });
            }
        }

        /// <summary>
        /// Releases communication only when all three guards hold: a proxy is given, its connect
        /// finished successfully, and its state machine currently allows ReleaseCommunication. If
        /// any guard fails, the method does nothing and logs nothing.
        /// </summary>
        public void AsyncDisconnect(DtmProxy dtmProxy)
        {
            if (dtmProxy != null && dtmProxy.connectFinishedSuccessfully &&
                dtmProxy.StateMachine.CanExecuteMethod(FdtMethod.ReleaseCommunication))
            {
                // The bool result is only logged under the OnPreparedToReleaseCommunication
                // message key.
                bool success = FdtMethodWrapper.DtmReleaseCommunication(dtmProxy);

                TraceWrapper.WriteMessageToLog(
                    traceSource, resourceManager, "IDtmEvents.OnPreparedToReleaseCommunication",
                    dtmProxy.Name, "Placeholder.Success", success.ToString(),
                    System.Diagnostics.TraceEventType.Information);
            }
        }

        /// <summary>
        /// Mirrors OnUploadFinished for downloads: the proxy is taken out by lowercased id, flagged
        /// with OnDownloadFinished and told to finish the download for that id.
        /// </summary>
        public void OnDownloadFinished(string invokeId, bool success)
        {
            TraceWrapper.WriteMessageToLogDebug(
                traceSource, resourceManager, "IDtmEvents.OnDownloadFinished",
                invokeId, "Placeholder.Success", success.ToString(),
                System.Diagnostics.TraceEventType.Verbose);

            if (invokeId == null || invokeId.Length < 1)
            {
                TraceWrapper.WriteMessageToLog(
                    traceSource, resourceManager, "ArgumentNullException.InvokeId",
                    System.Diagnostics.TraceEventType.Error);
                throw new ArgumentNullException("invokeId");
            }

            invokeId = invokeId.ToLower();

            DtmProxy dtmProxy = invokeIdObjectManager.GetRemovedValue(invokeId) as DtmProxy;

            if (dtmProxy == null)
            {
                TraceWrapper.WriteMessageToLog(
                    traceSource, resourceManager, "ArgumentNullException.DtmProxy",
                    System.Diagnostics.TraceEventType.Error);
                throw new ArgumentNullException("dtmProxy");
            }

            // As with uploads, success only reaches the log; the finish call runs for both
            // outcomes.
            dtmProxy.AsynchronousResponseEvent |= AsynchronousResponseEvent.OnDownloadFinished;
            dtmProxy.FinishOnlineParameterDownload(invokeId);

            TraceWrapper.WriteMessageToLog(
                traceSource, resourceManager, "IDtmEvents.OnDownloadFinished",
                dtmProxy.Name, "Placeholder.Success", success.ToString(),
                System.Diagnostics.TraceEventType.Information);
        }

        /// <summary>
        /// Queues InternalOnStateChanged on the main form's thread; the array order (tag, xmldoc)
        /// must match StateChangedDelegate.
        /// </summary>
        public void OnStateChanged(string systemTag, string xmldoc)
        {
            MainFormInvoker.BeginInvokeIfRequired(
                new StateChangedDelegate(InternalOnStateChanged),
                new object[] { systemTag, xmldoc });
        }

        /// <summary>
        /// Parses the state document to report online status and raises DtmEvents2StateChanged with
        /// the raw XML for a known proxy.
        /// </summary>
        private void InternalOnStateChanged(string systemTag, string xmldoc)
        {
            TraceWrapper.WriteMessageToLogDebug(
                traceSource, resourceManager, "IDtmEvents2.OnStateChanged",
                systemTag, "Placeholder.Xmldoc", xmldoc,
                System.Diagnostics.TraceEventType.Verbose);

            if (systemTag == null || systemTag.Length < 1)
            {
                TraceWrapper.WriteMessageToLog(
                    traceSource, resourceManager, "ArgumentNullException.SystemTag",
                    System.Diagnostics.TraceEventType.Error);
                throw new ArgumentNullException("systemTag");
            }
            // Unlike the progress title, an empty state document is an error, because it is parsed
            // below.
            if (xmldoc == null || xmldoc.Length < 1)
            {
                TraceWrapper.WriteMessageToLog(
                    traceSource, resourceManager, "ArgumentNullException.Xmldoc",
                    System.Diagnostics.TraceEventType.Error);
                throw new ArgumentNullException("xmldoc");
            }

            DtmProxy dtmProxy = GetDtmProxyBySystemTag(systemTag) as DtmProxy;

            if (dtmProxy != null)
            {
                dtmProxy.AsynchronousResponseEvent |= AsynchronousResponseEvent.OnStateChanged;

                // The XML string is read through an XmlReader and handed to DtmStateSchema, which
                // exposes CurrentState.
                XmlReader reader = XmlReader.Create(new StringReader(xmldoc));
                DtmStateSchema stateSchema = new DtmStateSchema(resourceManager, reader);

                // Only the exact Online state reports true; every other state, including any
                // intermediate one, is reported as not online.
                if (stateSchema.CurrentState == DtmStateMachine.Online)
                {
                    OnOnlineStateChanged(systemTag, true);
                }
                else
                {
                    OnOnlineStateChanged(systemTag, false);
                }

                // Handlers get the original XML string, not the parsed schema, so they can read
                // more than the online flag.
                OnDtmEvents2StateChanged(new DtmEvents2StateChangedEventArgs(dtmProxy, xmldoc));

                TraceWrapper.WriteMessageToLog(
                    traceSource, resourceManager, "IDtmEvents2.OnStateChanged",
                    dtmProxy.Name,
                    System.Diagnostics.TraceEventType.Information);
            }
        }

        /// <summary>
        /// Resolves the project node stored under the invoke id and raises TopologyScanned with the
        /// response. All ArgumentNullExceptions raised here are caught and logged, so, unlike the
        /// IDtmEvents handlers, no exception reaches the DTM.
        /// </summary>
        public void OnScanHardwareResponse(string invokeId, string response)
        {
            try
            {
                // Validation runs before the verbose trace, so calls with an empty id or response
                // never reach the debug log.
                if (string.IsNullOrEmpty(invokeId))
                    throw new ArgumentNullException("invokeId");

                if (string.IsNullOrEmpty(response))
                    throw new ArgumentNullException("response");

                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "IDtmEvents.OnScanHardwareResponse",
                                                    invokeId, "Placeholder.Response", response,
                                                    System.Diagnostics.TraceEventType.Verbose);

                invokeId = invokeId.ToLower();

                // GetValue is used instead of GetRemovedValue, so the entry for this id stays
                // registered after the response is handled.
                ProjectNode projectNode = (invokeIdObjectManager.GetValue(invokeId) as ProjectNode);

                if (projectNode == null)
                    throw new ArgumentNullException("projectNode");

                OnTopologyScanned(new TopologyScannedEventArgs(projectNode, response));

                TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "IDtmEvents.OnScanHardwareResponse",
                                               projectNode.Name,
                                               System.Diagnostics.TraceEventType.Information);
            }
            catch (ArgumentNullException ane)
            {
                // The catch logs with a null resource manager and passes the exception message as
                // the placeholder text.
                TraceWrapper.WriteMessageToLog(
                    traceSource, null,
                    "ArgumentNullException.SyritiaFdtContainer", ane.Message,
                    System.Diagnostics.TraceEventType.Error);
            }
        }

        /// <summary>
        /// Explicit interface member: it runs only when called through IDtmScanEvents. The node is
        /// resolved by lowercased id through GetValue and the response is handed to
        /// TopologyScanManager.
        /// </summary>
        void IDtmScanEvents.OnScanResponse(string invokeId, string response)
        {
            try
            {
                if (string.IsNullOrEmpty(invokeId))
                    throw new ArgumentNullException("invokeId");


                invokeId = invokeId.ToLower();

                ProjectNode projectNode = (invokeIdObjectManager.GetValue(invokeId) as ProjectNode);

                if (projectNode == null)
                    throw new ArgumentNullException("projectNode");


                // The response is handed on before it is checked, so an empty response still
                // reaches BeginProcessScanResponse; the following check then throws, the catch
                // logs it, and the information trace is skipped.
                TopologyScanManager.BeginProcessScanResponse(projectNode, response);

                if (string.IsNullOrEmpty(response))
                    throw new ArgumentNullException("response");

                TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "IDtmEvents.OnScanResponse",
                                               invokeId, "Placeholder.Response", response,
                                               System.Diagnostics.TraceEventType.Information);
            }
            catch (ArgumentNullException ane)
            {
                // As in OnScanHardwareResponse, a missing id, node or response is only logged.
                TraceWrapper.WriteMessageToLog(
                    traceSource, null,
                    "ArgumentNullException.SyritiaFdtContainer", ane.Message,
                    System.Diagnostics.TraceEventType.Error);
            }
        }

        /// <summary>
        /// Delivers an item list response to the proxy that was registered under the invoke id,
        /// first as a container event and then on the proxy itself.
        /// </summary>
        public void OnItemListResponse(string invokeId, string response)
        {
            if (invokeId == null || invokeId.Length < 1)
            {
                TraceWrapper.WriteMessageToLog(
                    traceSource, resourceManager, "ArgumentNullException.InvokeId",
                    System.Diagnostics.TraceEventType.Error);
                throw new ArgumentNullException("invokeId");
            }
            if (response == null || response.Length < 1)
            {
                TraceWrapper.WriteMessageToLog(
                    traceSource, resourceManager, "ArgumentNullException.Response",
                    System.Diagnostics.TraceEventType.Error);
                throw new ArgumentNullException("response");
            }

            //get the invoke id as lower case
            invokeId = invokeId.ToLower();

            // The response is logged before the lookup, so an id with no registered proxy still
            // leaves its response in the log before the exception.
            TraceWrapper.WriteMessageToLog(
                traceSource, resourceManager,
                "IDtmSingleDeviceDataAccessEvents.OnItemListResponse",
                invokeId, "Placeholder.Response", response,
                System.Diagnostics.TraceEventType.Information);

            // GetRemovedValue is used, so a second response for the same id finds nothing and
            // throws.
            DtmProxy dtmProxy = (invokeIdObjectManager.GetRemovedValue(invokeId) as DtmProxy);

            if (dtmProxy == null)
            {
                TraceWrapper.WriteMessageToLog(
                    traceSource, resourceManager, "ArgumentNullException.dtmProxy",
                    System.Diagnostics.TraceEventType.Error);
                throw new ArgumentNullException("dtmProxy");
            }

            // The container event is raised before the proxy's own event, so container subscribers
            // see the response first.
            OnSingleDeviceItemListResponse(new SingleDeviceItemListResponseEventArgs(dtmProxy, response));

            dtmProxy.OnItemListResponseReceived(new ItemListResponseEventArgs(response));
        }

        /// <summary>
        /// Forwards the device item list change of a known proxy as a container event and then to
        /// the proxy; unknown tags are ignored after validation.
        /// </summary>
        public void OnDeviceItemListChanged(string systemTag)
        {
            if (systemTag == null || systemTag.Length < 1)
            {
                TraceWrapper.WriteMessageToLog(
                    traceSource, resourceManager, "ArgumentNullException.SystemTag",
                    System.Diagnostics.TraceEventType.Error);
                throw new ArgumentNullException("systemTag");
            }

            DtmProxy dtmProxy = GetDtmProxyBySystemTag(systemTag) as DtmProxy;

            if (dtmProxy != null)
            {
                TraceWrapper.WriteMessageToLog(
                    traceSource, resourceManager, "IDtmSingleDeviceDataAccessEvents.OnDeviceItemListChanged",
                    systemTag,
                    System.Diagnostics.TraceEventType.Information);

                OnSingleDeviceItemListChanged(new SingleDeviceItemListChangedEventArgs(dtmProxy));

                dtmProxy.OnDeviceItemListChanged(new DeviceItemListChangedEventArgs());
            }
        }

        /// <summary>
        /// Delivers a read response: the proxy is taken out by lowercased id, the container event
        /// is raised, then the proxy's ReadResponseReceived, and only then the response is logged.
        /// </summary>
        public void OnReadResponse(string invokeId, string response)
        {
            if (invokeId == null || invokeId.Length < 1)
            {
                TraceWrapper.WriteMessageToLog(
                    traceSource, resourceManager, "ArgumentNullException.InvokeId",
                    System.Diagnostics.TraceEventType.Error);
                throw new ArgumentNullException("invokeId");
            }
            if (response == null || response.Length < 1)
            {
                TraceWrapper.WriteMessageToLog(
                    traceSource, resourceManager, "ArgumentNullException.Response",
                    System.Diagnostics.TraceEventType.Error);
                throw new ArgumentNullException("response");
            }

            invokeId = invokeId.ToLower();

            // Because the entry is removed here, a repeated read response for the same id ends in
            // ArgumentNullException.
            DtmProxy dtmProxy = (invokeIdObjectManager.GetRemovedValue(invokeId) as DtmProxy);

            if (dtmProxy == null)
            {
                TraceWrapper.WriteMessageToLog(
                    traceSource, resourceManager, "ArgumentNullException.dtmProxy",
                    System.Diagnostics.TraceEventType.Error);
                throw new ArgumentNullException("dtmProxy");
            }

            OnSingleDeviceReadResponse(new SingleDeviceReadResponseEventArgs(dtmProxy, response));

            dtmProxy.OnReadResponseReceived(new ReadResponseEventArgs(response));

            TraceWrapper.WriteMessageToLog(
                traceSource, resourceManager,
                "IDtmSingleDeviceDataAccessEvents.OnReadResponse",
                invokeId, "Placeholder.Response", response,
                System.Diagnostics.TraceEventType.Information);
        }

        /// <summary>
        /// Same sequence as OnReadResponse for write responses: remove the proxy by id, raise the
        /// container event, notify the proxy, then log.
        /// </summary>
        public void OnWriteResponse(string invokeId, string response)
        {
            if (invokeId == null || invokeId.Length < 1)
            {
                TraceWrapper.WriteMessageToLog(
                    traceSource, resourceManager, "ArgumentNullException.InvokeId",
                    System.Diagnostics.TraceEventType.Error);
                throw new ArgumentNullException("invokeId");
            }
            if (response == null || response.Length < 1)
            {
                TraceWrapper.WriteMessageToLog(
                    traceSource, resourceManager, "ArgumentNullException.Response",
                    System.Diagnostics.TraceEventType.Error);
                throw new ArgumentNullException("response");
            }

            invokeId = invokeId.ToLower();

            DtmProxy dtmProxy = invokeIdObjectManager.GetRemovedValue(invokeId) as DtmProxy;

            if (dtmProxy == null)
            {
                TraceWrapper.WriteMessageToLog(
                    traceSource, resourceManager, "ArgumentNullException.dtmProxy",
                    System.Diagnostics.TraceEventType.Error);
                throw new ArgumentNullException("dtmProxy");
            }

            OnSingleDeviceWriteResponse(new SingleDeviceWriteResponseEventArgs(dtmProxy, response));

            dtmProxy.OnWriteResponseReceived(new WriteResponseEventArgs(response));

            TraceWrapper.WriteMessageToLog(
                traceSource,
                resourceManager,
                "IDtmSingleDeviceDataAccessEvents.OnWriteResponse",
                invokeId,
                "Placeholder.Response",
                response,
                System.Diagnostics.TraceEventType.Information);
        }

        /// <summary>
        /// Forwards an instance item list change of a known proxy as a container event and then to
        /// the proxy; an unknown tag produces neither.
        /// </summary>
        public void OnInstanceItemListChanged(string systemTag)
        {
            if (systemTag == null || systemTag.Length < 1)
            {
                TraceWrapper.WriteMessageToLog(
                    traceSource,
                    resourceManager,
                    "ArgumentNullException.SystemTag",
                    System.Diagnostics.TraceEventType.Error);
                throw new ArgumentNullException("systemTag");
            }

            DtmProxy dtmProxy = GetDtmProxyBySystemTag(systemTag) as DtmProxy;

            if (dtmProxy != null)
            {
                TraceWrapper.WriteMessageToLog(
                    traceSource,
                    resourceManager,
                    "IDtmSingleInstanceDataAccessEvents.OnInstanceItemListChanged",
                    systemTag,
                    System.Diagnostics.TraceEventType.Information);

                OnSingleInstanceItemListChanged(new SingleInstanceItemListChangedEventArgs(dtmProxy));

                dtmProxy.OnInstanceItemListChanged(new InstanceItemListChangedEventArgs());
            }
        }

        /// <summary>
        /// Queues the creation of a UI control on the main form's thread and returns true as soon
        /// as the request is queued for a known proxy, false for an unknown tag. The bool from
        /// AddUIControl never reaches the DTM, and functionCall is not validated here.
        /// </summary>
        public bool OpenActiveXControlRequest(string systemTag, string functionCall)
        {
            TraceWrapper.WriteMessageToLogDebug(
                traceSource,
                resourceManager, "IFdtActiveX.OpenActiveXControlRequest",
                systemTag, "Placeholder.FunctionCall", functionCall,
                System.Diagnostics.TraceEventType.Verbose);

            // Stays false when the tag resolves to no proxy.
            bool result = false;

            if (systemTag == null || systemTag.Length < 1)
            {
                TraceWrapper.WriteMessageToLog(
                    traceSource, resourceManager, "ArgumentNullException.SystemTag",
                    System.Diagnostics.TraceEventType.Error);
                throw new ArgumentNullException("systemTag");
            }

            DtmProxy dtmProxy = GetDtmProxyBySystemTag(systemTag) as DtmProxy;

            if (dtmProxy != null)
            {
                TraceWrapper.WriteMessageToLog(
                    traceSource, resourceManager, "IFdtActiveX.OpenActiveXControlRequest",
                    dtmProxy.Name,
                    System.Diagnostics.TraceEventType.Information);

                //always execute async method to prevent locking
                MainFormInvoker.BeginInvokeIfRequired(
                    new OnOpenActiveXControlRequestDelegate(AddUIControl) , new object[] { dtmProxy, functionCall, 
                        this.isInPasteSequence });

                // True means queued, not created.
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Passes both the proxy and the proxy's EncapsulatedObject to uiControlManager, along with
        /// the paste flag captured when the request arrived.
        /// </summary>
        private bool AddUIControl(DtmProxy dtmProxy, string functionCall, bool isInPasteSequence)
        {
            return uiControlManager.AddUIControl(dtmProxy, dtmProxy.EncapsulatedObject, functionCall, isInPasteSequence);
        }

        /// <summary>
        /// Handles a DTM's request to close a UI control identified by invoke id. Repeated requests
        /// for an id already being closed return true at once; otherwise ActiveXControlClosing is
        /// raised and the result is taken from closedUIControlInvokeIdResultTable, defaulting to
        /// true.
        /// </summary>
        public bool CloseActiveXControlRequest(string invokeId)
        {
            TraceWrapper.WriteMessageToLogDebug(
                traceSource, resourceManager,
                "IFdtActiveX.CloseActiveXControlRequest",
                invokeId,
                System.Diagnostics.TraceEventType.Verbose);

            bool success = false;

            if (invokeId == null || invokeId.Length < 1)
            {
                TraceWrapper.WriteMessageToLog(
                    traceSource, resourceManager, "ArgumentNullException.InvokeId",
                    System.Diagnostics.TraceEventType.Error);
                throw new ArgumentNullException("invokeId");
            }

            invokeId = invokeId.ToLower();

            // This guards against re-entry: a nested close request for the same id, for example
            // one raised while the closing event runs, returns true without raising the event
            // again.
            if (closingControlInvokeIds.Contains(invokeId))
            {
                return true;
            }
            else
            {
                closingControlInvokeIds.Add(invokeId);
            }

            // GetValue keeps the entry in invokeIdObjectManager; only the closing bookkeeping
            // below changes.
            ProjectNode projectNode = (invokeIdObjectManager.GetValue(invokeId) as ProjectNode);

            if (projectNode == null)
            {
                TraceWrapper.WriteMessageToLog(
                    traceSource, resourceManager, "ArgumentNullException.ProjectNode",
                    System.Diagnostics.TraceEventType.Error);
                throw new ArgumentNullException("projectNode");
            }

            TraceWrapper.WriteMessageToLog(
                traceSource, resourceManager, "IFdtActiveX.CloseActiveXControlRequest",
                projectNode.Name,
                System.Diagnostics.TraceEventType.Information);

            // The id is passed on with true; any result stored for this id before the event
            // returns is picked up below.
            OnActiveXControlClosing(new ActiveXControlClosingEventArgs(invokeId, true));

            closingControlInvokeIds.Remove(invokeId);

            // If a result was stored, it is returned and its entry removed, so a later close for
            // the same id starts fresh.
            if (closedUIControlInvokeIdResultTable.TryGetValue(invokeId, out success))
            {
                closedUIControlInvokeIdResultTable.Remove(invokeId);
            }
            else
            {
                // With no stored result, the id is recorded in alreadyClosedControlInvokeIds and
                // the request counts as successful.
                alreadyClosedControlInvokeIds.Add(invokeId);
                success = true;
            }

            return success;
        }

        /// <summary>
        /// Like OpenActiveXControlRequest, but for dialog controls: an empty function call is also
        /// rejected, and the queued call goes to AddDialogUIControl. It returns true once queued
        /// for a known proxy, false for an unknown tag.
        /// </summary>
        public bool OpenDialogActiveXControlRequest(string systemTag, string functionCall)
        {
            TraceWrapper.WriteMessageToLogDebug(
                traceSource, resourceManager,
                "IFdtActiveX2.OpenDialogActiveXControlRequest",
                systemTag, "Placeholder.FunctionCall", functionCall,
                System.Diagnostics.TraceEventType.Verbose);

            // Stays false when the tag resolves to no proxy.
            bool result = false;

            if (systemTag == null || systemTag.Length < 1)
            {
                TraceWrapper.WriteMessageToLog(
                    traceSource, resourceManager, "ArgumentNullException.SystemTag",
                    System.Diagnostics.TraceEventType.Error);
                throw new ArgumentNullException("systemTag");
            }
            if (functionCall == null || functionCall.Length < 1)
            {
                TraceWrapper.WriteMessageToLog(
                    traceSource, resourceManager, "ArgumentNullException.FunctionCall",
                    System.Diagnostics.TraceEventType.Error);
                throw new ArgumentNullException("functionCall");
            }

            DtmProxy dtmProxy = GetDtmProxyBySystemTag(systemTag) as DtmProxy;

            if (dtmProxy != null)
            {
                TraceWrapper.WriteMessageToLog(
                    traceSource, resourceManager, "IFdtActiveX2.OpenDialogActiveXControlRequest",
                    dtmProxy.Name,
                    System.Diagnostics.TraceEventType.Information);

                //always execute async method to prevent locking
                MainFormInvoker.BeginInvokeIfRequired(
                    new OnOpenDialogActiveXControlRequestDelegate(AddDialogUIControl),
                        new object[] { dtmProxy, functionCall });

                result = true;
            }

            return result;
        }

        /// <summary>
        /// Always passes true as the last argument, so dialog controls take the same path as
        /// controls opened during a paste sequence, whatever isInPasteSequence holds.
        /// </summary>
        private bool AddDialogUIControl(DtmProxy dtmProxy, string functionCall)
        {
            return uiControlManager.AddUIControl(dtmProxy, dtmProxy.EncapsulatedObject, functionCall, true);
        }

        /// <summary>
        /// Raises FdtActiveXOpenDialogChannel with the channel path and function call, without
        /// resolving any proxy. After validation it always returns true, whether or not any handler
        /// opens a dialog.
        /// </summary>
        public bool OpenDialogChannelActiveXControlRequest(string channelPath, string functionCall)
        {
            TraceWrapper.WriteMessageToLogDebug(
                traceSource, resourceManager, "IFdtActiveX2.OpenDialogChannelActiveXControlRequest",
                channelPath, "Placeholder.FunctionCall", functionCall, 
                System.Diagnostics.TraceEventType.Verbose);

            if (channelPath == null || channelPath.Length < 1)
            {
                TraceWrapper.WriteMessageToLog(
                    traceSource, resourceManager, "ArgumentNullException.ChannelPath",
                    System.Diagnostics.TraceEventType.Error);
                throw new ArgumentNullException("channelPath");
            }
            if (functionCall == null || functionCall.Length < 1)
            {
                TraceWrapper.WriteMessageToLog(
                    traceSource, resourceManager, "ArgumentNullException.FunctionCall",
                    System.Diagnostics.TraceEventType.Error);
                throw new ArgumentNullException("functionCall");
            }

            // The channel path is passed on as given; no lookup or case normalization is applied
            // to it.
            OnFdtActiveXOpenDialogChannel(new ActiveXOpenDialogChannelEventArgs(channelPath, functionCall));

            return true;
        }
    }
}
