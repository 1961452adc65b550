/*
 * Implements the container's side of the FDT interfaces that DTMs call: ActiveX channel requests,
 * save and data-set locking, user dialogs, process-image requests and topology queries. Most
 * handlers first reject null or empty string arguments, logging an error and throwing
 * ArgumentNullException. They then resolve a DtmProxy through GetDtmProxyBySystemTag and either
 * raise a container event or call into FdtMethodWrapper. Topology calls check
 * methodExecutionManager.InvokeRequired and, when it is set, queue the object[] overload of the
 * matching Internal method instead of running it directly. GetProcessImage shares its pending tag,
 * result string and wait handle with OnGetProcessImageOperationFinished, which signals the wait
 * when the matching DTM answers.
 */
#region Using Directives
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Resources;
using System.Xml;

using Syritia.Fdt.Container.XmlWrapper;
using Syritia.Fdt.Container.XmlWrapper.FdtFa;
using Syritia.Internal.Fdt.Container.XmlWrapper;
using Syritia.Internal.Fdt.Container.XmlWrapper.FdtFa;

using Jigfdt.Fdt100;
#endregion Using Directives

namespace Syritia.Fdt.Container
{
    /// <summary>
    /// implementation of FDT container interface.
    /// </summary>
    public partial class SyritiaFdtContainer : ISyritiaFdtContainer
    {
        #region Methods
        #region IFdtActiveX2
        /// <summary>
        /// <see cref="Jigfdt.Fdt100.IFdtActiveX2.OpenChannelActiveXControlRequest"/>
        /// </summary>
        public Boolean OpenChannelActiveXControlRequest(String channelPath, String functionCall)
        {
            // The verbose trace is written before validation, so even calls that are rejected
            // below leave a record of the channel path and function call they carried.
            TraceWrapper.WriteMessageToLogDebug(
                traceSource,
                resourceManager,
                "IFdtActiveX2.OpenChannelActiveXControlRequest",
                channelPath,
                "Placeholder.FunctionCall",
                functionCall,
                TraceEventType.Verbose);

            // Control method parameters
            if (channelPath == null || channelPath.Length < 1)
            {
                TraceWrapper.WriteMessageToLog(
                    traceSource,
                    resourceManager,
                    "ArgumentNullException.ChannelPath",
                    TraceEventType.Error);

                // An empty string is treated the same as null here, so a caller passing "" also
                // receives ArgumentNullException rather than ArgumentException.
                throw new ArgumentNullException("channelPath");
            }
            if (functionCall == null || functionCall.Length < 1)
            {
                TraceWrapper.WriteMessageToLog(
                    traceSource,
                    resourceManager,
                    "ArgumentNullException.FunctionCall",
                    TraceEventType.Error);

                throw new ArgumentNullException("functionCall");
            }

            // Fire event to open channel active x
            OnFdtActiveXOpenChannel(new ActiveXOpenChannelRequestEventArgs(
                channelPath, functionCall));
            // After validation the result is always true: the container only reports that it has
            // raised the event, not whether a subscriber actually opened the control.
            return true;
        }

        /// <summary>
        /// <see cref="Jigfdt.Fdt100.IFdtActiveX2.CloseChannelActiveXControlRequest"/>
        /// </summary>
        public Boolean CloseChannelActiveXControlRequest(String invokeId)
        {
            TraceWrapper.WriteMessageToLogDebug(
                traceSource, resourceManager, "IFdtActiveX2.CloseChannelActiveXControlRequest", invokeId, TraceEventType.Verbose);
            // An invoke id that is null or zero-length is rejected before any lookup takes place.
            if (invokeId == null || invokeId.Length < 1)
            {
                TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.InvokeId", TraceEventType.Error);
                throw new ArgumentNullException("invokeId");
            }
            // The id is lower-cased with the current culture before the lookup, so a match depends
            // on the manager's keys having been stored in the same lower-case form.
            invokeId = invokeId.ToLower();
            // The entry for the invoke id is fetched through GetRemovedValue and cast to
            // ProjectNode; a missing entry or an object of another type both produce null and end
            // in the exception below.
            Internal.Fdt.Container.ProjectNode projectNode
                = invokeIdObjectManager.GetRemovedValue(invokeId) as Internal.Fdt.Container.ProjectNode;

            if (projectNode == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.ProjectNode", TraceEventType.Error);
                throw new ArgumentNullException("projectNode");
            }
            // A project node that is not a DtmProxy, such as a channel node, fails this cast and
            // is reported as ArgumentNullException("dtmProxy") rather than being passed on.
            IDtmProxy dtmProxy = projectNode as Internal.Fdt.Container.DtmProxy;
            if (dtmProxy == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.dtmProxy", TraceEventType.Error);
                throw new ArgumentNullException("dtmProxy");
            }
            TraceWrapper.WriteMessageToLog(
                traceSource, resourceManager, "IFdtActiveX2.CloseChannelActiveXControlRequest", projectNode.Name, TraceEventType.Information);

            // Subscribers receive the proxy itself, not the invoke id, so they can find the
            // ActiveX control to close by its DTM.
            OnFdtActiveXCloseChannel(new ActiveXCloseChannelRequestEventArgs(dtmProxy));

            return true;
        }
        #endregion IFdtActiveX2

        #region IFdtBtmTopology
        /// <summary>
        /// <see cref="Jigfdt.Fdt100.IFdtBtmTopology.GetBtmForSystemTag"/>
        /// </summary>
        public IBtm GetBtmForSystemTag(String systemTag)
        {
            if (systemTag == null || systemTag.Length < 1)
            {
                TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.SystemTag", TraceEventType.Error);
                throw new ArgumentNullException("systemTag");
            }
            TraceWrapper.WriteMessageToLog(
                traceSource, resourceManager, "IFdtBtmTopology.GetBtmForSystemTag", systemTag, TraceEventType.Information);

            throw new NotImplementedException();
        }

