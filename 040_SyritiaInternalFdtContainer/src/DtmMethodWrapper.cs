// File:    DtmMethodWrapper.cs
// Project: SyritiaFdtContainer

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Resources;
using System.Xml;
using Jigfdt.Fdt100;
using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;
using Syritia.Internal.Fdt.Container.XmlWrapper;
using IDtm = Jigfdt.Fdt100.IDtm;

namespace Syritia.Internal.Fdt.Container
{
    /// <summary>
    /// Helper class DtmMethodWrapper class.
    /// </summary>
    public static partial class FdtMethodWrapper
    {
        /// <summary>
        /// Wraps the FDT IDtm calls that the container makes on a DTM, each reached through its
        /// DtmProxy. The public wrappers share one pattern: they check arguments, log the call, ask
        /// the proxy's state machine whether the method is allowed, call the IDtm object, and
        /// update the state machine when the call succeeds. Exceptions thrown by the DTM are logged
        /// and turned into a failed result rather than rethrown. An ArgumentNullException raised
        /// for a missing proxy, argument, DTM object or XML document goes to the method's outer
        /// handler, which logs it and returns the failure value. The release wrappers advance the
        /// state before calling the DTM and restore it if the call fails. Two private helpers fill
        /// in bus category names and the version on a proxy, and register a tree of child proxies
        /// in the container's system-tag and id-tag tables.
        /// </summary>
        private static void SetDtmProxyProperties(DtmProxy dtmProxy, ImplementedCategories implementedCategories, string version, string threadingModel)
        {
            // When the DTM reported no bus categories, they are built here from the
            // implemented-categories flags. When it did report some, only their display names are
            // filled in below.
            if (dtmProxy.BusCategories.Count < 1)
            {
                // The same list object, holding a single parameter-mode communication entry, is
                // passed to every category built in this branch.
                IList<ICommunicationTypeEntry> communicationTypeEntryList = new List<ICommunicationTypeEntry>();
                communicationTypeEntryList.Add(new CommunicationTypeEntry(dtmProxy.ResourceManager, null, CommunicationType.ParameterMode));

                // For historic reasons the DTM may not return the bus categories in the XML.
                // However, due to the resource configuration, a DTM may offer BusCategories.
                if (implementedCategories.SupportsProfibusDPV0)
                {
                    // The flags are tested independently. A DTM that supports DP/V0 and HART gets
                    // two entries, in the order DP/V0, HART, DP/V1.
                    dtmProxy.busCategories.Add(new BusCategory(dtmProxy.ResourceManager, null, GlobalVariables.ProfibusDPV0Id, "Profibus DP/V0", communicationTypeEntryList, null));
                }
                if (implementedCategories.SupportsHart)
                {
                    dtmProxy.busCategories.Add(new BusCategory(dtmProxy.ResourceManager, null, GlobalVariables.HartId, "Hart", communicationTypeEntryList, null));
                }
                if (implementedCategories.SupportsProfibusDPV1)
                {
                    dtmProxy.busCategories.Add(new BusCategory(dtmProxy.ResourceManager, null, GlobalVariables.ProfibusDPV1Id, "Profibus DP/V1", communicationTypeEntryList, null));
                }
                else if (implementedCategories.SupportsProfibusDPV1)
                {
                    dtmProxy.busCategories.Add(new BusCategory(dtmProxy.ResourceManager, null, GlobalVariables.ProfibusDPV1Id, "Profibus DP/V1", communicationTypeEntryList, null));
                }
            }
            else
            {
                // Reported categories keep their identifiers. Only BusCategoryName is overwritten,
                // and only for the identifiers listed in the switch.
                foreach (BusCategory busCategory in dtmProxy.BusCategories)
                {
                    // The identifier is compared as upper-case text, so it matches the upper-case
                    // literals whatever casing ToString produces. An identifier with no matching
                    // case keeps its current name.
                    switch (busCategory.BusCategoryValue.ToString().ToUpper())
                    {
                        case "036D1497-387B-11D4-86E1-00E0987270B9":
                            busCategory.BusCategoryName = "Profibus DP/V0";
                            break;
                        case "036D1498-387B-11D4-86E1-00E0987270B9":
                            busCategory.BusCategoryName = "Hart";
                            break;
                        case "036D1499-387B-11D4-86E1-00E0987270B9":
                            busCategory.BusCategoryName = "Profibus DP/V1";
                            break;
                        case "036D1691-387B-11D4-86E1-00E0987270B9":
                            busCategory.BusCategoryName = "FF H1";
                            break;
                        case "036D1692-387B-11D4-86E1-00E0987270B9":
                            busCategory.BusCategoryName = "FF HSE";
                            break;
                        case "036D1693-387B-11D4-86E1-00E0987270B9":
                            busCategory.BusCategoryName = "FF standard block";
                            break;
                        case "655D3F69-B757-4236-8E80-B0F78023B1DD":
                            busCategory.BusCategoryName = "INTERBUS PCP";
                            break;
                    }
                }
            }

            // A version already on the proxy wins, and the passed version only fills a null or
            // empty one. For example, proxy Version "" with version "1.2" gives "1.2", while a
            // proxy Version "1.0" stays "1.0". A null or empty version argument changes nothing.
            if (dtmProxy.Version == null || dtmProxy.Version.Length < 1)
            {
                if (version != null && version.Length > 0)
                {
                    dtmProxy.Version = version;
                }
            }
            // Unlike the version, the threading model is always overwritten, even when the
            // argument is null.
            dtmProxy.ThreadingModel = threadingModel;
        }

