/*
 * Wraps calls from the container into the COM interfaces of DTMs and their channels, and declares
 * Win32 message-wait helpers. The communication and persistence methods share one pattern: check
 * the argument, log the start, ask the proxy's StateMachine whether the FDT method may run now,
 * call the interface found on EncapsulatedObject, and log any exception the DTM throws. The three
 * persistence methods also let the StateMachine change state after a successful call, and that
 * result becomes their return value. An ArgumentNullException raised for a missing argument or
 * interface is caught at the end of each method and logged, so the caller gets false or an empty
 * string. PersistXXXSave fills the DTM's DtmInternalData with a new container, which
 * PersistXXXLoad later reads back as a stream or property bag.
 */
namespace Syritia.Internal.Fdt.Container
{
    using System;
    using System.Diagnostics;
    using System.Runtime.InteropServices;

    using Syritia.Fdt.Container;
    using Syritia.Fdt.Container.XmlWrapper;
    using Syritia.Internal.Fdt.Container.Manager;
    using Jigfdt.COMInterop;
    using Jigfdt.Fdt100;
    using Jigfdt.FdtFa;

    /// <summary>
    /// Some helper methods
    /// </summary>
    public static partial class FdtMethodWrapper
    {
        #region IFdtCommunication

        #region public

        /// <summary>
        /// Returns a string that contains a list of other communication protocols the
        /// DTM supports for the communication channel connection to the device.
        /// </summary>
        /// <param name="fdtChannelProxy">Fdt channel proxy</param>
        /// <returns>e.g. PROFIBUS PA;FF-1;FF-2;...</returns>
        public static string FdtCommunicationGetSupportedProtocols(FdtChannelProxy fdtChannelProxy)
        {
            // Stays empty on a null proxy, a refused state, a missing interface or a throwing DTM.
            // Only a successful DTM call replaces it, and the value that call returns may itself
            // be null.
            string returnValue = string.Empty;
            try
            {
                #region Get the FDT channel

                // Checked before logging, because the start log reads ResourceManager and Name
                // from the proxy.
                if (fdtChannelProxy == null)
                {
                    throw new ArgumentNullException("fdtChannelProxy");
                }

                #endregion

                #region Log start event

                TraceWrapper.WriteMessageToLog(FdtMethodWrapper.traceSource, fdtChannelProxy.ResourceManager, "FdtMethodWrapper.FdtCommunicationGetSupportedProtocols", fdtChannelProxy.Name, TraceEventType.Information);

                #endregion

                #region Get the FDT communication interface

                // The StateMachine decides from the current DTM state whether this call is
                // allowed. If it is not, only the state is logged and the empty string is
                // returned. Unlike the persistence methods, a successful call here is not followed
                // by a state change.
                if (fdtChannelProxy.StateMachine.CanExecuteMethod(FdtMethod.FdtCommunication_GetSupportedProtocols))
                {
                    // The channel's wrapped COM object must implement IFdtCommunication itself. If
                    // it does not, this is handled like a null argument and ends in the outer
                    // catch with an empty result.
                    IFdtCommunication fdtCommunication = fdtChannelProxy.EncapsulatedObject as IFdtCommunication;
                    if (fdtCommunication == null)
                    {
                        throw new ArgumentNullException("fdtCommunication");
                    }

                    #region Get the FDT communication interface

                    try
                    {
                        // The DTM's string is returned unchanged, for example "PROFIBUS
                        // PA;FF-1;FF-2".
                        returnValue = fdtCommunication.GetSupportedProtocols();
                    }
                    catch (Exception ex)
                    {
                        TraceWrapper.WriteMessageToLog(FdtMethodWrapper.traceSource, fdtChannelProxy.ResourceManager, "Error.FdtCommunicationGetSupportedProtocols.DtmThrowException", ex.Message, TraceEventType.Error);
                        // Resetting to empty means the failure check in the finally block reports
                        // a throwing DTM the same way as a DTM that returned nothing.
                        returnValue = string.Empty;
                    }
                    finally
                    {
                        // Runs on both the normal path and the exception path. A null result is
                        // logged as a failure but is still returned as null, while an empty result
                        // is returned as empty.
                        if (returnValue == null || returnValue == string.Empty)
                        {
                            TraceWrapper.WriteMessageToLog(FdtMethodWrapper.traceSource, fdtChannelProxy.ResourceManager, "Error.FdtCommunicationGetSupportedProtocols.Failed", TraceEventType.Error);
                        }
                    }

                    #endregion
                }
                else
                {
                    TraceWrapper.WriteMessageToLog(FdtMethodWrapper.traceSource, fdtChannelProxy.ResourceManager, "Error.IFdtCommunication.DisconnectRequest.FailedBecausOfWrongState", fdtChannelProxy.StateMachine.DtmState.ToString(), TraceEventType.Error);
                }

                #endregion
            }
            catch (ArgumentNullException ex)
            {
                // No resource manager is passed, since the proxy itself may be the null argument.
                TraceWrapper.WriteMessageToLog(FdtMethodWrapper.traceSource, null, "ArgumentNullException.FdtCommunicationGetSupportedProtocols", ex.Message, TraceEventType.Error);
            }

            return returnValue;
        }