        /// <summary>
        /// <see cref="Jigfdt.Fdt100.IFdtBtmTopology.ReleaseBtmForSystemTag"/>
        /// </summary>
        public Boolean ReleaseBtmForSystemTag(String systemTag)
        {
            if (systemTag == null || systemTag.Length < 1)
            {
                TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.SystemTag", TraceEventType.Error);
                throw new ArgumentNullException("systemTag");
            }
            TraceWrapper.WriteMessageToLog(
                traceSource, resourceManager, "IFdtBtmTopology.ReleaseBtmForSystemTag", systemTag, TraceEventType.Information);

            throw new NotImplementedException();
        }

        /// <summary>
        /// <see cref="Jigfdt.Fdt100.IFdtBtmTopology.GetBtmInfoList"/>
        /// </summary>
        public String GetBtmInfoList()
        {
            TraceWrapper.WriteMessageToLog(
                traceSource, resourceManager, "IFdtBtmTopology.GetBtmInfoList", TraceEventType.Information);

            throw new NotImplementedException();
        }
        #endregion IFdtBtmTopology

        #region IFdtBulkData
        /// <summary>
        /// <see cref="Jigfdt.Fdt100.IFdtBulkData.GetInstanceRelatedPath"/>
        /// </summary>
        public String GetInstanceRelatedPath(String systemTag)
        {
            TraceWrapper.WriteMessageToLogDebug(
                traceSource, resourceManager, "IFdtBulkData.GetInstanceRelatedPath", systemTag, TraceEventType.Verbose);
            if (systemTag == null || systemTag.Length < 1)
            {
                TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.SystemTag", TraceEventType.Error);
                throw new ArgumentNullException("systemTag");
            }
            Internal.Fdt.Container.DtmProxy dtmProxy = GetDtmProxyBySystemTag(systemTag) as Internal.Fdt.Container.DtmProxy;
            if (dtmProxy != null)
            {
                TraceWrapper.WriteMessageToLog(
                    traceSource, resourceManager, "IFdtBulkData.GetInstanceRelatedPath", dtmProxy.Name, TraceEventType.Information);
            }
            throw new NotImplementedException();
        }

        /// <summary>
        /// <see cref="Jigfdt.Fdt100.IFdtBulkData.GetProjectRelatedPath"/>
        /// </summary>
        public String GetProjectRelatedPath(String systemTag)
        {
            TraceWrapper.WriteMessageToLogDebug(
                traceSource, resourceManager, "IFdtBulkData.GetProjectRelatedPath", systemTag, TraceEventType.Verbose);
            if (systemTag == null || systemTag.Length < 1)
            {
                TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.SystemTag", TraceEventType.Error);
                throw new ArgumentNullException("systemTag");
            }
            Internal.Fdt.Container.DtmProxy dtmProxy = GetDtmProxyBySystemTag(systemTag) as Internal.Fdt.Container.DtmProxy;
            if (dtmProxy != null )
            {
                TraceWrapper.WriteMessageToLog(
                    traceSource, resourceManager, "IFdtBulkData.GetProjectRelatedPath", dtmProxy.Name, TraceEventType.Information);
            }

            throw new NotImplementedException();
        }
        #endregion IFdtBulkData

        #region IFdtContainer
        /// <summary>
        /// <see cref="Jigfdt.Fdt100.IFdtContainer.SaveRequest"/>
        /// </summary>
        public Boolean SaveRequest(String systemTag)
        {
            TraceWrapper.WriteMessageToLogDebug(
                traceSource, resourceManager, "IFdtContainer.SaveRequest", systemTag, TraceEventType.Verbose);
            if (systemTag == null || systemTag.Length < 1)
            {
                TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.SystemTag", TraceEventType.Error);
                throw new ArgumentNullException("systemTag");
            }

            // Stays false when the system tag matches no DTM, so an unknown tag is reported as a
            // failed save instead of an exception.
            Boolean success = false;
            Internal.Fdt.Container.DtmProxy dtmProxy = GetDtmProxyBySystemTag(systemTag) as Internal.Fdt.Container.DtmProxy;
            if (dtmProxy != null)
            {
                TraceWrapper.WriteMessageToLog(
                    traceSource, resourceManager, "IFdtContainer.SaveRequest", dtmProxy.Name, TraceEventType.Information);

                // The proxy is handed to FdtMethodWrapper.PersistXXXSave with both flags set to
                // true; its Boolean result becomes the return value of this request.
                success = Internal.Fdt.Container.FdtMethodWrapper.PersistXXXSave(dtmProxy, true, true);
                // The dirty flag is set only after a successful persist call; a failed save leaves
                // IsDirty as it was.
                if (success == true) dtmProxy.IsDirty = true;
            }
            return success;
        }

        /// <summary>
        /// <see cref="Jigfdt.Fdt100.IFdtContainer.LockDataSet"/>
        /// </summary>
        public Boolean LockDataSet(String systemTag)
        {
            TraceWrapper.WriteMessageToLogDebug(
                traceSource, resourceManager, "IFdtContainer.LockDataSet", systemTag, TraceEventType.Verbose);
            if (systemTag == null || systemTag.Length < 1)
            {
                TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.SystemTag", TraceEventType.Error);
                throw new ArgumentNullException("systemTag");
            }
            Internal.Fdt.Container.DtmProxy dtmProxy = GetDtmProxyBySystemTag(systemTag) as Internal.Fdt.Container.DtmProxy;
            if (dtmProxy != null)
            {
                TraceWrapper.WriteMessageToLog(
                    traceSource, resourceManager, "IFdtContainer.LockDataSet", dtmProxy.Name, TraceEventType.Information);
            }
            // The proxy lookup here serves only the information trace; the lock itself is
            // acknowledged with true whether or not the tag resolves.
            return true;
        }