        /// <summary>
        /// Walks the child tree depth first and registers each proxy under its tags. Existing keys
        /// are never overwritten, so when two proxies share a tag, the one visited first stays in
        /// the table. The recursion depth equals the depth of the tree.
        /// </summary>
        private static void UpdateFdtTablesForChildDtms(SyritiaFdtContainer syritiaFdtContainer, IEnumerable<IDtmProxy> dtmChildren)
        {
            foreach (IDtmProxy dtm in dtmChildren)
            {
                if (!syritiaFdtContainer.SystemTagDtmProxyTable.ContainsKey(dtm.SystemTag))
                {
                    syritiaFdtContainer.SystemTagDtmProxyTable.Add(dtm.SystemTag, dtm);
                }
                // A proxy with a null IdTag is still added to the system-tag table but is left out
                // of the id-tag table.
                if ((dtm.IdTag != null) && !syritiaFdtContainer.IdTagDtmProxyTable.ContainsKey(dtm.IdTag))
                {
                    syritiaFdtContainer.IdTagDtmProxyTable.Add(dtm.IdTag, dtm);
                }
                // Recurses into this child's own children before moving on to the next sibling.
                UpdateFdtTablesForChildDtms(syritiaFdtContainer, dtm.DtmChildren);
            }
        }

        /// <summary>
        /// Call the FDT method Config of IDtm.
        /// </summary>
        /// <param name="dtmProxy">the passed dtmProxy of the DTM.</param>
        /// <returns>true if succeeded.</returns>
        public static bool DtmConfig(DtmProxy dtmProxy)
        {
            // Uses the container's current project. dtmProxy is dereferenced here, before the
            // two-argument overload runs its null check.
            return DtmConfig(dtmProxy, dtmProxy.SyritiaFdtContainer.Project);
        }

        /// <summary>
        /// Call the FDT method Config of IDtm.
        /// </summary>
        /// <param name="dtmProxy">the passed dtmProxy of the DTM.</param>
        /// <param name="project">the passed project informaiton.</param>
        /// <returns>true if succeeded.</returns>
        public static bool DtmConfig(DtmProxy dtmProxy, IProject project)
        {
            // The result is true only when the DTM call and the state transition both succeed.
            bool methodSucceeded = false;
            bool stateChanged = false;
            // The outer try catches only ArgumentNullException. The argument checks and the
            // missing-DTM check below throw it so that they reach one shared path that logs and
            // returns false.
            try
            {
                if (dtmProxy == null)
                {
                    throw new ArgumentNullException("dtmProxy");
                }

                if (project == null)
                {
                    throw new ArgumentNullException("project");
                }

                TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, "FdtMethodWrapper.DtmConfig", dtmProxy.Name, TraceEventType.Information);

                // In a state that does not allow Config, the method logs the current state and
                // returns false without calling the DTM.
                if (!dtmProxy.StateMachine.CanExecuteMethod(FdtMethod.Config))
                {
                    TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, "Error.DtmConfig.FailedBecausOfWrongState", dtmProxy.StateMachine.DtmState.ToString(), TraceEventType.Error);
                    return false;
                }