        #endregion public

        #endregion IFdtCommunication

        #region IFdtEvents

        #region public

        /// <summary>
        /// Informs the parent DTM that the parameters of a child DTM have been changed
        /// </summary>
        /// <param name="dtmProxy">Child DTM proxy object</param>
        public static void FdtEventsChildParameterChanged(DtmProxy dtmProxy)
        {
            try
            {
                // If the parent is not a DtmProxy, or there is no parent, the cast gives null and
                // the method does nothing.
                DtmProxy parentDtmProxy = dtmProxy.ParentDtm as DtmProxy;
                // The event goes only to a parent that is a DTM node; for any other node type
                // nothing is called or logged. No StateMachine check is made before this call.
                if (parentDtmProxy != null && parentDtmProxy.GetNodeType() == NodeType.Dtm)
                {
                    bool callDtmOK = true;
                    if (parentDtmProxy.EncapsulatedObject == null)
                    {
                        // A parent whose COM object does not exist yet is first handed to
                        // InitializePathToDtm. If the parent still offers no IFdtEvents
                        // afterwards, the throw below ends the call with a log entry.
                        InitializePathToDtm(parentDtmProxy);
                    }

                    IFdtEvents fdtEvents = parentDtmProxy.EncapsulatedObject as IFdtEvents;
                    if (fdtEvents == null)
                    {
                        throw new ArgumentNullException("fdtEvents");
                    }

                    try
                    {
                        // The parent learns which child changed only through the child's SystemTag
                        // string.
                        fdtEvents.OnChildParameterChanged(dtmProxy.SystemTag);
                    }
                    catch (Exception ex)
                    {
                        TraceWrapper.WriteMessageToLog(FdtMethodWrapper.traceSource, dtmProxy.ResourceManager, "Error.FdtEventsChildParameterChanged.DtmThrowException", ex.Message, TraceEventType.Error);
                        // callDtmOK is cleared only here, so the finally block writes its summary
                        // failure entry exactly when the DTM threw.
                        callDtmOK = false;
                    }
                    finally
                    {
                        if (!callDtmOK)
                        {
                            TraceWrapper.WriteMessageToLog(FdtMethodWrapper.traceSource, dtmProxy.ResourceManager, "Error.FdtEventsChildParameterChanged.Failed", TraceEventType.Error);
                        }
                    }
                }
            }
            catch (ArgumentNullException ex)
            {
                TraceWrapper.WriteMessageToLog(FdtMethodWrapper.traceSource, null, "ArgumentNullException.FdtEventsChildParameterChanged", ex.Message, TraceEventType.Error);
            }
        }

        #endregion public

        #endregion IFdtEvents

        #region IPersistXXX

        #region public

        #region InitNew