        /// <summary>
        /// <see cref="Jigfdt.Fdt100.IFdtContainer.UnlockDataSet"/>
        /// </summary>
        public Boolean UnlockDataSet(String systemTag)
        {
            TraceWrapper.WriteMessageToLogDebug(
                traceSource, resourceManager, "IFdtContainer.UnlockDataSet", systemTag, TraceEventType.Verbose);
            if (systemTag == null || systemTag.Length < 1)
            {
                TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.SystemTag", TraceEventType.Error);
                throw new ArgumentNullException("systemTag");
            }
            Internal.Fdt.Container.DtmProxy dtmProxy = GetDtmProxyBySystemTag(systemTag) as Internal.Fdt.Container.DtmProxy;
            if (dtmProxy != null)
            {
                TraceWrapper.WriteMessageToLog(
                    traceSource, resourceManager, "IFdtContainer.UnlockDataSet", dtmProxy.Name, TraceEventType.Information);
            }
            // Like LockDataSet, the answer is true for any non-empty tag, including one that
            // matches no DTM.
            return true;
        }

        /// <summary>
        /// <see cref="Jigfdt.Fdt100.IFdtContainer.GetXmlSchemaPath"/>
        /// </summary>
        public String GetXmlSchemaPath()
        {
            TraceWrapper.WriteMessageToLogDebug(
                traceSource, resourceManager, "IFdtContainer.GetXmlSchemaPath", xmlSchemaPath, TraceEventType.Verbose);
            // Returns the stored schema path unchanged; the same path is passed to every document
            // parser in this part of the class.
            return xmlSchemaPath;
        }
        #endregion IFdtContainer

        #region IFdtDialog
        /// <summary>
        /// <see cref="Jigfdt.Fdt100.IFdtDialog.UserDialog"/>
        /// </summary>
        public String UserDialog(String systemTag, String userMessage)
        {
            // Starts empty so that an unknown tag or a dialog declined by a subscriber both return
            // an empty string to the DTM.
            String userResponse = String.Empty;
            TraceWrapper.WriteMessageToLog(
                traceSource, resourceManager, "IFdtDialog.UserDialog", systemTag, "Placeholder.UserMessage", userMessage, TraceEventType.Verbose);
            // Control methodparameters
            if (systemTag == null || systemTag.Length < 1)
            {
                TraceWrapper.WriteMessageToLogDebug(
                    traceSource, resourceManager, "ArgumentNullException.SystemTag", TraceEventType.Error);

                throw new ArgumentNullException("systemTag");
            }
            if (userMessage == null || userMessage.Length < 1)
            {
                TraceWrapper.WriteMessageToLog(
                    traceSource, resourceManager, "ArgumentNullException.UserMessage", TraceEventType.Error);

                throw new ArgumentNullException("userMessage");
            }

            // Get DTM from tag
            Internal.Fdt.Container.DtmProxy dtmProxy = GetDtmProxyBySystemTag(systemTag) as Internal.Fdt.Container.DtmProxy;
            if(dtmProxy != null)
            {
                // The user message XML is parsed against the container's schema path, and
                // subscribers get the parsed FdtUserMessage object rather than the raw string.
                IFdtUserMessageDocument doc = FdtUserMessageDocument.CreateInstance(
                    userMessage, xmlSchemaPath, false);

                // The event handler's Boolean result decides whether a response is produced; when
                // it returns false the method falls through with the empty response.
                if (OnUserDialogOpening(new UserDialogOpeningEventArgs(doc.FdtUserMessage)))
                {
                    TraceWrapper.WriteMessageToLog(
                        traceSource,
                        resourceManager,
                        "IFdtDialog.UserDialog",
                        dtmProxy.Name,
                        TraceEventType.Information);
                    // The response is the parsed document serialized again, so any change a
                    // subscriber made through doc.FdtUserMessage is included in the string
                    // returned to the DTM.
                    userResponse = doc.ToString();
                }
            }
            // Returns either the serialized dialog document or String.Empty; this method never
            // returns null.
            return userResponse;
        }
        #endregion IFdtDialog

        #region IFdtFaProcessImage
        /// <summary>
        /// Parses a process-image document and serializes it again, so a caller can compare input
        /// and output to see what the FaProcessImage wrapper keeps through a round trip.
        /// </summary>
        public string TestSerialization_Deserialization(string processImageDoc)
        {
            return FaProcessImage.CreateInstance(processImageDoc, xmlSchemaPath, false).ToString();
        }

        /// <summary>
        /// Blocking form of a process-image read: sends the request to a communication DTM, then
        /// waits for OnGetProcessImageOperationFinished to deliver the document. The fields it sets
        /// are shared with that callback, so only one pending request is tracked at a time.
        /// </summary>
        [Obsolete("GetProcessImage() - this method is obsolete. Use GetFdtFaProcessImageParameterRequest() + OnGetProcessImageOperationFinishedEvent instead")]
        public IFdtFaProcessImage GetProcessImage(IDtmProxy dtmProxy)
        {
            if (dtmProxy == null)
            {
                throw new ArgumentNullException("dtmProxy");
            }
            if (dtmProxy.DtmType != DtmType.Communication)
            {
                throw new ArgumentException("Not a communication DTM.", "dtmProxy");
            }

            // The DTM must be initialized before its process-image interface can be called;
            // EnsureIsInitialized is invoked before anything else touches the proxy.
            EnsureIsInitialized(dtmProxy);

            // The anonymous method below writes this local when it runs; it stays false if the
            // request is refused or never made, which skips the wait.
            bool resultGetProcessImageParameterRequest = false;
            // Recording the sender tag before the request is sent lets a finished callback that
            // arrives quickly still recognize itself as the awaited answer.
            _systemSenderTagGetProcessImage = dtmProxy.SystemTag;

            // The delegate receives the DTM's IDtmProcessImage interface and asks it to start an
            // asynchronous read for the recorded tag; the DTM's Boolean only says whether the
            // request was accepted.
            Internal.Fdt.Container.FdtMethodWrapper.DelegateIDtmProcessImageCall delegateSetProcessImageParameterRequest =
                delegate(Jigfdt.FdtFa.IDtmProcessImage dtmProcessImageFunctionality)
                {
                    resultGetProcessImageParameterRequest = dtmProcessImageFunctionality.GetProcessImageParameterRequest(_systemSenderTagGetProcessImage);
                    return resultGetProcessImageParameterRequest;
                };
            try
            {
                // The captured local is passed by value and is still false at this point; the
                // outcome is read afterwards from the local, which the anonymous method assigns.
                Internal.Fdt.Container.FdtMethodWrapper.RunIDtmProcessImageMethod(dtmProxy, resultGetProcessImageParameterRequest,
                    delegateSetProcessImageParameterRequest);

                // Short-circuit evaluation means the wait only starts for an accepted request;
                // WaitOne(60000) blocks for at most 60 seconds and returns false on timeout.
                if (resultGetProcessImageParameterRequest && _waitGetProcessImageParameterRequestWork.WaitOne(60000))
                {
                    // Reached only after the callback has stored the document and set the handle,
                    // so _resultGetProcessDocument holds the matching DTM's reply.
                    return FaProcessImage.CreateInstance(_resultGetProcessDocument, xmlSchemaPath, false);
                }
                // Null covers both a refused request and a timeout; callers cannot tell the two
                // apart from the return value.
                return null;
            }
            finally
            {
                // The finally block clears the pending tag, resets the wait handle and empties the
                // stored document on every exit path, including exceptions, so a later request
                // starts from a clean state.
                _systemSenderTagGetProcessImage = string.Empty;
                _waitGetProcessImageParameterRequestWork.Reset();
                _resultGetProcessDocument = string.Empty;
            }
        }