                // EncapsulatedObject must implement IDtm. If the cast yields null, an
                // ArgumentNullException named "dtm" is thrown and handled by the outer catch.
                IDtm dtm = dtmProxy.EncapsulatedObject as IDtm;
                if (dtm == null)
                {
                    throw new ArgumentNullException("dtm");
                }

                try
                {
                    // The DTM receives the project's user information serialized as XML. An
                    // exception from that serialization is also caught by the catch below.
                    string dtmInstanceXml = project.UserInformation.ReturnInstanceAsXml();
                    methodSucceeded = dtm.Config(dtmInstanceXml);
                }
                catch (Exception ex)
                {
                    // Any exception, from the DTM or from serialization, is logged as Critical and
                    // treated as a failed call.
                    TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, "Error.DtmThrowException", ex.Message, TraceEventType.Critical);
                    methodSucceeded = false;
                }
                finally
                {
                    // The finally block also runs after the catch, where methodSucceeded is
                    // already false. The state therefore advances only when Config itself returned
                    // true.
                    if (methodSucceeded)
                    {
                        // change the DTM state
                        stateChanged = dtmProxy.StateMachine.ChangeStateAfterMethodCall(FdtMethod.Config);
                    }
                    else
                    {
                        TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, "Error.DtmConfig.Failed", TraceEventType.Error);
                    }
                }
            }
            catch (ArgumentNullException ex)
            {
                // A null resource manager is passed here because the failing argument may have
                // been dtmProxy itself.
                TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException.DtmConfig", ex.Message, TraceEventType.Error);
            }

            // Example: if Config returns true but ChangeStateAfterMethodCall returns false, the
            // caller gets false although the DTM accepted the call.
            return methodSucceeded && stateChanged;
        }


        /// <summary>
        /// Call the FDT method Environment of IDtm.
        /// </summary>
        /// <param name="dtmProxy">the passed dtmProxy of the DTM.</param>
        /// <returns>true if succeeded.</returns>
        public static bool DtmEnvironment(DtmProxy dtmProxy)
        {
            // Like DtmConfig, this reports success only when the DTM call and the state transition
            // both succeed.
            bool methodSucceeded = false;
            bool stateChanged = false;
            try
            {
                if (dtmProxy == null)
                {
                    throw new ArgumentNullException("dtmProxy");
                }

                TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, "FdtMethodWrapper.DtmEnvironment", dtmProxy.Name, TraceEventType.Information);

                // The wrong-state branch is the else below. It only logs, leaving both flags
                // false.
                if (dtmProxy.StateMachine.CanExecuteMethod(FdtMethod.Environment))
                {
                    IDtm dtm = dtmProxy.EncapsulatedObject as IDtm;
                    if (dtm == null)
                    {
                        throw new ArgumentNullException("dtm");
                    }

                    try
                    {
                        // The DTM receives the proxy's system tag and the container cast to
                        // IFdtContainer.
                        methodSucceeded = dtm.Environment(dtmProxy.SystemTag, dtmProxy.SyritiaFdtContainer as IFdtContainer);
                    }
                    catch (Exception ex)
                    {
                        TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, "Error.DtmThrowException", ex.Message, TraceEventType.Critical);
                        methodSucceeded = false;
                    }

                    // There is no finally here. This check runs after the try/catch, so an
                    // exception has already set methodSucceeded to false.
                    if (methodSucceeded)
                    {
                        // change the DTM state
                        stateChanged = dtmProxy.StateMachine.ChangeStateAfterMethodCall(FdtMethod.Environment);
                    }
                    else
                    {
                        TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, "Error.DtmEnvironment.Failed", TraceEventType.Error);
                        // A failed Environment call marks the proxy as unusable. No other wrapper
                        // in this file sets IsUsable.
                        dtmProxy.IsUsable = false;
                        stateChanged = false;
                    }
                }
                else
                {
                    TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, "Error.IDtm.Environment.FailedBecausOfWrongState", dtmProxy.StateMachine.DtmState.ToString(), TraceEventType.Error);
                }
            }
            catch (ArgumentNullException ex)
            {
                TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException.DtmEnvironment", ex.Message, TraceEventType.Error);
            }

            return methodSucceeded && stateChanged;
        }

        /// <summary>
        /// Call the FDT method GetMethods of IDtm.
        /// </summary>
        /// <param name="dtmProxy">the passed dtmProxy of the DTM.</param>
        /// <returns>a string containing the functions as xml document if succeeded otherwise null.</returns>
        public static string DtmGetMethods(DtmProxy dtmProxy)
        {
            // Result contract: null after an ArgumentNullException, an empty string when the state
            // forbids the call or the DTM throws, and otherwise the DTM's answer as returned,
            // which may itself be null or empty.
            string returnValue = null;
            try
            {
                if (dtmProxy == null)
                {
                    throw new ArgumentNullException("dtmProxy");
                }

                TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, "FdtMethodWrapper.DtmGetMethods", dtmProxy.Name, TraceEventType.Information);

                // Both the state check and the DTM call use GetFunctions. This wrapper never
                // changes the DTM state.
                if (dtmProxy.StateMachine.CanExecuteMethod(FdtMethod.GetFunctions))
                {
                    IDtm dtm = null;
                    dtm = dtmProxy.EncapsulatedObject as IDtm;
                    if (dtm == null)
                    {
                        throw new ArgumentNullException("dtm");
                    }

                    try
                    {
                        // The argument is the container's current operation phase serialized as
                        // XML.
                        returnValue = dtm.GetFunctions(dtmProxy.SyritiaFdtContainer.OperationPhase.ReturnInstanceAsXml());
                    }
                    catch (Exception ex)
                    {
                        TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, "Error.DtmThrowException", ex.Message, TraceEventType.Critical);
                        returnValue = string.Empty;
                    }
                    finally
                    {
                        // A null or empty answer is logged as a failure, including the empty
                        // string set by the catch above.
                        if (string.IsNullOrEmpty(returnValue))
                        {
                            TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, "Error.DtmGetFunctions.Failed", TraceEventType.Error);
                        }
                    }
                }
                else
                {
                    // An empty string, not null, signals the wrong state to the caller. This case
                    // is logged at Information level rather than Error.
                    returnValue = string.Empty;

                    TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, "Error.DtmGetFunctions.FailedBecausOfWrongState", dtmProxy.StateMachine.DtmState.ToString(), TraceEventType.Information);

                }
            }
            catch (ArgumentNullException ex)
            {
                TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException.DtmGetFunctions", ex.Message, TraceEventType.Error);
            }

            return returnValue;
        }

        /// <summary>
        /// Call the FDT method InitNew of IDtm.
        /// </summary>
        /// <param name="dtmProxy">the passed dtmProxy of the DTM.</param>
        /// <returns>true if succeeded.</returns>
        public static bool DtmInitNew(DtmProxy dtmProxy)
        {
            // The state advances only after InitNew returns true. The result needs both that and a
            // successful transition.
            bool methodSucceeded = false;
            bool stateChanged = false;

            try
            {
                if (dtmProxy == null)
                {
                    throw new ArgumentNullException("dtmProxy");
                }

                TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, "FdtMethodWrapper.DtmInitNew", dtmProxy.Name, TraceEventType.Information);

                if (dtmProxy.StateMachine.CanExecuteMethod(FdtMethod.InitNew))
                {
                    IDtm dtm = dtmProxy.EncapsulatedObject as IDtm;
                    if (dtm == null)
                    {
                        throw new ArgumentNullException("dtm");
                    }

                    // Builds the XML document from the proxy's XmlDtmInfo using the "fdt" prefix
                    // and the FDT data-types schema. A null result is routed to the outer handler
                    // through an ArgumentNullException.
                    XmlDocument xmlDocument = Syritia.Fdt.Container.XmlSupport.GetXmlDocument(dtmProxy.XmlDtmInfo, "fdt", "x-schema:FDTDataTypesSchema.xml", ((SyritiaFdtContainer)dtmProxy.SyritiaFdtContainer).ResourceManager);
                    if (xmlDocument == null)
                    {
                        throw new ArgumentNullException("xmlDocument");
                    }

                    try
                    {
                        // The utf-16 encoding attribute is removed from the serialized text before
                        // the string is passed to the DTM. Only this exact spelling, including the
                        // leading space, is matched.
                        methodSucceeded = dtm.InitNew(xmlDocument.InnerXml.Replace(" encoding=\"utf-16\"", ""));
                    }
                    catch (Exception ex)
                    {
                        // A thrown exception is logged as Error with its own message key, and the
                        // call counts as failed.
                        TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, "Error.DtmInitNew.DtmThrowException", ex.Message, TraceEventType.Error);
                        methodSucceeded = false;
                    }
                    finally
                    {
                        // The finally runs after the catch as well, so the state advances only
                        // when InitNew returned true.
                        if (methodSucceeded)
                        {
                            // change the DTM state
                            stateChanged = dtmProxy.StateMachine.ChangeStateAfterMethodCall(FdtMethod.InitNew);
                        }
                        else
                        {
                            TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, "Error.DtmInitNew.Failed", TraceEventType.Error);
                        }
                    }
                }
                else
                {
                    TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, "Error.DtmInitNew.FailedBecausOfWrongState", dtmProxy.StateMachine.DtmState.ToString(), TraceEventType.Error);
                }
            }
            catch (ArgumentNullException ex)
            {
                TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException.DtmInitNew", ex.Message, TraceEventType.Error);
            }

            return methodSucceeded && stateChanged;
        }

        /// <summary>
        /// Call the FDT method InvokeFunction.
        /// </summary>
        /// <param name="dtmProxy">the passed dtmProxy of the DTM.</param>
        /// <param name="invokeId">the id which identifies the FDT function process. It must be unique for consecutive calls.</param>
        /// <param name="functionCall">an FDT function call encoded as an xml string.</param>
        /// <returns>true if succeeded.</returns>
        public static bool DtmInvokeFunctionRequest(DtmProxy dtmProxy, string invokeId, string functionCall)
        {
            // InvokeFunctionRequest never changes the DTM state, so the result is just the DTM's
            // return value.
            bool methodSucceeded = false;
            try
            {
                if (dtmProxy == null)
                {
                    throw new ArgumentNullException("dtmProxy");
                }

                // An empty function call is rejected like a null one and reported as an
                // ArgumentNullException.
                if (functionCall == null || functionCall.Length < 1)
                {
                    throw new ArgumentNullException("functionCall");
                }

                // The full function-call XML is written to the log at Information level together
                // with the DTM name.
                TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, "FdtMethodWrapper.DtmInvokeFunctionRequest", dtmProxy.Name, "FdtMethodWrapper.FunctionCall", functionCall, TraceEventType.Information);

                if (dtmProxy.StateMachine.CanExecuteMethod(FdtMethod.InvokeFunctionRequest))
                {
                    IDtm dtm = dtmProxy.EncapsulatedObject as IDtm;
                    if (dtm == null)
                    {
                        throw new ArgumentNullException("dtm");
                    }

                    try
                    {
                        // invokeId is passed on without any checks here. Keeping it unique across
                        // calls, as the parameter documentation requires, is left to the caller.
                        methodSucceeded = dtm.InvokeFunctionRequest(invokeId, functionCall);
                    }
                    catch (Exception ex)
                    {
                        TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, "Error.DtmThrowException", ex.Message, TraceEventType.Error);
                        methodSucceeded = false;
                    }
                    finally
                    {
                        // Only failures are logged in the finally. Success needs no follow-up.
                        if (!methodSucceeded)
                        {
                            TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, "Error.DtmInvokeFunctionRequest.Failed", TraceEventType.Error);
                        }
                    }
                }
                else
                {
                    TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, "Error.IDtm.InvokeFunctionRequest.FailedBecausOfWrongState", dtmProxy.StateMachine.DtmState.ToString(), TraceEventType.Error);
                }
            }
            catch (ArgumentNullException ex)
            {
                TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException.DtmInvokeFunctionRequest", ex.Message, TraceEventType.Error);
            }

            return methodSucceeded;
        }

        /// <summary>
        /// Call the FDT method PrepareToDelete of IDtm.
        /// </summary>
        /// <param name="dtmProxy">the passed dtmProxy of the DTM.</param>
        /// <returns>true if succeeded.</returns>
        public static bool DtmPrepareToDelete(DtmProxy dtmProxy)
        {
            // The state advances only after PrepareToDelete returns true, and the result needs
            // both that and a successful transition.
            bool methodSucceeded = false;
            bool stateChanged = false;
            try
            {
                if (dtmProxy == null)
                {
                    throw new ArgumentNullException("dtmProxy");
                }

                TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, "FdtMethodWrapper.DtmPrepareToDelete", dtmProxy.Name, TraceEventType.Information);

                if (dtmProxy.StateMachine.CanExecuteMethod(FdtMethod.PrepareToDelete))
                {
                    IDtm dtm = dtmProxy.EncapsulatedObject as IDtm;
                    if (dtm == null)
                    {
                        throw new ArgumentNullException("dtm");
                    }

                    try
                    {
                        methodSucceeded = dtm.PrepareToDelete();
                    }
                    catch (Exception ex)
                    {
                        TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, "Error.DtmThrowException", ex.Message, TraceEventType.Error);
                        methodSucceeded = false;
                    }
                    finally
                    {
                        if (methodSucceeded)
                        {
                            // This runs in the finally only after a true return from the DTM,
                            // never after an exception.
                            stateChanged = dtmProxy.StateMachine.ChangeStateAfterMethodCall(FdtMethod.PrepareToDelete);
                        }
                        else
                        {
                            TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, "Error.DtmPrepareToDelete.Failed", TraceEventType.Error);
                        }
                    }
                }
                else
                {
                    TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, "Error.DtmPrepareToDelete.FailedBecausOfWrongState", dtmProxy.StateMachine.DtmState.ToString(), TraceEventType.Error);
                }
            }
            catch (ArgumentNullException ex)
            {
                TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException.DtmPrepareToDelete", ex.Message, TraceEventType.Error);
            }

            return methodSucceeded && stateChanged;
        }


        /// <summary>
        /// Call the FDT method PrepareToRelease of IDtm.
        /// </summary>
        /// <param name="dtmProxy">the passed dtmProxy of the DTM.</param>
        /// <returns>true if succeeded.</returns>
        public static bool DtmPrepareToRelease(DtmProxy dtmProxy)
        {
            // The order differs from DtmPrepareToDelete: the state advances before the DTM is
            // called, and a failure rolls it back afterwards.
            bool methodSucceeded = false;
            bool stateChanged = false;
            try
            {
                if (dtmProxy == null)
                {
                    throw new ArgumentNullException("dtmProxy");
                }

                TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, "FdtMethodWrapper.DtmPrepareToRelease", dtmProxy.Name, TraceEventType.Information);

                if (dtmProxy.StateMachine.CanExecuteMethod(FdtMethod.PrepareToRelease))
                {
                    ((SyritiaFdtContainer)dtmProxy.SyritiaFdtContainer).CallbackManager.AddCallbackEntry(dtmProxy, CallbackMethod.PrepareToRelease);
                    // A callback entry is registered and the state advanced before the DTM call,
                    // so any callback arriving during PrepareToRelease finds the proxy already in
                    // its new state. This method does not remove the callback entry if the call
                    // fails.
                    stateChanged = dtmProxy.StateMachine.ChangeStateAfterMethodCall(FdtMethod.PrepareToRelease);

                    IDtm dtm = dtmProxy.EncapsulatedObject as IDtm;
                    if (dtm == null)
                    {
                        throw new ArgumentNullException("dtm");
                    }

                    try
                    {
                        // PrepareToRelease takes no arguments. Its boolean result decides whether
                        // the early transition is kept.
                        methodSucceeded = dtm.PrepareToRelease();
                    }
                    catch (Exception ex)
                    {
                        TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, "Error.DtmThrowException", ex.Message, TraceEventType.Error);
                        methodSucceeded = false;
                    }
                    finally
                    {
                        // The state is rolled back only if a transition actually happened.
                        // Example: transition true and PrepareToRelease false gives a restored
                        // state and a false result.
                        if (stateChanged && !methodSucceeded)
                        {
                            ((StateMachine)dtmProxy.StateMachine).RestorePreviousState();
                        }
                    }
                }
                else
                {
                    TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, "Error.IDtm.PrepareToRelease.FailedBecausOfWrongState", dtmProxy.StateMachine.DtmState.ToString(), TraceEventType.Error);
                }
            }
            catch (ArgumentNullException ex)
            {
                TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException.DtmPrepareToRelease", ex.Message, TraceEventType.Error);
            }

            // Both flags must be true. A transition that was rolled back still leaves stateChanged
            // true, but methodSucceeded is false then.
            return methodSucceeded && stateChanged;
        }


        /// <summary>
        /// Call the FDT method PrepareToReleaseCommunication of IDtm
        /// </summary>
        /// <param name="dtmProxy">the passed dtmProxy of the DTM.</param>
        /// <returns>true if succeeded.</returns>
        public static bool DtmPrepareToReleaseCommunication(DtmProxy dtmProxy)
        {
            // Follows the same order as DtmPrepareToRelease: register the callback, advance the
            // state, call the DTM, and roll back on failure.
            bool methodSucceeded = false;
            bool stateChanged = false;
            try
            {
                if (dtmProxy == null)
                {
                    throw new ArgumentNullException("dtmProxy");
                }

                TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, "FdtMethodWrapper.DtmPrepareToReleaseCommunication", dtmProxy.Name, TraceEventType.Information);

                if (dtmProxy.StateMachine.CanExecuteMethod(FdtMethod.PrepareToReleaseCommunication))
                {
                    ((SyritiaFdtContainer)dtmProxy.SyritiaFdtContainer).CallbackManager.AddCallbackEntry(dtmProxy, CallbackMethod.PrepareToReleaseCommunication);

                    // The transition happens before the DTM call, so a callback from the DTM
                    // during the call sees the new state.
                    stateChanged = dtmProxy.StateMachine.ChangeStateAfterMethodCall(FdtMethod.PrepareToReleaseCommunication);

                    IDtm dtm = dtmProxy.EncapsulatedObject as IDtm;
                    if (dtm == null)
                    {
                        throw new ArgumentNullException("dtm");
                    }

                    try
                    {
                        // The proxy's asynchronous-response marker is reset to NotActive right
                        // before the DTM call. Because this is inside the try, it is reset even if
                        // the call then fails.
                        dtmProxy.AsynchronousResponseEvent = AsynchronousResponseEvent.NotActive;
                        methodSucceeded = dtm.PrepareToReleaseCommunication();
                    }
                    catch (Exception ex)
                    {
                        TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, "Error.DtmThrowException", ex.Message, TraceEventType.Error);
                        methodSucceeded = false;
                    }
                    finally
                    {
                        // The rollback needs both a completed transition and a failed DTM call. No
                        // failure message is logged here, unlike in DtmReleaseCommunication.
                        if (stateChanged && !methodSucceeded)
                        {
                            ((StateMachine)dtmProxy.StateMachine).RestorePreviousState();
                        }
                    }
                }
                else
                {
                    TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, "Error.IDtm.PrepareToReleaseCommunication.FailedBecausOfWrongState", dtmProxy.StateMachine.DtmState.ToString(), TraceEventType.Error);
                }

            }
            catch (ArgumentNullException ex)
            {
                TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException.DtmPrepareToReleaseCommunication", ex.Message, TraceEventType.Error);
            }

            return methodSucceeded && stateChanged;
        }

        /// <summary>
        /// Call the FDT method PrivateDialogEnabled of IDtm.
        /// </summary>
        /// <param name="dtmProxy">the passed dtmProxy of the DTM.</param>
        /// <param name="enable">true to display the private dialog.</param>
        /// <returns>true if succeeded.</returns>
        public static bool DtmPrivateDialogEnabled(DtmProxy dtmProxy, bool enable)
        {
            // PrivateDialogEnabled does not touch the state machine, so the result is just the
            // DTM's return value.
            bool methodSucceeded = false;
            try
            {
                if (dtmProxy == null)
                {
                    throw new ArgumentNullException("dtmProxy");
                }

                // The requested enable value is logged with the DTM name before the state check.
                TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, "FdtMethodWrapper.DtmPrivateDialogEnabled", dtmProxy.Name, "FdtMethodWrapper.Enable", enable.ToString(), TraceEventType.Information);

                if (dtmProxy.StateMachine.CanExecuteMethod(FdtMethod.PrivateDialogEnabled))
                {
                    IDtm dtm = dtmProxy.EncapsulatedObject as IDtm;
                    if (dtm == null)
                    {
                        throw new ArgumentNullException("dtm");
                    }

                    try
                    {
                        // The flag is passed straight to the DTM. A false return and an exception
                        // are both treated as failure below.
                        methodSucceeded = dtm.PrivateDialogEnabled(enable);
                    }
                    catch (Exception ex)
                    {
                        TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, "Error.DtmThrowException", ex.Message, TraceEventType.Error);
                        methodSucceeded = false;
                    }
                    finally
                    {
                        if (!methodSucceeded)
                        {
                            TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, "Error.DtmPrivateDialogEnabled.Failed", TraceEventType.Error);
                        }
                    }
                }
                else
                {
                    TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, "Error.DtmPrivateDialogEnabled.FailedBecausOfWrongState", dtmProxy.StateMachine.DtmState.ToString(), TraceEventType.Error);
                }

            }
            catch (ArgumentNullException ex)
            {
                TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException.DtmPrivateDialogEnabled", ex.Message, TraceEventType.Error);
            }
            return methodSucceeded;
        }

        /// <summary>
        /// Call the FDT method ReleaseCommunication of IDtm.
        /// </summary>
        /// <param name="dtmProxy">the passed dtmProxy of the DTM.</param>
        /// <returns>true if succeeded.</returns>
        public static bool DtmReleaseCommunication(DtmProxy dtmProxy)
        {
            // Like the Prepare wrappers, this advances the state before calling the DTM.
            // Afterwards it also updates child channels and the menu manager.
            bool methodSucceeded = false;
            bool stateChanged = false;
            try
            {
                if (dtmProxy == null)
                {
                    throw new ArgumentNullException("dtmProxy");
                }

                TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, "FdtMethodWrapper.DtmReleaseCommunication", dtmProxy.Name, TraceEventType.Information);

                if (dtmProxy.StateMachine.CanExecuteMethod(FdtMethod.ReleaseCommunication))
                {
                    // Change state now because the FDT container may call back during the method call.
                    stateChanged = dtmProxy.StateMachine.ChangeStateAfterMethodCall(FdtMethod.ReleaseCommunication);

                    IDtm dtm = dtmProxy.EncapsulatedObject as IDtm;
                    if (dtm == null)
                    {
                        throw new ArgumentNullException("dtm");
                    }

                    try
                    {
                        // The children are flagged after the DTM returns, even when it returned
                        // false. Each child is cast to FdtChannelProxy by the foreach, so any
                        // other child type throws InvalidCastException, which the catch below
                        // treats as a failed call.
                        methodSucceeded = dtm.ReleaseCommunication();

                        foreach (FdtChannelProxy fdtChannelProxy in dtmProxy.children)
                        {
                            fdtChannelProxy.FdtChannelUpdateRequired = true;
                        }
                    }
                    catch (Exception ex)
                    {
                        TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, "Error.DtmThrowException", ex.Message, TraceEventType.Error);
                        methodSucceeded = false;
                    }
                    finally
                    {
                        // Unlike the Prepare wrappers, the state is also restored here when no
                        // transition happened, and either failure is logged.
                        if (!stateChanged || !methodSucceeded)
                        {
                            TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, "Error.DtmReleaseCommunication.Failed", TraceEventType.Error);
                            ((StateMachine)dtmProxy.StateMachine).RestorePreviousState();
                        }
                        else
                        {
                            // On success, the menu manager is told that this DTM is no longer
                            // online.
                            dtmProxy.SyritiaFdtContainer.MenuManager.OnOnlineStateChanged(dtmProxy, false);
                        }
                    }
                }
                else
                {
                    TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, "Error.IDtm.ReleaseCommunication.FailedBecausOfWrongState", dtmProxy.StateMachine.DtmState.ToString(), TraceEventType.Error);
                }
            }
            catch (ArgumentNullException ex)
            {
                TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException.DtmReleaseCommunication", ex.Message, TraceEventType.Error);
            }

            // Returns true only when the transition happened and the DTM released communication
            // without an exception.
            return methodSucceeded && stateChanged;
        }
    }
}