        /// <summary>
        /// All Jigfdt.COMInterop.UCOMPersistPropertyBag,
        /// Jigfdt.COMInterop.UCOMPersistStreamInit, DtmProxy share this code.
        /// </summary>
        /// <param name="dtmProxy">dtm proxy object</param>
        /// <returns>true if no errors, otherwise false</returns>
        public static bool PersistXXXInitNew(DtmProxy dtmProxy)
        {
            // Stays false unless the state check passes, the DTM call succeeds and the
            // StateMachine accepts the state change.
            bool returnValue = false;
            try
            {
                #region Check parameter

                if (dtmProxy == null)
                {
                    throw new ArgumentNullException("dtmProxy");
                }

                #endregion

                #region Log start event

                TraceWrapper.WriteMessageToLog(FdtMethodWrapper.traceSource, dtmProxy.ResourceManager, "FdtMethodWrapper.PersistXXXInitNew", dtmProxy.Name, TraceEventType.Information);

                #endregion

                #region Initialize an empty DTM with default values

                // If the StateMachine refuses InitNew in the current state, only that state is
                // logged and false is returned; the DTM is not touched.
                if (dtmProxy.StateMachine.CanExecuteMethod(FdtMethod.IPersistXXX_InitNew))
                {
                    #region IPersistPropertyBag.InitNew

                    bool callDtmOK = true;
                    // InitNew tries the property-bag interface first and the stream interface
                    // second. Load and Save check them the other way round, so a DTM implementing
                    // both is initialised through its property bag but loaded and saved through
                    // its stream.
                    UCOMIPersistPropertyBag uComIPersistPropertyBag = dtmProxy.EncapsulatedObject as UCOMIPersistPropertyBag;
                    if (uComIPersistPropertyBag != null)
                    {
                        try
                        {
                            uComIPersistPropertyBag.InitNew();
                        }
                        catch (Exception ex)
                        {
                            TraceWrapper.WriteMessageToLog(FdtMethodWrapper.traceSource, dtmProxy.ResourceManager, "Error.PersistXXXInitNew.DtmThrowException", ex.Message, TraceEventType.Error);
                            callDtmOK = false;
                        }
                        finally
                        {
                            if (callDtmOK)
                            {
                                // The StateMachine's answer for the transition after InitNew
                                // becomes the result, so a DTM call that succeeded can still yield
                                // false.
                                returnValue = dtmProxy.StateMachine.ChangeStateAfterMethodCall(FdtMethod.IPersistXXX_InitNew);
                            }
                            else
                            {
                                TraceWrapper.WriteMessageToLog(FdtMethodWrapper.traceSource, dtmProxy.ResourceManager, "Error.PersistXXXInitNew.Failed", TraceEventType.Error);
                            }
                        }
                    }
                    else
                    {
                        #region IPersistStreamInit.InitNew

                        // Reached when the object is not a property-bag persister, including when
                        // EncapsulatedObject is null. If it is not a stream persister either, the
                        // throw goes to the outer catch and false is returned.
                        UCOMIPersistStreamInit uComIPersistStreamInit = dtmProxy.EncapsulatedObject as UCOMIPersistStreamInit;
                        if (uComIPersistStreamInit == null)
                        {
                            throw new ArgumentNullException("uComIPersistStreamInit");
                        }

                        try
                        {
                            uComIPersistStreamInit.InitNew();
                        }
                        catch (Exception ex)
                        {
                            TraceWrapper.WriteMessageToLog(FdtMethodWrapper.traceSource, dtmProxy.ResourceManager, "Error.PersistXXXInitNew.DtmThrowException", ex.Message, TraceEventType.Error);
                            callDtmOK = false;
                        }
                        finally
                        {
                            if (callDtmOK)
                            {
                                returnValue = dtmProxy.StateMachine.ChangeStateAfterMethodCall(FdtMethod.IPersistXXX_InitNew);
                            }
                            else
                            {
                                TraceWrapper.WriteMessageToLog(FdtMethodWrapper.traceSource, dtmProxy.ResourceManager, "Error.PersistXXXInitNew.Failed", TraceEventType.Error);
                            }
                        }

                        #endregion
                    }

                    #endregion
                }
                else
                {
                    TraceWrapper.WriteMessageToLog(FdtMethodWrapper.traceSource, dtmProxy.ResourceManager, "Error.PersistXXXInitNew.FailedBecausOfWrongState", dtmProxy.StateMachine.DtmState.ToString(), TraceEventType.Error);
                }

                #endregion
            }
            catch (ArgumentNullException ex)
            {
                TraceWrapper.WriteMessageToLog(FdtMethodWrapper.traceSource, null, "ArgumentNullException.PersistXXXInitNew", ex.Message, TraceEventType.Error);
            }

            return returnValue;
        }

