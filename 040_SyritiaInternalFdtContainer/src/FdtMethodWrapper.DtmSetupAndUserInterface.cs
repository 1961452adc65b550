/*
 * Wraps FDT calls on a DTM for communication setup, documentation, language, system label, ActiveX
 * controls and application start and exit, and each call takes the same path through its DtmProxy.
 * A method checks its arguments, logs the call, asks the proxy's StateMachine whether the
 * FdtMethod is allowed in the current DtmState, then casts EncapsulatedObject to the FDT interface
 * it needs. The FDT call runs inside a try that turns any exception into a logged failure.
 * ArgumentNullException is used as an early exit for a missing proxy, argument or interface and is
 * caught at the end of the method, so callers get false, null or an empty string instead of an
 * exception.
 */
namespace Syritia.Internal.Fdt.Container
{
    using Syritia.Fdt.Container;

    using System;
    using System.Diagnostics;
    using System.Globalization;
    using System.Resources;
    using System.Runtime.InteropServices;
    using System.Threading;
    using Syritia.Internal.Fdt.Container.XmlWrapper;
    using Syritia.Fdt.Container.XmlWrapper;

    using Jigfdt.Fdt100;

    using IDtmActiveXInformation = Jigfdt.Fdt100.IDtmActiveXInformation;
    using IDtmActiveXControl = Jigfdt.Fdt100.IDtmActiveXControl;
    using IDtm = Jigfdt.Fdt100.IDtm;
    using IDtmDocumentation = Jigfdt.Fdt100.IDtmDocumentation;