        /// <summary>
        /// The three events below are raised by the On... methods that follow; each method checks
        /// for subscribers before invoking.
        /// </summary>
        public event SetProcessImageOperationFinishedDelegate OnSetProcessImageOperationFinishedEvent;

        public event GetProcessImageOperationFinishedDelegate OnGetProcessImageOperationFinishedEvent;

        public event ProcessImageChangedDelegate OnProcessImageChangedEvent;

        /// <summary>
        /// Forwards a process-image change notification unchanged; the enumerator of parameter ids
        /// is passed on as received, without being read here.
        /// </summary>
        public void OnProcessImageChanged(string senderSystemTag, IEnumerator parameterId)
        {
            if (OnProcessImageChangedEvent != null)
            {
                OnProcessImageChangedEvent.Invoke(senderSystemTag, parameterId);
            }
        }

        public void OnSetProcessImageOperationFinished(string senderSystemTag, bool success)
        {
            if (OnSetProcessImageOperationFinishedEvent != null)
            {
                OnSetProcessImageOperationFinishedEvent.Invoke(senderSystemTag, success);
            }
        }

        public void OnGetProcessImageOperationFinished(string senderSystemTag, bool success, string processImageDoc)
        {
            // Only a callback whose sender tag equals the tag GetProcessImage recorded completes
            // the blocking wait; when no blocking request is pending, the tag is empty or null and
            // this branch is skipped.
            if (!string.IsNullOrEmpty(_systemSenderTagGetProcessImage) && senderSystemTag == _systemSenderTagGetProcessImage)
            {
                // The document is stored before the handle is set, so the thread woken by Set
                // always reads this reply rather than an earlier value.
                _resultGetProcessDocument = processImageDoc;
                // Clearing the tag here makes a second callback from the same DTM skip this branch
                // instead of overwriting the delivered document.
                _systemSenderTagGetProcessImage = null;
                // Releases the WaitOne in GetProcessImage; that method resets the handle in its
                // finally block.
                _waitGetProcessImageParameterRequestWork.Set();
            }
            // The event is raised for every finished read, including the one that satisfied a
            // blocking GetProcessImage call, so subscribers see all results.
            if (OnGetProcessImageOperationFinishedEvent != null)
            {
                // The document is parsed only when someone is subscribed, and subscribers receive
                // the parsed IFdtFaProcessImage together with the raw success flag.
                var iFdtFaProcessImage = FaProcessImage.CreateInstance(processImageDoc, xmlSchemaPath, false);
                OnGetProcessImageOperationFinishedEvent.Invoke(senderSystemTag, success, iFdtFaProcessImage);
            }
        }
        #endregion IFdtFaProcessImage

        #region IFdtFaProcessImageControl
        /// <summary>
        /// <see cref="IFdtFaProcessImageControl.SetFdtFaProcessImageParameterRequest"/>
        /// </summary>
        public bool SetFdtFaProcessImageParameterRequest(IDtmProxy dtmProxy, IFdtFaProcessImage processImage)
        {
            // Captured by the anonymous method, which overwrites it with the DTM's answer; it
            // stays false if the wrapper never invokes the delegate.
            bool result = false;
            // The tag and the serialized image are taken inside the delegate, so neither
            // dtmProxy.SystemTag nor processImage.ToString() is evaluated unless the wrapper runs
            // it.
            Internal.Fdt.Container.FdtMethodWrapper.DelegateIDtmProcessImageCall delegateSetProcessImageParameterRequest =
                delegate(Jigfdt.FdtFa.IDtmProcessImage dtmProcessImageFunctionality)
                {
                    string systemTag = dtmProxy.SystemTag;
                    string processImageDoc = processImage.ToString();
                    result = dtmProcessImageFunctionality.SetProcessImageParameterRequest(systemTag, processImageDoc);
                    return result;
                };
            // The second argument is the value false at call time; the outcome reaches this method
            // only through the captured local.
            Internal.Fdt.Container.FdtMethodWrapper.RunIDtmProcessImageMethod(dtmProxy, result,
                delegateSetProcessImageParameterRequest);

            // True means the DTM accepted the write request; completion is reported later through
            // OnSetProcessImageOperationFinished.
            return result;
        }