        #endregion InitNew

        #region Load

        /// <summary>
        /// All Jigfdt.COMInterop.UCOMPersistPropertyBag,
        /// Jigfdt.COMInterop.UCOMPersistStreamInit, DtmProxy share this code.
        /// </summary>
        /// <param name="dtmProxy">dtm proxy object</param>
        /// <returns>is true if no errors, otherwise false</returns>
        public static bool PersistXXXLoad(DtmProxy dtmProxy)
        {
            // errorLog is never assigned anything else, so the property-bag Load below always
            // receives a null error log.
            UCOMIErrorLog errorLog = null;
            bool returnValue = false;
            errorLog = null;
            try
            {
                #region Check parameter

                if (dtmProxy == null)
                {
                    throw new ArgumentNullException("dtmProxy");
                }

                #endregion

                #region Log start event

                TraceWrapper.WriteMessageToLog(FdtMethodWrapper.traceSource, dtmProxy.ResourceManager, "FdtMethodWrapper.PersistXXXLoad", dtmProxy.Name, TraceEventType.Information);

                #endregion

                #region Dtm is in the correct state

                // When the state does not allow loading, only the current state is logged and
                // false is returned; DtmInternalData is not read.
                if (dtmProxy.StateMachine.CanExecuteMethod(FdtMethod.IPersistXXX_Load))
                {
                    // Unlike InitNew, a null EncapsulatedObject gets its own log message here
                    // instead of reaching a throw.
                    if (dtmProxy.EncapsulatedObject != null)
                    {
                        #region IPersistStreamInit.Load

                        UCOMIPersistStreamInit uComIPersistStreamInit = dtmProxy.EncapsulatedObject as UCOMIPersistStreamInit;
                        if (uComIPersistStreamInit != null)
                        {
                            // Reads as a stream the same DtmInternalData that PersistXXXSave fills
                            // with a new PersistenceContainer. A null value is handled as a
                            // missing argument and ends in the outer catch.
                            UCOMIStream uComStream = dtmProxy.DtmInternalData;
                            if (uComStream == null)
                            {
                                throw new ArgumentNullException("uComIStream");
                            }

                            bool callDtmOK = true;
                            try
                            {
                                // set all read positions to the beginning of the stream
                                // (by using this extension you can avoid the ...pStm->Read...
                                // of the NTL_DeviceDtm)
                                uComStream.Seek(0, 0, IntPtr.Zero);

                                // load data from the data stream into the object
                                uComIPersistStreamInit.Load(uComStream);
                            }
                            catch (Exception ex)
                            {
                                TraceWrapper.WriteMessageToLog(FdtMethodWrapper.traceSource, dtmProxy.ResourceManager, "Error.PersistXXXLoad.DtmThrowException", ex.Message, TraceEventType.Error);
                                callDtmOK = false;
                            }
                            finally
                            {
                                if (callDtmOK)
                                {
                                    // The result is true only if the DTM read the stream without
                                    // throwing and the StateMachine then accepts the transition
                                    // after Load.
                                    returnValue = dtmProxy.StateMachine.ChangeStateAfterMethodCall(FdtMethod.IPersistXXX_Load);
                                }
                                else
                                {
                                    TraceWrapper.WriteMessageToLog(FdtMethodWrapper.traceSource, dtmProxy.ResourceManager, "Error.PersistXXXLoad.Failed", TraceEventType.Error);
                                }
                            }
                        }
                        else
                        {
                            #region IPersistPropertyBag.Load

                            // If the object implements neither persistence interface, neither
                            // branch runs: nothing is called, nothing is logged and false is
                            // returned.
                            UCOMIPersistPropertyBag uComIPersistPropertyBag = dtmProxy.EncapsulatedObject as UCOMIPersistPropertyBag;
                            if (uComIPersistPropertyBag != null)
                            {
                                // Here the same DtmInternalData is taken as a property bag instead
                                // of a stream.
                                UCOMIPropertyBag uComIPropertyBag = dtmProxy.DtmInternalData;
                                if (uComIPropertyBag == null)
                                {
                                    throw new ArgumentNullException("uComIPropertyBag");
                                }

                                bool callDtmOK = true;
                                try
                                {
                                    // load the data
                                    uComIPersistPropertyBag.Load(uComIPropertyBag, errorLog);
                                }
                                catch (Exception ex)
                                {
                                    TraceWrapper.WriteMessageToLog(FdtMethodWrapper.traceSource, dtmProxy.ResourceManager, "Error.PersistXXXLoad.DtmThrowException", ex.Message, TraceEventType.Error);
                                    callDtmOK = false;
                                }
                                finally
                                {
                                    if (callDtmOK)
                                    {
                                        returnValue = dtmProxy.StateMachine.ChangeStateAfterMethodCall(FdtMethod.IPersistXXX_Load);
                                    }
                                    else
                                    {
                                        TraceWrapper.WriteMessageToLog(FdtMethodWrapper.traceSource, dtmProxy.ResourceManager, "Error.PersistXXXLoad.Failed", TraceEventType.Error);
                                    }
                                }
                            }

                            #endregion
                        }

                        #endregion
                    }
                    else
                    {
                        // A null wrapped object is reported with a fixed text rather than through
                        // an exception.
                        TraceWrapper.WriteMessageToLog(FdtMethodWrapper.traceSource, dtmProxy.ResourceManager, "Error.PersistXXXLoad.Failed", "EncapsulatedObject is null", TraceEventType.Error);
                    }
                }
                else
                {
                    TraceWrapper.WriteMessageToLog(FdtMethodWrapper.traceSource, dtmProxy.ResourceManager, "Error.IPersistXXX.Load.FailedBecausOfWrongState", dtmProxy.StateMachine.DtmState.ToString(), TraceEventType.Error);
                }

                #endregion
            }
            catch (ArgumentNullException ex)
            {
                TraceWrapper.WriteMessageToLog(FdtMethodWrapper.traceSource, null, "ArgumentNullException.PersistXXXLoad", ex.Message, TraceEventType.Error);
            }

            return returnValue;
        }