    /// <summary>
    /// The Fdt Method Wrapper (FMW) implementation.
    ///
    /// The methods of the class "FdtMethodWrapper" implements the top layer of the FMW, which encapsulates
    /// the FDT function calls in methods such as:
    /// <c>DtmSetCommunication</c>,
    /// <c>DtmGetDocumentation</c>,
    /// <c>DtmSetLanguage</c>,
    /// <c>Dtm2Environment2</c>,
    /// <c>Dtm2SetSystemGuiLabel</c>,
    /// <c>DtmActiveXControlInit</c>,
    /// <c>DtmActiveXControlPrepareToRelease</c>,
    /// <c>DtmActiveXInformationGetActiveXGuid</c>,
    /// <c>DtmActiveXInformationGetActiveXProgId</c>,
    /// <c>DtmApplicationExitApplication</c> and
    /// <c>DtmApplicationStartApplication</c>.
    ///
    /// Each of these methods checks if the corresponding FDT function call is allowed in the
    /// current DtmState (by using the StateMachine) and encapsulates the call to this FDT function
    /// in an appropriate .Net wrapping method.
    /// </summary>
    public static partial class FdtMethodWrapper
    {
        /// <summary>
        /// Invokes the IDtm::SetCommunication (9.2) method of the FDT interface.
        /// </summary>
        /// <param name="dtmProxy">The DtmProxy object which manages the respective host object of the DTM</param>
        /// <returns>True if the FDT function call was successful, otherwise false</returns>
        public static bool DtmSetCommunication(DtmProxy dtmProxy)
        {
            // Three flags make up the result. hasInvocationSucceeded holds the outcome of the last
            // SetCommunication call and stateChanged records whether the state machine accepted
            // the transition. result starts true and is cleared by any failed call in the channel
            // loop, so one failure among several matches is not hidden by a later success.
            bool hasInvocationSucceeded = false;
            bool stateChanged = false;
            bool result = true;
            try
            {
                if (dtmProxy == null)
                {
                    throw new ArgumentNullException("dtmProxy");
                }

                TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, "FdtMethodWrapper.DtmSetCommunication", dtmProxy.Name, TraceEventType.Information);
                
                // Check if the member function is allowed now
                if (dtmProxy.StateMachine.CanExecuteMethod(FdtMethod.SetCommunication) == true)
                {
                    // Change the state
                    stateChanged = dtmProxy.StateMachine.ChangeStateAfterMethodCall(FdtMethod.SetCommunication);

                    // The state has already been advanced above, before the DTM is reached, unlike
                    // in Environment2 and Init. A failure is undone by RestorePreviousState after
                    // both branches. This IDtm check runs in both branches, although the channel
                    // branch below replaces dtm with the object of the matching child.
                    IDtm dtm = dtmProxy.EncapsulatedObject as IDtm;
                    if (dtm == null)
                    {
                        throw new ArgumentNullException("dtm");
                    }

                    // Dtm is not connected to a Channel 
                    if (dtmProxy.ParentDtm == null)
                    {
                        // Without a parent DTM there is no channel, so SetCommunication receives
                        // null. A false return or an exception leaves hasInvocationSucceeded
                        // false, which triggers the rollback below. In this branch result stays
                        // true, so hasInvocationSucceeded alone decides the outcome.
                        try
                        {
                            hasInvocationSucceeded = dtm.SetCommunication(null);
                            if (hasInvocationSucceeded == false)
                            {
                                // The resource string is used as a composite format filled with
                                // the name, vendor and system tag of the proxy, in that order.
                                string formatString = dtmProxy.resourceManager.GetString("Error.IDtm.SetCommunication.Failed");
                                TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, string.Empty, string.Format(formatString, dtmProxy.Name, dtmProxy.Vendor, dtmProxy.SystemTag), TraceEventType.Error);
                            }
                        }
                        catch (Exception exception)
                        {
                            // Here the exception is logged at Critical level, while the same kind
                            // of failure in the channel branch is logged as Error.
                            TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, "Error.DtmThrowException", exception.Message, TraceEventType.Critical);
                            hasInvocationSucceeded = false;
                        }
                    }
                    else // Dtm is connected to a Channel 
                    {
                        // search the systemtag in all channels
                        foreach (FdtChannelProxy fdtChannelProxy in dtmProxy.ParentDtm.Children)
                        {
                            // The search walks every channel of the parent DTM and every DTM below
                            // each channel, and it matches by SystemTag rather than by object
                            // identity. The proxy whose object is called and whose online state is
                            // reported is the one found in the tree.
                            foreach (DtmProxy dtmSearchProxy in fdtChannelProxy.Children)
                            {
                                if (dtmProxy.SystemTag == dtmSearchProxy.SystemTag)
                                {
                                    // found dtm's systemTag 
                                    IFdtCommunication fdtCommunication = fdtChannelProxy.EncapsulatedObject as IFdtCommunication;
                                    // The object of the channel must implement IFdtCommunication.
                                    // If it does not, the exception leaves the search, lands in
                                    // the outer catch, and the method returns false.
                                    if (fdtCommunication == null)
                                    {
                                        throw new ArgumentNullException("fdtCommunication");
                                    }
                                    
                                    // dtm is reassigned to the object of the matching child, which
                                    // must implement IDtm. A mismatch ends in the outer catch in
                                    // the same way as the channel check above.
                                    dtm = dtmSearchProxy.EncapsulatedObject as IDtm;
                                    if (dtm == null)
                                    {
                                        throw new ArgumentNullException("dtm");
                                    }
                                    
                                    try
                                    {
                                        // The channel itself is handed to the DTM as its
                                        // communication partner.
                                        hasInvocationSucceeded = dtm.SetCommunication(fdtCommunication);
                                        if (hasInvocationSucceeded == false)
                                        {
                                            string formatString = dtmProxy.resourceManager.GetString("Error.IDtm.SetCommunication.Failed");
                                            TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, string.Empty, string.Format(formatString, dtmProxy.Name, dtmProxy.Vendor, dtmProxy.SystemTag), TraceEventType.Error);
                                        }
                                    }
                                    catch (Exception exception)
                                    {
                                        TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, "Error.DtmThrowException", exception.Message, TraceEventType.Error);
                                        hasInvocationSucceeded = false;
                                    }
                                    finally
                                    {                                        
                                        // result only ever goes from true to false, so any single
                                        // failed match makes the whole method fail. On success the
                                        // MenuManager of the container is told that this child DTM
                                        // is now online, with true as the new state.
                                        if (hasInvocationSucceeded == false)
                                        {
                                            result = false;
                                        }
                                        else
                                        {
                                            dtmSearchProxy.SyritiaFdtContainer.MenuManager.OnOnlineStateChanged(dtmSearchProxy, true);
                                        }
                                    }

                                    // break leaves only the inner loop, and the outer loop goes on
                                    // with the next channel. A system tag found under two channels
                                    // therefore gets SetCommunication twice:
                                    // hasInvocationSucceeded reflects the last call, and result
                                    // keeps any earlier failure. If no child matches at all,
                                    // hasInvocationSucceeded stays false and the state is rolled
                                    // back.
                                    break;
                                }
                            }
                        }
                    }

                    // The method was not successful => set the state to the former state
                    if ((stateChanged == true) && ((hasInvocationSucceeded == false) || (result == false)))
                    {
                        ((StateMachine)dtmProxy.StateMachine).RestorePreviousState();                   
                    }
                }
                else
                {
                    // When the state machine refuses, neither a state change nor a DTM call
                    // happens. The method returns false because stateChanged and
                    // hasInvocationSucceeded are still false.
                    TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, "Error.IDtm.SetCommunication.FailedBecausOfWrongState", dtmProxy.StateMachine.DtmState.ToString(), TraceEventType.Error);
                }
            }
            catch (ArgumentNullException exception)
            {
                // The resource manager is passed as null because dtmProxy itself may be the null
                // value that raised the exception.
                TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException.DtmSetCommunication", exception.Message, TraceEventType.Error);
            }

            // The non-short-circuit & combines three flags, and all must be true. For example, a
            // successful DTM call with stateChanged false yields false. In that case no rollback
            // happens, because the rollback requires stateChanged.
            return hasInvocationSucceeded & stateChanged & result;
        }

        /// <summary>
        /// Invokes the IDtmDocumentation this used as IDtmInformation::GetDocument (9.8) method on the FDT interface.
        /// </summary>
        /// <param name="dtmProxy">The DtmProxy object which manages the respective host object of the DTM</param>
        /// <returns>The documentation as XML-document</returns>
        public static string DtmGetDocumentation(DtmProxy dtmProxy, string functioncall)
        {
            // null survives only when an ArgumentNullException ends the method, or when the DTM
            // itself returns null. The wrong-state and exception paths set an empty string
            // instead, so a missing proxy or interface can be told apart from a refused or failed
            // call.
            string retVal = null;
            try
            {
                if (dtmProxy == null)
                {
                    throw new ArgumentNullException("dtmProxy");
                }

                TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, "FdtMethodWrapper.DtmGetDocumentation", dtmProxy.Name, TraceEventType.Information);
                
                // Check if the member function is allowed now
                if (dtmProxy.StateMachine.CanExecuteMethod(FdtMethod.GetDocumentation) == true)
                {
                    // A DTM that does not implement IDtmDocumentation goes to the outer catch, and
                    // the result stays null.
                    if (!(dtmProxy.EncapsulatedObject is IDtmDocumentation))
                    {
                        throw new ArgumentNullException("docdtm");
                    }

                    IDtmDocumentation docdtm = dtmProxy.EncapsulatedObject as IDtmDocumentation;
                    try
                    {
                        // functioncall is passed to the DTM without a null or empty check.
                        retVal = docdtm.GetDocumentation(functioncall);
                    }
                    
                    catch (Exception exception)
                    {       
                        TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, "Error.DtmThrowException", exception.Message, TraceEventType.Critical);
                        retVal = string.Empty;
                    }
                    finally
                    {
                        // The finally block logs a failure both for an exception, which has set
                        // the empty string, and for a DTM that returned null or empty. The value
                        // returned to the caller is not changed here.
                        if (string.IsNullOrEmpty(retVal))
                        {
                            TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, "Error.DtmGetDocumentation.Failed", TraceEventType.Error);
                        }
                    }
                }
                else
                {
                    retVal = string.Empty;
                    // A wrong state is logged at Information level and yields an empty string
                    // without calling the DTM.
                    TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, "Error.DtmGetDocumentation.FailedBecausOfWrongState", dtmProxy.StateMachine.DtmState.ToString(), TraceEventType.Information);
                }
            }
            catch (ArgumentNullException exception)
            {
                TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException.GetDocumentation", exception.Message, TraceEventType.Error);
            }

            return retVal;
        }

        /// <summary>
        /// Invokes the IDtm::SetLanguage (9.3) method of the FDT interface.
        /// </summary>
        /// <param name="dtmProxy">The DtmProxy object which manages the respective host object of the DTM</param>
        /// <returns>True if the FDT function call was successful, otherwise false</returns>
        public static bool DtmSetLanguage(DtmProxy dtmProxy)
        {
            // Only the DTM's return value sets this flag. No state transition follows SetLanguage,
            // so the StateMachine is consulted but never changed here.
            bool hasInvocationSucceeded = false;
            try
            {
                if (dtmProxy == null)
                {
                    throw new ArgumentNullException("dtmProxy");
                }
                
                TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, "FdtMethodWrapper.DtmSetLanguage", dtmProxy.Name, TraceEventType.Information);
                
                // Check if the member function is allowed now
                if (dtmProxy.StateMachine.CanExecuteMethod(FdtMethod.SetLanguage) == true)
                {
                    // The language comes from CurrentLanguageId of the container rather than from
                    // a parameter, so the DTM is set to whatever language the container currently
                    // uses. The id is formatted with InvariantCulture so the trace text does not
                    // depend on the thread's culture.
                    int languageId = dtmProxy.SyritiaFdtContainer.CurrentLanguageId;
                    TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, "FdtMethodWrapper.IDtm.SetLanguage.LanguageId", languageId.ToString(CultureInfo.InvariantCulture), TraceEventType.Information);

                    IDtm dtm = dtmProxy.EncapsulatedObject as IDtm;
                    if (dtm == null)
                    {
                        throw new ArgumentNullException("dtm");
                    }

                    try
                    {
                        hasInvocationSucceeded = dtm.SetLanguage(languageId);
                    }
                    catch (Exception exception)
                    {
                        TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, "Error.DtmThrowException", exception.Message, TraceEventType.Error);
                        hasInvocationSucceeded = false;
                    }

                    // A false return and an exception both arrive here and are logged as a
                    // warning. For an exception this comes on top of the error already logged in
                    // the catch.
                    if (hasInvocationSucceeded == false)
                    {
                        TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, "Error.IDtm.SetLanguage.Failed", TraceEventType.Warning);
                    }
                }
                else
                {
                    TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, "Error.IDtm.SetLanguage.FailedBecausOfWrongState", dtmProxy.StateMachine.DtmState.ToString(), TraceEventType.Error);
                }
            }
            catch (ArgumentNullException exception)
            {
                TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException.DtmSetLanguage", exception.Message, TraceEventType.Error);
            }

            // false covers a refused state, a missing IDtm, a false return and an exception alike,
            // and only the log tells them apart.
            return hasInvocationSucceeded;
        }

        /// <summary>
        /// Invokes the IDtm2::Environment2 (23.3.1.1.10) method of the FDT interface.
        /// </summary>
        /// <param name="dtmProxy">The DtmProxy object which manages the respective host object of the DTM</param>
        /// <returns>True if the FDT function call was successful, otherwise false</returns>
        public static bool Dtm2Environment2(DtmProxy dtmProxy)
        {
            // The state changes only after the DTM accepts the call, so a failed call needs no
            // rollback.
            bool hasInvocationSucceeded = false;
            bool stateChanged = false;
            try
            {
                if (dtmProxy == null)
                {
                    throw new ArgumentNullException("dtmProxy");
                }

                TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, "FdtMethodWrapper.Dtm2Environment2", dtmProxy.Name, TraceEventType.Information);
                
                // Check if the member function is allowed now
                if (dtmProxy.StateMachine.CanExecuteMethod(FdtMethod.Environment2) == true)
                {
                    IDtm2 dtm2 = dtmProxy.EncapsulatedObject as IDtm2;
                    if (dtm2 == null)
                    {
                        throw new ArgumentNullException("dtm2");
                    }

                    try
                    {
                        // The DTM receives its system tag, the container cast to IFdtContainer,
                        // and the FrameInfo of the container in one call. If the container does
                        // not implement IFdtContainer, the cast throws InvalidCastException inside
                        // this try, and the catch turns it into a failed call.
                        hasInvocationSucceeded = dtm2.Environment2(dtmProxy.SystemTag, (IFdtContainer)dtmProxy.SyritiaFdtContainer, dtmProxy.SyritiaFdtContainer.FrameInfo);
                    }
                    catch (Exception exception)
                    {
                        TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, "Error.DtmThrowException", exception.Message, TraceEventType.Error);
                        hasInvocationSucceeded = false;
                    }
                    finally
                    {
                        // Change the state
                        if (hasInvocationSucceeded == true)
                        {
                            // Although it sits in finally, the transition happens only when
                            // hasInvocationSucceeded is true, that is, when the DTM returned true
                            // and nothing threw.
                            stateChanged = dtmProxy.StateMachine.ChangeStateAfterMethodCall(FdtMethod.Environment2);
                        }
                        else
                        {
                            TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, "Error.Dtm2Environment2.Failed", TraceEventType.Error);
                        }
                    }
                }
                else
                {
                    TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, "Error.Dtm2Environment2.FailedBecausOfWrongState", dtmProxy.StateMachine.DtmState.ToString(), TraceEventType.Error);
                }
            }
            catch (ArgumentNullException exception)
            {
                TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException.Dtm2Environment2", exception.Message, TraceEventType.Error);
            }

            // Both flags must hold, so a DTM that accepted Environment2 while the state machine
            // refused the transition gives false.
            return hasInvocationSucceeded & stateChanged;
        }

        /// <summary>
        /// Invokes the IDtm2::SetSystemGuiLabel (23.3.1.1.11) method of the FDT interface.
        /// </summary>
        /// <param name="dtmProxy">The DtmProxy object which manages the respective host object of the DTM</param>
        /// <param name="systemGuiLabel">The Xml-DtmInfo representation of the systemGuilabel</param>
        /// <returns>True if the FDT function call was successful, otherwise false</returns>
        public static bool Dtm2SetSystemGuiLabel(DtmProxy dtmProxy, string systemGuiLabel)
        {
            bool hasInvocationSucceeded = false;
            try
            {
                if (dtmProxy == null)
                {
                    throw new ArgumentNullException("dtmProxy");
                }

                // An empty label is treated like null. Both are rejected before logging and before
                // the state check.
                if (systemGuiLabel == null || systemGuiLabel.Length < 1)
                {
                    throw new ArgumentNullException("systemGuiLabel");
                }

                TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, "FdtMethodWrapper.Dtm2SetSystemGuiLabel", dtmProxy.Name, "Placeholder.SystemGuiLabel", systemGuiLabel, TraceEventType.Information);
                
                // Check if the member function is allowed now
                if (dtmProxy.StateMachine.CanExecuteMethod(FdtMethod.SetSystemGuiLabel) == true)
                {
                    // A DTM without IDtm2 is skipped: no DTM call is made, no failure is logged,
                    // and the method returns false.
                    if (dtmProxy.EncapsulatedObject is IDtm2)
                    {
                        IDtm2 dtm2 = dtmProxy.EncapsulatedObject as IDtm2;
                        if (dtm2 == null)
                        {
                            throw new ArgumentNullException("dtm2");
                        }

                        try
                        {
                            // The plain label text is wrapped in a DtmSystemLabel and serialised
                            // to XML, so the DTM receives XML rather than the string passed in. An
                            // exception while building that XML is caught and logged the same way
                            // as one thrown by the DTM.
                            IDtmSystemLabel dtmSystemLabel = new DtmSystemLabel(dtmProxy.ResourceManager, null, systemGuiLabel);
                            string systemGuiLabelXmlDtmInfo = dtmSystemLabel.ReturnInstanceAsXml();
                            hasInvocationSucceeded = dtm2.SetSystemGuiLabel(systemGuiLabelXmlDtmInfo);
                        }
                        catch (Exception exception)
                        {
                            TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, "Error.DtmThrowException", exception.Message, TraceEventType.Error);
                            hasInvocationSucceeded = false;
                        }
                        finally
                        {
                            if (hasInvocationSucceeded == false)
                            {
                                TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, "Error.Dtm2SetSystemGuiLabel.Failed", TraceEventType.Error);
                            }
                        }
                    }
                }
                else
                {
                    TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, "Error.Dtm2SetSystemGuiLabel.FailedBecausOfWrongState", dtmProxy.StateMachine.DtmState.ToString(), TraceEventType.Error);
                }
            }
            catch (ArgumentNullException exception)
            {
                TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException.Dtm2SetSystemGuiLabel", exception.Message, TraceEventType.Error);
            }

            // No state transition follows this call, so the result is the DTM's answer alone.
            return hasInvocationSucceeded;
        }

        /// <summary>
        /// Invokes the IDtmActiveXControl::Init (10.3) method of the FDT interface.
        /// </summary>
        /// <param name="dtmProxy">The DtmProxy object which manages the respective host object of the DTM</param>
        /// <param name="invokeId">The InvokeId to use for the method: ‘Edit’, ‘Commission’ or ‘VendorSpecific’.</param>
        /// <param name="functionCall">The FDT 1.2 FunctionCall Element.</param>
        /// <returns>True if the FDT function call was successful, otherwise false</returns>
        public static bool DtmActiveXControlInit(DtmProxy dtmProxy, string invokeId, string functionCall)
        {
            bool hasInvocationSucceeded = false;
            bool stateChanged = false;
            CultureInfo cultInfo;
            try
            {
                if (dtmProxy == null)
                {
                    throw new ArgumentNullException("dtmProxy");
                }

                TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, "FdtMethodWrapper.DtmActiveXControlInit", dtmProxy.Name, TraceEventType.Information);

                // Check if the member function is allowed now
                if (dtmProxy.StateMachine.CanExecuteMethod(FdtMethod.Init) == true)
                {
                    // The same encapsulated object must implement both IDtm and
                    // IDtmActiveXControl, because Init on the control receives the DTM itself as
                    // its third argument. A missing IDtm is reported under the parameter name
                    // dtmProxy.
                    IDtm dtm = dtmProxy.EncapsulatedObject as IDtm;
                    if (dtm == null)
                    {
                        throw new ArgumentNullException("dtmProxy");
                    }

                    IDtmActiveXControl dtmActiveXControl = dtmProxy.EncapsulatedObject as IDtmActiveXControl;
                    if (dtmActiveXControl == null)
                    {
                        throw new ArgumentNullException("dtmActiveXControl");
                    }

                    // XmlDtmInfo is parsed, with the fdt prefix bound to the FDT data types
                    // schema, only as a precondition. The parsed document is discarded, and a null
                    // result stops the method in the outer catch before the control is called.
                    if (XmlSupport.GetXmlDocument(dtmProxy.XmlDtmInfo, "fdt", "x-schema:FDTDataTypesSchema.xml", ((SyritiaFdtContainer)dtmProxy.SyritiaFdtContainer).ResourceManager) == null)
                    {
                        throw new ArgumentNullException("xmlDocument");
                    }

                    try
                    {
                        // The thread's UI culture is captured before Init and set back once Init
                        // returns without throwing, so a culture change made by the control during
                        // Init does not stay on this thread.
                        cultInfo = Thread.CurrentThread.CurrentUICulture;
                        // invokeId and functionCall are passed to the control without a null or
                        // empty check.
                        hasInvocationSucceeded = dtmActiveXControl.Init(invokeId, functionCall, dtm);                
                        Thread.CurrentThread.CurrentUICulture = cultInfo;
                    }
                    catch (Exception exception)
                    {
                        TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, "Error.DtmThrowException", exception.Message, TraceEventType.Error);
                        hasInvocationSucceeded = false;
                    }
                    finally
                    {
                        if (hasInvocationSucceeded == true)
                        {
                            // On success the state moves through the ActiveXControl entry, while
                            // the permission above was checked with Init. If the state machine
                            // refuses the move, stateChanged stays false and the method returns
                            // false even though the control was initialised.
                            stateChanged = dtmProxy.StateMachine.ChangeStateAfterMethodCall(FdtMethod.ActiveXControl);
                        }
                        else
                        {
                            TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, "Error.DtmActiveXControlInit.Failed", TraceEventType.Error);
                        }
                    }
                }
                else
                {
                    TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, "Error.DtmActiveXControlInit.FailedBecausOfWrongState", dtmProxy.StateMachine.DtmState.ToString(), TraceEventType.Error);
                }
            }
            catch (ArgumentNullException exception)
            {
                TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException.DtmActiveXControlInit", exception.Message, TraceEventType.Error);
            }

            return hasInvocationSucceeded & stateChanged;
        }

        /// <summary>
        /// Invokes the IDtmActiveXControl::PrepareToRelease (10.6) method of the FDT interface.
        /// </summary>
        /// <param name="dtmProxy">The DtmProxy object which manages the respective host object of the DTM</param>
        /// <returns>True if the FDT function call was successful, otherwise false</returns>
        public static bool DtmActiveXControlPrepareToRelease(DtmProxy dtmProxy)
        {
            bool hasInvocationSucceeded = false;
            bool stateChanged = false;
            try
            {
                if (dtmProxy == null)
                {
                    throw new ArgumentNullException("dtmProxy");
                }

                TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, "FdtMethodWrapper.DtmActiveXControlPrepareToRelease", dtmProxy.Name, TraceEventType.Information);

                // Check if the member function is allowed now
                if (dtmProxy.StateMachine.CanExecuteMethod(FdtMethod.Init) == true)
                {
                    // Permission is checked against the Init entry and success applies the
                    // ActiveXControl transition, the same pair DtmActiveXControlInit uses. Only
                    // IDtmActiveXControl is needed here, because PrepareToRelease takes no DTM
                    // argument.
                    IDtmActiveXControl dtmActiveXControl = dtmProxy.EncapsulatedObject as IDtmActiveXControl;
                    if (dtmActiveXControl == null)
                    {
                        throw new ArgumentNullException("dtmActiveXControl");
                    }

                    // The same XmlDtmInfo parse acts as a gate before release. A null document
                    // ends in the outer catch, and the control is not asked to release.
                    if (XmlSupport.GetXmlDocument(dtmProxy.XmlDtmInfo, "fdt", "x-schema:FDTDataTypesSchema.xml", ((SyritiaFdtContainer)dtmProxy.SyritiaFdtContainer).ResourceManager) == null)
                    {
                        throw new ArgumentNullException("xmlDocument");
                    }

                    try
                    {
                        hasInvocationSucceeded = dtmActiveXControl.PrepareToRelease();
                    }
                    catch (Exception exception)
                    {
                        TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, "Error.DtmThrowException", exception.Message, TraceEventType.Error);
                        hasInvocationSucceeded = false;
                    }
                    finally
                    {
                        if (hasInvocationSucceeded == true)
                        {
                            stateChanged = dtmProxy.StateMachine.ChangeStateAfterMethodCall(FdtMethod.ActiveXControl);
                        }
                        else
                        {
                            TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, "Error.DtmActiveXControlPrepareToRelease.Failed", TraceEventType.Error);
                        }
                    }
                }
                else
                {
                    TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, "Error.DtmActiveXControlPrepareToRelease.FailedBecausOfWrongState", dtmProxy.StateMachine.DtmState.ToString(), TraceEventType.Error);
                }
            }
            catch (ArgumentNullException exception)
            {
                TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException.DtmActiveXControlPrepareToRelease", exception.Message, TraceEventType.Error);
            }

            // true only when the control agreed to release and the state machine accepted the
            // ActiveXControl transition.
            return hasInvocationSucceeded & stateChanged;
        }

        /// <summary>
        /// Invokes the IDtmActiveXInformation::GetActiveXGuid (11.3) method of the FDT interface.
        /// </summary>
        /// <param name="dtmProxy">The DtmProxy object which manages the respective host object of the DTM</param>
        /// <param name="functionCall">The FDT 1.2 FunctionCall Element.</param>
        /// <returns>The Guid of the ActiveX-Control</returns>
        public static string DtmActiveXInformationGetActiveXGuid(DtmProxy dtmProxy, string functionCall)
        {
            // An empty string is returned for a missing proxy or functionCall, a wrong state and
            // an exception. A null from the DTM is passed through unchanged.
            string result = string.Empty;
            try
            {
                if (dtmProxy == null)
                {
                    throw new ArgumentNullException("dtmProxy");
                }

                // functionCall must be non-empty here. DtmActiveXControlInit and
                // DtmGetDocumentation pass their function call on without this check.
                if (functionCall == null || functionCall.Length < 1)
                {
                    throw new ArgumentNullException("functionCall");
                }
                
                TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, "FdtMethodWrapper.DtmActiveXInformationGetActiveXGuid", dtmProxy.Name, TraceEventType.Information);
                
                // Check if the member function is allowed now
                if (dtmProxy.StateMachine.CanExecuteMethod(FdtMethod.Init) == true)
                {
                    // The GUID query is gated by the Init permission and leaves the state
                    // unchanged on every path.
                    IDtmActiveXInformation dtmActiveXInformation = dtmProxy.EncapsulatedObject as IDtmActiveXInformation;
                    if (dtmActiveXInformation == null)
                    {
                        throw new ArgumentNullException("dtmActiveXInformation");
                    }

                    try
                    {
                        result = dtmActiveXInformation.GetActiveXGuid(functionCall);
                    }
                    catch (Exception exception)
                    {
                        TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, "Error.DtmThrowException", exception.Message, TraceEventType.Error);
                        result = string.Empty;
                    }
                    finally
                    {
                        // A null or empty answer from the DTM is logged as a failure, but the
                        // value is returned as it is.
                        if (string.IsNullOrEmpty(result))
                        {
                            TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, "Error.IDtmActiveXInformation.GetActiveXGuid.Failed", TraceEventType.Error);
                        }
                    }
                }
                else
                {
                    TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, "Error.IDtmActiveXInformation.GetActiveXGuid.FailedBecausOfWrongState", dtmProxy.StateMachine.DtmState.ToString(), TraceEventType.Error);
                }
            }
            catch (ArgumentNullException exception)
            {
                TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException.DtmActiveXInformationGetActiveXGuid", exception.Message, TraceEventType.Error);
            }

            return result;
        }

        /// <summary>
        /// Invokes the IDtmActiveXInformation::GetActiveXProgId (11.4) method of the FDT interface.
        /// </summary>
        /// <param name="dtmProxy">The DtmProxy object which manages the respective host object of the DTM</param>
        /// <param name="functionCall">The FDT 1.2 FunctionCall Element.</param>
        /// <returns>The ProgId of the ActiveX-Control</returns>
        public static string DtmActiveXInformationGetActiveXProgId(DtmProxy dtmProxy, string functionCall)
        {
            // Follows the GUID query: the same Init gate, the same non-empty rule for
            // functionCall, and no state change. An empty string marks missing arguments, a wrong
            // state or an exception.
            string result = string.Empty;
            try
            {
                if (dtmProxy == null)
                {
                    throw new ArgumentNullException("dtmProxy");
                }

                if (functionCall == null || functionCall.Length < 1)
                {
                    throw new ArgumentNullException("functionCall");
                }

                // Unlike the GUID query, the function call text itself is written to the trace
                // through its placeholder key.
                TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, "FdtMethodWrapper.DtmActiveXInformationGetActiveXProgId", dtmProxy.Name, "Placeholder.FunctionCall", functionCall, TraceEventType.Information);
                
                // Check if the member function is allowed now
                if (dtmProxy.StateMachine.CanExecuteMethod(FdtMethod.Init) == true)
                {
                    IDtmActiveXInformation dtmActiveXInformation = dtmProxy.EncapsulatedObject as IDtmActiveXInformation;
                    if (dtmActiveXInformation == null)
                    {
                        throw new ArgumentNullException("iDtmActiveXInformation");
                    }

                    try
                    {
                        result = dtmActiveXInformation.GetActiveXProgId(functionCall);
                    }
                    catch (Exception exception)
                    {
                        TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, "Error.DtmThrowException", exception.Message, TraceEventType.Error);
                        result = string.Empty;
                    }
                    finally
                    {
                        if (string.IsNullOrEmpty(result))
                        {
                            TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, "Error.DtmActiveXInformationGetActiveXProgId.Failed", TraceEventType.Error);
                        }
                    }
                }
                else
                {
                    TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, "Error.DtmActiveXInformationGetActiveXProgId.FailedBecausOfWrongState", dtmProxy.StateMachine.DtmState.ToString(), TraceEventType.Error);
                }
            }
            catch (ArgumentNullException exception)
            {
                TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException.DtmActiveXInformationGetActiveXProgId", exception.Message, TraceEventType.Error);
            }

            return result;
        }

        /// <summary>
        /// Invokes the IDtmApplication::ExitApplication (13.3) method of the FDT interface.
        /// </summary>
        /// <param name="dtmProxy">The DtmProxy object which manages the respective host object of the DTM</param>
        /// <param name="invokeId">The InvokeId shall describe the DTM function calls.</param>
        /// <returns>True if the DTM exited, false if the DTM refused the request</returns>
        public static bool DtmApplicationExitApplication(DtmProxy dtmProxy, string invokeId)
        {
            // true means the DTM agreed to exit. false covers refusal, a wrong state, a missing
            // interface and an exception alike.
            bool hasInvocationSucceeded = false;
            try
            {
                if (dtmProxy == null)
                {
                    throw new ArgumentNullException("dtmProxy");
                }

                // string.IsNullOrEmpty rejects both a null and an empty invokeId before any
                // logging or state check.
                if (string.IsNullOrEmpty(invokeId))
                {
                    throw new ArgumentNullException("invokeId");
                }

                TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, "FdtMethodWrapper.DtmApplicationExitApplication", dtmProxy.Name, "Placeholder.InvokeId", invokeId, TraceEventType.Information);
                
                // Check if the member function is allowed now
                if (dtmProxy.StateMachine.CanExecuteMethod(FdtMethod.ExitApplication) == true)
                {
                    // Only IDtmApplication is needed. A missing interface is reported under the
                    // name dtmActiveXInformation.
                    IDtmApplication dtmApplication = dtmProxy.EncapsulatedObject as IDtmApplication;
                    if (dtmApplication == null)
                    {
                        throw new ArgumentNullException("dtmActiveXInformation");
                    }

                    try
                    {
                        // No state transition follows, on success or on failure, so DtmState is
                        // left as it was.
                        hasInvocationSucceeded = dtmApplication.ExitApplication(invokeId);
                    }
                    catch (Exception exception)
                    {
                        // This path logs under its own exception key instead of the shared
                        // Error.DtmThrowException used by the other wrappers.
                        TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, "Error.DtmApplicationExitApplication.DtmThrowException", exception.Message, TraceEventType.Error);
                        hasInvocationSucceeded = false;
                    }
                    finally
                    {
                        if (hasInvocationSucceeded == false)
                        {
                            TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, "Error.DtmApplicationExitApplication.Failed", TraceEventType.Error);
                        }
                    }
                }
                else
                {
                    TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, "Error.DtmApplicationExitApplication.FailedBecausOfWrongState", dtmProxy.StateMachine.DtmState.ToString(), TraceEventType.Error);
                }
            }
            catch (ArgumentNullException exception)
            {
                TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException.DtmApplicationExitApplication", exception.Message, TraceEventType.Error);
            }

            return hasInvocationSucceeded;
        }

        /// <summary>
        /// Invokes the IDtmApplication::StartApplication (13.4) method of the FDT interface.
        /// </summary>
        /// <param name="dtmProxy">The DtmProxy object which manages the respective host object of the DTM</param>
        /// <param name="invokeId">The InvokeId shall describe the DTM function calls.</param>
        /// <param name="functionCall">The Fdt 1.2 FunctionCall Element.</param>
        /// <param name="windowTitle">The title of the main window.</param>
        /// <returns>True if the DTM was started, false if the DTM refused the request</returns>
        public static bool DtmApplicationStartApplication(DtmProxy dtmProxy, string invokeId, string functionCall, string windowTitle)
        {
            // All four inputs must be non-empty. The first empty one stops the method before
            // logging, so only one ArgumentNullException message is written even if several are
            // missing.
            bool hasInvocationSucceeded = false;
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

                if (string.IsNullOrEmpty(functionCall))
                {
                    throw new ArgumentNullException("functionCall");
                }

                if (string.IsNullOrEmpty(windowTitle))
                {
                    throw new ArgumentNullException("windowTitle");
                }

                // The function call, window title and invoke id are logged, each paired with its
                // placeholder key.
                TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, "FdtMethodWrapper.DtmApplicationStartApplication", dtmProxy.Name, "Placeholder.FunctionCall", functionCall, "PlaceholderWindowTitle", windowTitle, "PlaceholderInvokeId", invokeId, TraceEventType.Information);
                
                // Check if the member function is allowed now
                if (dtmProxy.StateMachine.CanExecuteMethod(FdtMethod.ExitApplication) == true)
                {
                    // Permission is asked with the ExitApplication entry, so starting and exiting
                    // an application pass the same state check.
                    IDtmApplication dtmApplication = dtmProxy.EncapsulatedObject as IDtmApplication;
                    if (dtmApplication == null)
                    {
                        throw new ArgumentNullException("dtmActiveXInformation");
                    }

                    try
                    {
                        // The DTM receives the strings in the order invoke id, function call,
                        // window title. No state change follows, whatever the DTM answers.
                        hasInvocationSucceeded = dtmApplication.StartApplication(invokeId, functionCall, windowTitle);
                    }
                    catch (Exception exception)
                    {
                        TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, "Error.DtmApplicationStartApplication.DtmThrowException", exception.Message, TraceEventType.Error);
                        hasInvocationSucceeded = false;
                    }
                    finally
                    {
                        if (hasInvocationSucceeded == false)
                        {
                            TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, "Error.DtmApplicationStartApplication.StartApplication.Failed", TraceEventType.Error);
                        }
                    }
                }
                else
                {
                    TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, "Error.DtmApplicationStartApplication.FailedBecausOfWrongState", dtmProxy.StateMachine.DtmState.ToString(), TraceEventType.Error);
                }
            }
            catch (ArgumentNullException exception)
            {
                TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException.DtmApplicationStartApplication", exception.Message, TraceEventType.Error);
            }

            // true only when the DTM accepted the start request. Every other path, including
            // refusal, yields false.
            return hasInvocationSucceeded;
        }
    }
}