        /// <summary>
        /// <see cref="IFdtFaProcessImageControl.GetFdtFaProcessImageParameterRequest"/>
        /// </summary>
        public bool GetFdtFaProcessImageParameterRequest(IDtmProxy dtmProxy)
        {
            // Non-blocking counterpart of GetProcessImage: it returns as soon as the DTM accepts
            // or refuses, and the document arrives through OnGetProcessImageOperationFinished.
            bool result = false;
            Internal.Fdt.Container.FdtMethodWrapper.DelegateIDtmProcessImageCall delegateSetProcessImageParameterRequest =
                delegate(Jigfdt.FdtFa.IDtmProcessImage dtmProcessImageFunctionality)
                {
                    string systemTag = dtmProxy.SystemTag;
                    result = dtmProcessImageFunctionality.GetProcessImageParameterRequest(systemTag);
                    return result;
                };
            // As in the other process-image requests, the result comes from the captured local,
            // not from the value passed here.
            Internal.Fdt.Container.FdtMethodWrapper.RunIDtmProcessImageMethod(dtmProxy, result,
                delegateSetProcessImageParameterRequest);

            return result;
        }

        /// <summary>
        /// <see cref="IFdtFaProcessImageControl.FdtFaProcessImageCancelRequest"/>
        /// </summary>
        public bool FdtFaProcessImageCancelRequest(IDtmProxy dtmProxy)
        {
            // Asks the DTM to cancel its current process-image request; the DTM's Boolean answer
            // is returned, or false when the delegate is not run.
            bool result = false;
            Internal.Fdt.Container.FdtMethodWrapper.DelegateIDtmProcessImageCall delegateSetProcessImageParameterRequest =
                delegate(Jigfdt.FdtFa.IDtmProcessImage dtmProcessImageFunctionality)
                {
                    result = dtmProcessImageFunctionality.CancelRequest();
                    return result;
                };
            Internal.Fdt.Container.FdtMethodWrapper.RunIDtmProcessImageMethod(dtmProxy, result,
                delegateSetProcessImageParameterRequest);

            return result;
        }
        #endregion IFdtFaProcessImageControl

        #region IFdtTopology
        /// <summary>
        /// <see cref="Jigfdt.Fdt100.IFdtTopology.CreateChild"/>
        /// </summary>
        public String CreateChild(String deviceType, String channelPath)
        {
            // Stays null when the device type matches no catalog entry or the target channel is
            // not found, which tells the DTM that no child was created.
            String systemTag = null;
            TraceWrapper.WriteMessageToLogDebug(
                traceSource, resourceManager, "IFdtTopology.CreateChild", TraceEventType.Verbose);
            // When the call arrives on a thread that must not run topology changes, it is queued
            // through methodExecutionManager using the object[] overload of InternalCreateChild.
            if (methodExecutionManager.InvokeRequired)
            {
                object[] methodParameters 
                    = new object[] {deviceType, channelPath};

                // The queued call's object result is cast with "as", so a result that is not a
                // string becomes null here.
                systemTag 
                    = methodExecutionManager.AddMethodQuery(
                    new MethodExecutionCall(InternalCreateChild),
                    methodParameters) as String;
            }
            else
            {
                // On the right thread the typed overload runs directly and its return value passes
                // through unchanged.
                systemTag = InternalCreateChild(deviceType, channelPath);
            }
            return systemTag;
        }

        /// <summary>
        /// <see cref="Jigfdt.Fdt100.IFdtTopology.DeleteChild"/>
        /// </summary>
        public Boolean DeleteChild(String systemTag, String channelPath)
        {
            TraceWrapper.WriteMessageToLogDebug(
                traceSource, resourceManager, "IFdtTopology.DeleteChild", TraceEventType.Verbose);
            // Nullable so the queued path can hold the raw result; the cast below throws
            // InvalidCastException if the queue returns a non-Boolean object.
            Boolean? success;
            if (methodExecutionManager.InvokeRequired)
            {
                object[] methodParameters 
                    = new object[] { systemTag, channelPath };

                success
                    = (Boolean?)methodExecutionManager.AddMethodQuery(
                    new MethodExecutionCall(InternalDeleteChild),
                    methodParameters);
                // A null result from the queue becomes false, so the final .Value cannot throw on
                // the queued path.
                if (!success.HasValue)
                    success = false;
            }
            else
            {
                success = InternalDeleteChild(systemTag, channelPath);
            }
            // The direct path can only yield true or false, because InternalDeleteChild starts
            // from false and assigns only Boolean results.
            return success.Value;
        }

        /// <summary>
        /// <see cref="Jigfdt.Fdt100.IFdtTopology.MoveChild"/>
        /// </summary>
        public Boolean MoveChild(String systemTag, String destinationchannelPath)
        {
            TraceWrapper.WriteMessageToLogDebug(
                traceSource, resourceManager, "IFdtTopology.DeleteChild", TraceEventType.Verbose);
            Boolean? success;
            if (methodExecutionManager.InvokeRequired)
            {
                object[] methodParameters
                    = new object[] { systemTag, destinationchannelPath };

                success
                    = (Boolean?)methodExecutionManager.AddMethodQuery(
                    new MethodExecutionCall(InternalMoveChild2),
                    methodParameters);
                if (!success.HasValue)
                    success = false;
            }
            else
            {
                success = InternalMoveChild2(systemTag, destinationchannelPath);
            }
            return success.Value;
        }

        /// <summary>
        /// <see cref="Jigfdt.Fdt100.IFdtTopology.GetParentNodes"/>
        /// </summary>
        public String GetParentNodes(String systemTag)
        {
            TraceWrapper.WriteMessageToLogDebug(
                traceSource, resourceManager, "IFdtTopology.GetChildNodes", TraceEventType.Verbose);
            String result;
            if (methodExecutionManager.InvokeRequired)
            {
                object[] methodParameters = new object[] {systemTag};

                result 
                    = methodExecutionManager.AddMethodQuery(
                    new MethodExecutionCall(InternalGetParentNodes),
                    methodParameters) as String;
            }
            else
            {
                result = InternalGetParentNodes(systemTag);
            }
            return result;
        }