        #endregion Load

        #region Save

        /// <summary>
        /// All Jigfdt.COMInterop.UCOMPersistPropertyBag,
        /// Jigfdt.COMInterop.UCOMPersistStreamInit, DtmProxy share this code.
        /// </summary>
        /// <param name="dtmProxy">dtm proxy object</param>
        /// <param name="clearDirty">clear dirty</param>
        /// <param name="saveAllProperties">save all properties</param>
        /// <returns>true if no errors, otherwise false</returns>
        public static bool PersistXXXSave(DtmProxy dtmProxy, bool clearDirty, bool saveAllProperties)
        {
            // Stays false on every path except a DTM save without exception followed by a
            // StateMachine transition that reports true.
            bool returnValue = false;
            try
            {
                #region Check parameter

                if (dtmProxy == null)
                {
                    throw new ArgumentNullException("dtmProxy");
                }

                #endregion

                #region Check state

                // Only past this check is the container's IsSaving flag raised. It stays raised
                // for the DTM call and is lowered after both branches.
                if (dtmProxy.StateMachine.CanExecuteMethod(FdtMethod.IPersistXXX_Save))
                {
                    #region Set saving flag

                    ((Syritia.Fdt.Container.SyritiaFdtContainer)dtmProxy.SyritiaFdtContainer).IsSaving = true;

                    #endregion
                    #region Initialize the Jigfdt.COMInterop.UCOMIStream or Jigfdt.COMInterop.UCOMIPropertyBag

                    // Each save replaces whatever DtmInternalData held with a new
                    // PersistenceContainer built from the DTM's resource manager and the
                    // container's MethodExecutionManager. The DTM therefore writes into that new
                    // container, whichever interface it uses. The container is created even when
                    // EncapsulatedObject is null.
                    dtmProxy.DtmInternalData = new PersistenceContainer(dtmProxy.ResourceManager, ((Syritia.Fdt.Container.SyritiaFdtContainer)dtmProxy.SyritiaFdtContainer).MethodExecutionManager);
                    // Looked up before the null check below; for a null object the cast simply
                    // yields null.
                    UCOMIPersistStreamInit uComIPersistStreamInit = dtmProxy.EncapsulatedObject as UCOMIPersistStreamInit;

                    #endregion

                    if (dtmProxy.EncapsulatedObject != null)
                    {
                        #region IPersistStreamInit.Save

                        if (uComIPersistStreamInit != null)
                        {
                            // The new container is read back as a stream; a null result is handled
                            // as a missing argument.
                            UCOMIStream uComStream = dtmProxy.DtmInternalData;
                            if (uComStream == null)
                            {
                                throw new ArgumentNullException("uComIStream");
                            }

                            // Cleared before the DTM writes, so the flag stays false even if Save
                            // then throws. The clearDirty argument is passed through to the DTM
                            // unchanged.
                            dtmProxy.DtmInternalDataIsDirty = false;
                            bool callDtmOK = true;
                            try
                            {
                                // save data to the data stream
                                uComIPersistStreamInit.Save(uComStream, clearDirty);
                            }
                            catch (Exception ex)
                            {
                                TraceWrapper.WriteMessageToLog(FdtMethodWrapper.traceSource, dtmProxy.ResourceManager, "Error.PersistXXXSave.DtmThrowException", ex.Message, TraceEventType.Error);
                                callDtmOK = false;
                            }
                            finally
                            {
                                if (callDtmOK)
                                {
                                    // Returns what the StateMachine reports for the transition
                                    // after Save.
                                    returnValue = dtmProxy.StateMachine.ChangeStateAfterMethodCall(FdtMethod.IPersistXXX_Save);
                                }
                                else
                                {
                                    TraceWrapper.WriteMessageToLog(FdtMethodWrapper.traceSource, dtmProxy.ResourceManager, "Error.PersistXXXSave.Failed", TraceEventType.Error);
                                }
                            }
                        }
                        else
                        {
                            #region IPersistPropertyBag.Save

                            // The property bag is the only other format accepted. An object
                            // implementing neither interface makes this throw end the call in the
                            // outer catch, which returns false.
                            UCOMIPersistPropertyBag uComIPersistPropertyBag = dtmProxy.EncapsulatedObject as UCOMIPersistPropertyBag;
                            if (uComIPersistPropertyBag == null)
                            {
                                throw new ArgumentNullException("uComIPersistPropertyBag");
                            }
                            // The same new container is taken as a property bag, which also
                            // receives the saveAllProperties argument.
                            UCOMIPropertyBag uComIPropertyBag = dtmProxy.DtmInternalData;
                            if (uComIPropertyBag == null)
                            {
                                throw new ArgumentNullException("uComIPropertyBag");
                            }

                            dtmProxy.DtmInternalDataIsDirty = false;
                            bool callDtmOK = true;
                            try
                            {
                                // save data
                                uComIPersistPropertyBag.Save(uComIPropertyBag, clearDirty, saveAllProperties);
                            }
                            catch (Exception ex)
                            {
                                TraceWrapper.WriteMessageToLog(FdtMethodWrapper.traceSource, dtmProxy.ResourceManager, "Error.PersistXXXSave.DtmThrowException", ex.Message, TraceEventType.Error);
                                callDtmOK = false;
                            }
                            finally
                            {
                                if (callDtmOK)
                                {
                                    // As in the stream branch, the transition result decides the
                                    // return value.
                                    returnValue = dtmProxy.StateMachine.ChangeStateAfterMethodCall(FdtMethod.IPersistXXX_Save);
                                }
                                else
                                {
                                    TraceWrapper.WriteMessageToLog(FdtMethodWrapper.traceSource, dtmProxy.ResourceManager, "Error.PersistXXXSave.Failed", TraceEventType.Error);
                                }
                            }

                            #endregion
                        }

                        #endregion
                    }
                    else
                    {
                        // Logged without a resource manager, unlike the other entries in this
                        // method.
                        TraceWrapper.WriteMessageToLog(FdtMethodWrapper.traceSource, null, "Error.PersistXXXSave.Failed", "EncapsulatedObject is null", TraceEventType.Error);
                    }

                    #region Set saving flag

                    ((Syritia.Fdt.Container.SyritiaFdtContainer)dtmProxy.SyritiaFdtContainer).IsSaving = false;

                    #endregion
                }
                else
                {
                    // In a refused state no container is created and no flag is changed; only the
                    // state is logged.
                    TraceWrapper.WriteMessageToLog(FdtMethodWrapper.traceSource, dtmProxy.ResourceManager, "Error.IPersistXXX.Saved.FailedBecausOfWrongState", dtmProxy.StateMachine.DtmState.ToString(), TraceEventType.Error);
                }

                #endregion
            }
            catch (ArgumentNullException ex)
            {
                TraceWrapper.WriteMessageToLog(FdtMethodWrapper.traceSource, null, "ArgumentNullException.PersistXXXSave", ex.Message, TraceEventType.Error);
            }

            // True only when the DTM saved without throwing and the StateMachine accepted the
            // transition.
            return returnValue;
        }

        #endregion Save

        #endregion public

        #endregion IPersistXXX

        #region Support

        #region private/protected

        #region Fields

        /// <summary>
        /// Trace source for this class
        /// </summary>
        private static readonly TraceSource traceSource = new TraceSource("Syritia.Fdt.Container", SourceLevels.Error);

        /// <summary>
        /// Parameters for FdtChannelCreate method call
        /// </summary>
        private struct createChannelInfo
        {
            /// <summary>
            /// bus category
            /// </summary>
            public System.Collections.Generic.List<IBusCategory> busCat;

            /// <summary>
            /// channel type inforamtion
            /// </summary>
            public FdtChannelTypeInformation channelTypeInfo;

            /// <summary>
            /// set bool isCommunicationChannel
            /// </summary>
            public bool isCommunicationChannel;
        }
        #endregion

        /// <summary>
        /// Definition of Delegate
        /// </summary>
        /// <param name="dtmProcessImageFunctionality">Dtm process image functionality</param>
        /// <returns>True means OK</returns>
        public delegate bool DelegateIDtmProcessImageCall(IDtmProcessImage dtmProcessImageFunctionality);

        /// <summary>
        /// For referencing MsgWait*-Functions from unmanaged Windows DLLs
        /// </summary>
        internal class NativeMethods
        {
            /// <summary>
            /// The state of the specified object is signaled.
            /// </summary>
            public const int WAIT_OBJECT_0 = 0x00000000;