        /// <summary>
        /// <see cref="Jigfdt.Fdt100.IFdtTopology.GetChildNodes"/>
        /// </summary>
        public String GetChildNodes(String systemTag, String channelPath)
        {
            TraceWrapper.WriteMessageToLogDebug(
                traceSource, resourceManager, "IFdtTopology.GetChildNodes", TraceEventType.Verbose);
            String result;
            if (methodExecutionManager.InvokeRequired)
            {
                object[] methodParameters = new object[] { systemTag, channelPath };

                result
                    = methodExecutionManager.AddMethodQuery(
                    new MethodExecutionCall(InternalGetChildNodes),
                    methodParameters) as String;
            }
            else
            {
                result = InternalGetChildNodes(systemTag, channelPath);
            }
            return result;
        }

        /// <summary>
        /// <see cref="Jigfdt.Fdt100.IFdtTopology.GetDtmForSystemTag"/>
        /// </summary>
        public Jigfdt.Fdt100.IDtm GetDtmForSystemTag(String systemTag)
        {
            Jigfdt.Fdt100.IDtm dtmFunctionality;
            // Queued calls return the DTM interface through "as", so any result that is not an
            // IDtm becomes null.
            if (methodExecutionManager.InvokeRequired)
            {
                object[] methodParameters = new object[] {systemTag};

                dtmFunctionality = methodExecutionManager.AddMethodQuery(
                    new MethodExecutionCall(InternalGetDtmForSystemTag),
                    methodParameters) as Jigfdt.Fdt100.IDtm;
            }
            else
            {
                dtmFunctionality = InternalGetDtmForSystemTag(systemTag);
            }
            return dtmFunctionality;
        }

        /// <summary>
        /// <see cref="Jigfdt.Fdt100.IFdtTopology.ReleaseDtmForSystemTag"/>
        /// </summary>
        public Boolean ReleaseDtmForSystemTag(String systemTag)
        {
            TraceWrapper.WriteMessageToLogDebug(
                traceSource, resourceManager, "IFdtTopology.DeleteChild", TraceEventType.Verbose);
            Boolean? success;
            if (methodExecutionManager.InvokeRequired)
            {
                object[] methodParameters = new object[] { systemTag };

                success
                    = (Boolean?)methodExecutionManager.AddMethodQuery(
                    new MethodExecutionCall(InternalReleaseDtmForSystemTag),
                    methodParameters);
                if (!success.HasValue)
                    success = false;
            }
            else
            {
                success = InternalReleaseDtmForSystemTag(systemTag);
            }
            return success.Value;
        }

        /// <summary>
        /// <see cref="Jigfdt.Fdt100.IFdtTopology.GetDtmInfoList"/>
        /// </summary>
        public String GetDtmInfoList()
        {
            TraceWrapper.WriteMessageToLogDebug(
                traceSource, resourceManager, "IFdtTopology.GetDtmInfoList", TraceEventType.Verbose);
            String dtmInfoList;
            if (methodExecutionManager.InvokeRequired)
            {
                // An empty parameter array, because InternalGetDtmInfoList takes no arguments; it
                // still has to be routed through the queue when InvokeRequired is set.
                object[] methodParameters = new object[] { };

                dtmInfoList
                    = methodExecutionManager.AddMethodQuery(
                    new MethodExecutionCall(InternalGetDtmInfoList),
                    methodParameters) as String;
            }
            else
            {
                dtmInfoList = InternalGetDtmInfoList();
            }

            // Each German umlaut and the sharp s is replaced by its two-letter ASCII spelling
            // before the list is returned; for example, "Größe" becomes "Groesse".
            dtmInfoList = dtmInfoList.Replace("ä", "ae");
            dtmInfoList = dtmInfoList.Replace("Ä", "Ae");
            dtmInfoList = dtmInfoList.Replace("ö", "oe");
            dtmInfoList = dtmInfoList.Replace("Ö", "Oe");
            dtmInfoList = dtmInfoList.Replace("ü", "ue");
            dtmInfoList = dtmInfoList.Replace("Ü", "Ue");
            dtmInfoList = dtmInfoList.Replace("ß", "ss");
            return dtmInfoList;
        }