            /// <summary>
            /// If the function fails, the return value is WAIT_FAILED.
            /// </summary>
            public const int WAIT_FAILED = -1;

            /// <summary>
            /// Windows CE only: The time-out interval elapsed, and the object's state is
            /// nonsignaled.
            /// </summary>
            public const int WAIT_TIMEOUT = 0x00000102;

            /// <summary>
            /// Flag and mask arguments for the wait and message functions below. For PeekMessage,
            /// PM_REMOVE takes the message off the queue and PM_NOREMOVE leaves it there.
            /// </summary>
            public const int MWMO_WAITALL = 0x0001;
            public const int MWMO_INPUTAVAILABLE = 0x0004;
            public const int INFINITE = -1;

            public const int WM_USER = 0x0400;
            public const int QS_ALLEVENTS = 0x00BF;
            public const int QS_ALLINPUT = 0x04FF;
            public const int QS_ALLPOSTMESSAGE = 0x0100;
            public const int PM_NOREMOVE = 0x0000;
            public const int PM_REMOVE = 0x0001;

            /// <summary>
            /// SizeParamIndex = 0 tells the marshaller that nCount gives the length of the handle
            /// array. ExactSpelling binds exactly this entry name, with no character-set suffix
            /// added.
            /// </summary>
            [DllImport("user32.dll", EntryPoint = "MsgWaitForMultipleObjects", CharSet = CharSet.Auto, ExactSpelling = true)]
            public static extern System.Int32 MsgWaitForMultipleObjects([In] System.Int32 nCount, [In, MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0)] IntPtr[] pHandles, [In] System.Boolean fWaitAll, [In] System.Int32 dwMilliseconds, [In] System.Int32 dwWakeMask);