        /// <summary>
        /// Finds the catalog DTM type whose XmlDtmInfo appears inside the requested device
        /// definition, then adds that type's Clone() either at the project root or under the
        /// channel named by channelPath.
        /// </summary>
        public String InternalCreateChild(String deviceType, String channelPath)
        {
            String systemTag;
            try
            {
                if (deviceType == null || deviceType.Length < 1)
                {
                    TraceWrapper.WriteMessageToLog(
                        traceSource, resourceManager, "ArgumentNullException.DeviceType", TraceEventType.Error);

                    throw new ArgumentNullException("deviceType");
                }
                TraceWrapper.WriteMessageToLogDebug(
                    traceSource,
                    resourceManager,
                    "IFdtTopology.CreateChild",
                    deviceType,
                    "Placeholder.ChannelPath",
                    channelPath,
                    TraceEventType.Verbose);
                // Reset inside the try so that every exit other than a successful AddChild leaves
                // null as the result.
                systemTag = null;

                String partChannelPath;
                String deviceDefinitionCleaned;
                String deviceDefinitionComparable;
                IDtmProxy newDtmProxy = null;
                IDtmProxy parentDtmProxy = null;

                // Line breaks, tabs and the FDT data-types namespace attribute are removed, and "
                // /" is collapsed to "/", so the request uses the same form as the normalized
                // catalog text below.
                deviceDefinitionCleaned
                    = deviceType.Replace("\n", "").Replace("\t", "").Replace("\r", "")
                                .Replace(" /", "/").Replace(" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\"", "");
                // Runs of six, four and then two spaces are deleted in that order; five spaces
                // leave one, three spaces leave one, and two spaces vanish entirely, so "<a  b"
                // becomes "<ab".
                deviceDefinitionCleaned
                    = deviceDefinitionCleaned.Replace("      ", "").Replace("    ", "").Replace("  ", "");

                // Catalog entries are tried in the order DtmCatalog.DtmTypes yields them, and the
                // first entry that matches wins.
                foreach (IDtmProxy dtmProxy in DtmCatalog.DtmTypes)
                {
                    deviceDefinitionComparable 
                        = dtmProxy.XmlDtmInfo.Replace(" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\"", "")
                                                  .Replace(" /", "/");
                    // A substring test: the catalog text is normalized only for the namespace
                    // attribute and " /", not for whitespace, and the whole of it must occur
                    // inside the cleaned request.
                    if (deviceDefinitionCleaned.Contains(deviceDefinitionComparable))
                    {
                        // The catalog entry's Clone() result is what gets added to the project,
                        // not the catalog entry itself.
                        newDtmProxy = dtmProxy.Clone() as IDtmProxy;
                        break;
                    }
                }
                // When no device matches, only an error is logged. The path below still runs with
                // a null proxy: nothing is added, at the project root or under a channel.
                if (newDtmProxy == null)
                {
                    TraceWrapper.WriteMessageToLog(
                        traceSource, resourceManager, "IFdtTopology.DeviceNotFound", deviceType, TraceEventType.Error);
                }

                // A null or empty channel path means the new DTM goes directly under the project
                // root.
                if (String.IsNullOrEmpty(channelPath))
                {
                    if (newDtmProxy != null)
                    {
                        AddChild(Project, newDtmProxy);
                        systemTag = newDtmProxy.SystemTag;
                    }
                }
                else
                {
                    /*
                     * Bei Kindelementen wird der ChannelPath des Elternteils bis zum ersten "/"
                     * (gleich Communication-DTM) ausgewertet, der Eltern-DTM gesucht und das Kind
                     * an dem Kanal mit dem passenden ChannelPath eingefügt.
                     */
                    partChannelPath = channelPath.Split('/')[0];
                    // Everything before the first '/' is treated as the parent's system tag; for
                    // "Tag1/Ch2" the parent looked up is "Tag1", and a path with no '/' uses the
                    // whole string.
                    parentDtmProxy  = GetDtmProxyBySystemTag(partChannelPath);

                    if (parentDtmProxy == null)
                    {
                        TraceWrapper.WriteMessageToLog(
                            traceSource, resourceManager, "IFdtTopology.ParentNotFound", partChannelPath, TraceEventType.Error);
                    }
                    if (newDtmProxy != null && parentDtmProxy != null)
                    {
                        // Every child of the parent must be an FdtChannelProxy, because the
                        // foreach cast throws InvalidCastException for any other type.
                        foreach (Internal.Fdt.Container.FdtChannelProxy fdtChannelProxy in parentDtmProxy.Children)
                        {
                            // The full channel path must equal the channel's ChannelPath exactly,
                            // using case-sensitive ordinal comparison; when no channel matches, no
                            // child is added and the result stays null.
                            if (fdtChannelProxy.ChannelPath.Equals(channelPath))
                            {
                                AddChild(fdtChannelProxy, newDtmProxy);
                                systemTag = newDtmProxy.SystemTag;
                                break;
                            }
                        }
                    }
                }
            }
            catch (ArgumentNullException ex)
            {
                // Any ArgumentNullException raised in the try block, including the deviceType
                // check above, is logged as a warning and turned into a null result instead of
                // reaching the DTM.
                TraceWrapper.WriteMessageToLog(
                    traceSource, resourceManager, "ArgumentNullException", ex.Message, TraceEventType.Warning);

                systemTag = null;
            }
            return systemTag;
        }

        /// <summary>
        /// Queue adapter: the array must hold at least two entries, and entries that are not
        /// strings arrive at the typed overload as null, where they are validated.
        /// </summary>
        internal Object InternalCreateChild(Object[] methodParameters)
        {
            String deviceType  = methodParameters[0] as String;
            String channelPath = methodParameters[1] as String;

            return InternalCreateChild(deviceType, channelPath);
        }

        /// <summary>
        /// Removal is decided by systemTag alone; channelPath must be non-empty but is otherwise
        /// used only in the trace.
        /// </summary>
        public Boolean? InternalDeleteChild(String systemTag, String channelPath)
        {
            Boolean? success = false;
            try
            {
                if (systemTag == null || systemTag.Length < 1)
                {
                    TraceWrapper.WriteMessageToLog(
                        traceSource, resourceManager, "ArgumentNullException.SystemTag", TraceEventType.Error);

                    throw new ArgumentNullException("systemTag");
                }
                if (channelPath == null || channelPath.Length < 1)
                {
                    TraceWrapper.WriteMessageToLog(
                        traceSource, resourceManager, "ArgumentNullException.ChannelPath", TraceEventType.Error);

                    throw new ArgumentNullException("channelPath");
                }
                TraceWrapper.WriteMessageToLogDebug(
                    traceSource,
                    resourceManager,
                    "IFdtTopology.DeleteChild",
                    systemTag,
                    "Placeholder.ChannelPath",
                    channelPath,
                    TraceEventType.Verbose);
                // An unknown tag leaves success at false without raising an exception.
                Internal.Fdt.Container.DtmProxy dtmProxy = GetDtmProxyBySystemTag(systemTag) as Internal.Fdt.Container.DtmProxy;
                if (dtmProxy != null)
                {
                    TraceWrapper.WriteMessageToLog(
                        traceSource, resourceManager, "IFdtTopology.DeleteChild", dtmProxy.Name, TraceEventType.Information);

                    // The result of InternalRemoveChild becomes the return value, which the public
                    // DeleteChild turns into a plain Boolean.
                    success = InternalRemoveChild(dtmProxy);
                }
            }
            catch (ArgumentNullException ex)
            {
                // Validation failures are logged as warnings and reported as false, so the public
                // wrapper never sees the exception.
                TraceWrapper.WriteMessageToLog(
                    traceSource, resourceManager, "ArgumentNullException", ex.Message, TraceEventType.Warning);

                success = false;
            }
            return success;
        }

        internal Object InternalDeleteChild(Object[] methodParameters)
        {
            String systemTag   = methodParameters[0] as String;
            String channelPath = methodParameters[1] as String;

            return InternalDeleteChild(systemTag, channelPath);
        }

        /// <summary>
        /// internal MoveChild function
        /// </summary>
        /// <param name="systemTag">systemTag from moved DTM instance</param>
        /// <param name="destinationchannelPath">channelpath from destination</param>
        /// <returns>false or true</returns>
        public Boolean? InternalMoveChild2(String systemTag, String destinationchannelPath)
        {
            // Stays false unless the source DTM, the destination parent and a matching channel are
            // all found and the move itself reports success.
            Boolean success = false;
            try
            {
                if (systemTag == null || systemTag.Length < 1)
                {
                    TraceWrapper.WriteMessageToLog(
                        traceSource, resourceManager, "ArgumentNullException.SystemTag", TraceEventType.Error);

                    throw new ArgumentNullException("systemTag");
                }
                if (destinationchannelPath == null || destinationchannelPath.Length < 1)
                {
                    TraceWrapper.WriteMessageToLog(
                        traceSource, resourceManager, "ArgumentNullException.DestinationchannelPath", TraceEventType.Error);

                    throw new ArgumentNullException("destinationchannelPath");
                }
                TraceWrapper.WriteMessageToLogDebug(
                    traceSource,
                    resourceManager,
                    "IFdtTopology.MoveChild",
                    systemTag,
                    "Placeholder.DestinationchannelPath",
                    destinationchannelPath,
                    TraceEventType.Verbose);

                IDtmProxy destinationDtmProxy;

                Internal.Fdt.Container.DtmProxy dtmProxy = GetDtmProxyBySystemTag(systemTag) as Internal.Fdt.Container.DtmProxy;
                if (dtmProxy != null)
                {
                    TraceWrapper.WriteMessageToLog(
                        traceSource, resourceManager, "IFdtTopology.MoveChild", dtmProxy.Name, TraceEventType.Information);
                }

                // As in InternalCreateChild, the destination parent's system tag is the part of
                // the path before the first '/'.
                destinationDtmProxy = GetDtmProxyBySystemTag(destinationchannelPath.Split('/')[0]);

                if (dtmProxy != null && destinationDtmProxy != null)
                {
                    // Only a channel whose ChannelPath equals the whole destination path is used;
                    // if none does, the DTM stays where it is and false is returned.
                    foreach (Internal.Fdt.Container.FdtChannelProxy fdtChannelProxy in destinationDtmProxy.Children)
                    {
                        if (fdtChannelProxy.ChannelPath.Equals(destinationchannelPath))
                        {
                            // Calls the MoveChild overload that takes a channel proxy and a DTM
                            // proxy, not the public string-based MoveChild in this file.
                            success = MoveChild(fdtChannelProxy, dtmProxy);
                            break;
                        }
                    }
                }
            }
            catch (ArgumentNullException ex)
            {
                TraceWrapper.WriteMessageToLog(
                    traceSource, resourceManager, "ArgumentNullException", ex.Message, TraceEventType.Warning);

                // Any ArgumentNullException raised in the try block becomes a logged warning and a
                // false result.
                success = false;
            }
            return success;
        }

        /// <summary>
        /// Queue adapter for MoveChild; it needs a two-element array, and non-string entries reach
        /// the typed overload as null.
        /// </summary>
        internal Object InternalMoveChild2(Object[] methodParameters)
        {
            String systemTag = methodParameters[0] as String;
            String destinationchannelPath = methodParameters[1] as String;

            return InternalMoveChild2(systemTag, destinationchannelPath);
        }

        /// <summary>
        /// internal GetParentNodes function
        /// </summary>
        /// <param name="systemTag">systemTag from requested DTM-instance</param>
        /// <returns>Xml-string with all direct parents</returns>
        public String InternalGetParentNodes(String systemTag)
        {
            // Always receives some XML string: the parent list of the DTM, or a document built
            // around a DtmParentList created with null arguments when the tag is empty or unknown.
            String returnXml;
            try
            {
                if (string.IsNullOrEmpty(systemTag))
                {
                    throw new System.ArgumentNullException("systemTag");
                }
                Internal.Fdt.Container.DtmProxy dtmProxy = GetDtmProxyBySystemTag(systemTag) as Internal.Fdt.Container.DtmProxy;
                if (dtmProxy == null)
                {
                    throw new System.ArgumentNullException("dtmProxy");
                }
                TraceWrapper.WriteMessageToLog(
                    traceSource,
                    resourceManager,
                    "IFdtTopology.GetParentNodes",
                    dtmProxy.Name,
                    TraceEventType.Information);

                // The DtmSystemTagListDocument is built from the resolved proxy and serialized
                // straight away; how parents are collected is left to that document type.
                returnXml = new DtmSystemTagListDocument(resourceManager, null, dtmProxy, null).ToString();
            }
            catch (ArgumentNullException ex)
            {
                TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException.GetParentNodes", ex.Message, TraceEventType.Error);
                // Missing and unknown tags take the same path, so the caller gets a well-formed
                // document in both cases rather than an exception or null.
                returnXml = new DtmSystemTagListDocument(resourceManager, null, new DtmParentList(resourceManager, null, null)).ToString();
            }
            return returnXml;
        }

        /// <summary>
        /// Queue adapter for GetParentNodes; the first array entry is read as the system tag, and a
        /// non-string becomes null, which yields the fallback document.
        /// </summary>
        internal Object InternalGetParentNodes(Object[] methodParameters)
        {
            String systemTag = methodParameters[0] as String;

            return InternalGetParentNodes(systemTag);
        }
        #endregion IFdtTopology
        #endregion Methods
    }
}