            /// <summary>
            /// Waits for posted window messages; where there is no Win32 message queue (Mono on
            /// Linux) it only lets a short time pass and answers WAIT_TIMEOUT.
            /// </summary>
            public static System.Int32 MsgWaitForMultipleObjectsEx(System.Int32 nCount, IntPtr[] pHandles, System.Int32 dwMilliseconds, System.Int32 dwWakeMask, System.Int32 dwFlags)
            {
                // Only on an NT-family Windows platform is the user32 function called. Elsewhere
                // the call is simulated by the sleep below.
                if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                {
                    return MsgWaitForMultipleObjectsExNative(nCount, pHandles, dwMilliseconds, dwWakeMask, dwFlags);
                }
                // Caps the pause at 50 ms: a 1000 ms request sleeps 50 ms, while a 20 ms request
                // sleeps 20 ms.
                System.Threading.Thread.Sleep(Math.Min(dwMilliseconds, 50));
                // 258 is 0x102, the WAIT_TIMEOUT value above, so callers see a timeout rather than
                // a signalled handle or a waiting message.
                return 258;
            }

            /// <summary>
            /// Private, so callers reach it only through the platform check in
            /// MsgWaitForMultipleObjectsEx.
            /// </summary>
            [DllImport("user32.dll", EntryPoint = "MsgWaitForMultipleObjectsEx", CharSet = CharSet.Auto, ExactSpelling = true)]
            private static extern System.Int32 MsgWaitForMultipleObjectsExNative([In] System.Int32 nCount, [In, MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0)] IntPtr[] pHandles, [In] System.Int32 dwMilliseconds, [In] System.Int32 dwWakeMask, [In] System.Int32 dwFlags);

            /// <summary>
            /// Returns the calling thread's last Win32 error code as a signed 32-bit value.
            /// </summary>
            [DllImport("kernel32.dll", EntryPoint = "GetLastError", CharSet = CharSet.Auto, ExactSpelling = true)]
            public static extern System.Int32 GetLastError();

            /// <summary>
            /// Returns the calling thread's pseudo handle, typed here as a 32-bit integer.
            /// </summary>
            [DllImport("kernel32.dll", EntryPoint = "GetCurrentThread", CharSet = CharSet.Auto, ExactSpelling = true)]
            public static extern System.Int32 GetCurrentThread();

            /// <summary>
            /// Sends a message taken from the queue to its window procedure; the MSG is passed by
            /// reference.
            /// </summary>
            [DllImport("user32.dll", EntryPoint = "DispatchMessage", CharSet = CharSet.Auto)]
            public static extern System.Int32 DispatchMessage([In] ref MSG lpMsg);

            /// <summary>
            /// Marked In and Out so that the native call fills the caller's MSG. wRemoveMsg takes
            /// PM_REMOVE or PM_NOREMOVE.
            /// </summary>
            [DllImport("user32.dll", EntryPoint = "PeekMessage", CharSet = CharSet.Auto)]
            public static extern System.Boolean PeekMessage([In, Out] ref MSG lpMsg, [In] System.IntPtr hWnd, [In] System.Int32 wMsgFilterMin, [In] System.Int32 wMsgFilterMax, [In] System.Int32 wRemoveMsg);

            /// <summary>
            /// Unlike PeekMessage, GetMessage waits until a message matching the filter is
            /// available before it fills the MSG.
            /// </summary>
            [DllImport("user32.dll", EntryPoint = "GetMessage", CharSet = CharSet.Auto)]
            public static extern System.Boolean GetMessage([In, Out] ref MSG lpMsg, [In] System.IntPtr hWnd, [In] System.Int32 wMsgFilterMin, [In] System.Int32 wMsgFilterMax);

            /// <summary>
            /// The MSG is passed by reference to native code, so the field order and types must
            /// match the native message layout. The point field is split into pt_x and pt_y for
            /// that reason, and reordering the fields would corrupt the marshalled data.
            /// </summary>
            public struct MSG
            {
                public IntPtr hwnd;
                public int message;
                public IntPtr wParam;
                public IntPtr lParam;
                public int time;
                public int pt_x;
                public int pt_y;
            }
        }

        #endregion

        #endregion
    }
}
