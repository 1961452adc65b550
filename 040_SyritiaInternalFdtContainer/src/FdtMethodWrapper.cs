/*
 * Wraps calls into the DTM objects held by DtmProxy instances and maintains the project tree those
 * proxies live in. Most interface wrappers follow one pattern: check the arguments, ask the
 * proxy's state machine whether the FdtMethod may run, cast EncapsulatedObject to the needed
 * interface, and call it inside a try/catch that logs through TraceWrapper and falls back to a
 * default value. The tree methods share the container's SystemTag and IdTag lookup tables and its
 * unique-name bookkeeping. AddDtmTo attaches a child, registers it and then runs
 * InitializePathToDtm, which instantiates DTMs from the root down. RemoveChild undoes those steps
 * in reverse. Two helpers map channel parameter documents to channel types and rewrite DTM
 * information XML.
 */
using System;
using Jigfdt.Fdt100;
using Jigfdt.FdtFa;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using Jigfdt;
using System.Xml;
using Syritia.Fdt.Container;


namespace Syritia.Internal.Fdt.Container
{
	/// <summary>
	/// Wrapping the encapsulated object specific methods.
	/// </summary>
	public static partial class FdtMethodWrapper
	{
        /// <summary>
        /// Accepts only communication DTMs. The proxy must be non-null, must be a concrete DtmProxy
        /// (the logging reads ResourceManager through that type), and must have DtmType
        /// Communication. The delegate receives the IDtmProcessImage interface and its bool answer
        /// is stored in the by-value parameter result. The method returns nothing, so success or
        /// failure shows only in the trace log.
        /// </summary>
        public static void RunIDtmProcessImageMethod(IDtmProxy dtmProxy, bool result, DelegateIDtmProcessImageCall delegateIDtmProcessImageCall)
        {
            try
            {
                if (dtmProxy == null)
                {
                    throw new ArgumentNullException("dtmProxy as IDtmProxy");
                }
                DtmProxy instDtmProxy = dtmProxy as DtmProxy;
                if (instDtmProxy == null)
                {
                    throw new ArgumentNullException("dtmProxy as DtmProxy");
                }

                if (dtmProxy.DtmType != Syritia.Fdt.Container.DtmType.Communication)
                {
                    throw new System.ArgumentException("Not a communication DTM.", "dtmProxy");
                }

                TraceWrapper.WriteMessageToLogDebug(FdtMethodWrapper.traceSource, instDtmProxy.ResourceManager, "FdtMethodWrapper.IDtmProcessImageMethod", dtmProxy.Name, System.Diagnostics.TraceEventType.Verbose);

                // When the state machine refuses, the delegate is never invoked and the current
                // DtmState is logged instead.
                if (dtmProxy.StateMachine.CanExecuteMethod(FdtMethod.IDtmProcessImageMethod))
                {
                    IDtmProcessImage dtmProcessImageFunctionality = dtmProxy.EncapsulatedObject as IDtmProcessImage;
                    if (dtmProcessImageFunctionality == null)
                    {
                        throw new ArgumentNullException("dtmProcessImageFunctionality");
                    }
                    try
                    {
                        // An exception from the delegate is logged and swallowed. result then
                        // keeps the value the caller passed in, which is what the finally block
                        // tests.
                        result = delegateIDtmProcessImageCall(dtmProcessImageFunctionality);
                    }
                    catch (Exception ex)
                    {
                        TraceWrapper.WriteMessageToLog(FdtMethodWrapper.traceSource, instDtmProxy.ResourceManager, "Error.FdtMethodWrapper.IDtmProcessImageMethod.DtmThrowException", ex.Message, System.Diagnostics.TraceEventType.Error);
                    }
                    finally
                    {
                        // The finally block runs after both the normal and the exception path. If
                        // the caller passed true and the delegate threw, only the exception
                        // message is logged and no Failed entry is written.
                        if (!result)
                        {
                            TraceWrapper.WriteMessageToLog(FdtMethodWrapper.traceSource, instDtmProxy.ResourceManager, "Error.FdtMethodWrapper.IDtmProcessImageMethod.Failed", System.Diagnostics.TraceEventType.Error);
                        }
                    }
                }
                else
                {
                    TraceWrapper.WriteMessageToLog(FdtMethodWrapper.traceSource, instDtmProxy.ResourceManager, "Error.FdtMethodWrapper.IDtmProcessImageMethod.FailedBecausOfWrongState", dtmProxy.StateMachine.DtmState.ToString(), System.Diagnostics.TraceEventType.Error);
                }
            }
            catch (ArgumentNullException ex)
            {
                // A null resource manager is passed because the proxy itself may be the missing
                // argument.
                TraceWrapper.WriteMessageToLog(FdtMethodWrapper.traceSource, null, "ArgumentNullException.FdtMethodWrapper.IDtmProcessImageMethod", ex.Message, System.Diagnostics.TraceEventType.Error);
            }
        }
		/// <summary>
		/// SingleInstanceDataAccessGetItemList of IDtmSingleInstanceDataAccess, wrapping the encapsulated object specific methods.
		/// </summary>
		public static string SingleInstanceDataAccessGetItemList(DtmProxy dtmProxy)
		{
			// An empty string is returned when the state machine refuses the call or when the DTM
			// throws. The ArgumentNullExceptions below are not caught here and reach the caller.
			string result = "";

			if (dtmProxy == null)
			{
				throw new ArgumentNullException("dtmProxy");
			}

			if (dtmProxy.StateMachine.CanExecuteMethod(FdtMethod.SingleInstanceDataAccessGetItemListMethod))
			{
				IDtmSingleInstanceDataAccess dtmSingleInstanceDataAccess = dtmProxy.encapsulatedObject as IDtmSingleInstanceDataAccess;
				if (dtmSingleInstanceDataAccess == null)
				{
					// Thrown straight to the caller when the DTM object does not implement
					// IDtmSingleInstanceDataAccess.
					throw new ArgumentNullException("dtmSingleInstanceDataAccess");
				}
				else
				{
					try
					{
						result = dtmSingleInstanceDataAccess.GetItemList();
					}

					catch (Exception ex)
					{
                        TraceWrapper.WriteMessageToLog(FdtMethodWrapper.traceSource, dtmProxy.ResourceManager, "Error.DtmThrowException", ex.Message, System.Diagnostics.TraceEventType.Error);
						result = "";
					}
				}
			}
			return result;
		}


		/// <summary>
		/// SingleInstanceDataAccessRead of IDtmSingleInstanceDataAccess, wrapping the encapsulated object specific methods.
		/// </summary>
		public static string SingleInstanceDataAccessRead(DtmProxy dtmProxy, string itemSelectionList)
		{
			string result = "";

			if (dtmProxy == null)
			{
				throw new ArgumentNullException("dtmProxy");
			}

			// An empty selection list is rejected as well, and it is reported as an
			// ArgumentNullException just like null.
			if (string.IsNullOrEmpty(itemSelectionList))
			{
				throw new ArgumentNullException("itemSelectionList");
			}

			if (dtmProxy.StateMachine.CanExecuteMethod(FdtMethod.SingleInstanceDataAccessGetItemListMethod))
			{
				IDtmSingleInstanceDataAccess dtmSingleInstanceDataAccess = dtmProxy.encapsulatedObject as IDtmSingleInstanceDataAccess;
				if (dtmSingleInstanceDataAccess == null)
				{
					throw new ArgumentNullException("dtmSingleInstanceDataAccess");
				}
				else
				{
					try
					{
						// An exception thrown by the DTM during Read is logged, and the caller
						// gets an empty string instead.
						result = dtmSingleInstanceDataAccess.Read(itemSelectionList);
					}

					catch (Exception ex)
					{
                        TraceWrapper.WriteMessageToLog(FdtMethodWrapper.traceSource, dtmProxy.ResourceManager, "Error.DtmThrowException", ex.Message, System.Diagnostics.TraceEventType.Error);
						result = "";
					}
				}
			}
			return result;
		}

		/// <summary>
		/// SingleInstanceDataAccessWrite of IDtmSingleInstanceDataAccess, wrapping the encapsulated object specific methods.
		/// </summary>
		public static string SingleInstanceDataAccessWrite(DtmProxy dtmProxy, string itemList)
		{
			string result = "";

			if (dtmProxy == null)
			{
				throw new ArgumentNullException("dtmProxy");
			}

			// An empty item list is rejected the same way as null, before the state machine is
			// consulted.
			if (String.IsNullOrEmpty(itemList))
			{
				throw new ArgumentNullException("itemList");
			}

			if (dtmProxy.StateMachine.CanExecuteMethod(FdtMethod.SingleInstanceDataAccessWriteMethod))
			{
				IDtmSingleInstanceDataAccess dtmSingleInstanceDataAccess = dtmProxy.encapsulatedObject as IDtmSingleInstanceDataAccess;
				if (dtmSingleInstanceDataAccess == null)
				{
					throw new ArgumentNullException("dtmSingleInstanceDataAccess");
				}
				else
				{
					try
					{
						result = dtmSingleInstanceDataAccess.Write(itemList);
					}

					catch (Exception ex)
					{
                        TraceWrapper.WriteMessageToLog(FdtMethodWrapper.traceSource, dtmProxy.ResourceManager, "Error.DtmThrowException", ex.Message, System.Diagnostics.TraceEventType.Error);
						result = "";
					}
				}
			}
			return result;
		}

        /// <summary>
        /// Return the device identification information of the Dtm via IDtmInformation2
        /// </summary>
        public static string DtmInformation2GetDeviceIdentificationInformation(DtmProxy dtmProxy, Syritia.Internal.Fdt.Container.XmlWrapper.DtmTypeRequest dtmTypeRequest, string protocolId)
        {
            string result = null;
            try
            {
                if (dtmProxy == null)
                {
                    throw new ArgumentNullException("dtmProxy");
                }
                // This entry is written at Information level, while the process-image and
                // diagnosis wrappers use the debug log.
                TraceWrapper.WriteMessageToLog(FdtMethodWrapper.traceSource, dtmProxy.ResourceManager, "FdtMethodWrapper.DtmInformation2GetDeviceIdentificationInformation", dtmProxy.Name, System.Diagnostics.TraceEventType.Information);

                if (dtmProxy.StateMachine.CanExecuteMethod(FdtMethod.DtmInformation2GetDeviceIdentificationInformation))
                {
                    IDtmInformation2 dtmInformation2 = dtmProxy.EncapsulatedObject as IDtmInformation2;
                    if (dtmInformation2 == null)
                    {
                        throw new ArgumentNullException("dtmInformation2");
                    }

                    try
                    {
                        // The DTM receives the ToString text of dtmTypeRequest together with
                        // protocolId, which is passed through unvalidated.
                        result = dtmInformation2.GetDeviceIdentificationInformation(dtmTypeRequest.ToString(), protocolId);
                    }
                    catch (Exception ex)
                    {
                        TraceWrapper.WriteMessageToLog(FdtMethodWrapper.traceSource, dtmProxy.ResourceManager, "Error.DtmThrowException", ex.Message, System.Diagnostics.TraceEventType.Error);
                        result = null;
                    }
                    finally
                    {
                        // Both a thrown exception (result set to null) and an empty answer from
                        // the DTM lead to the Failed entry.
                        if (string.IsNullOrEmpty(result))
                        {
                            TraceWrapper.WriteMessageToLog(FdtMethodWrapper.traceSource, dtmProxy.ResourceManager, "Error.DtmInformation2GetDeviceIdentificationInformation.Failed", System.Diagnostics.TraceEventType.Error);
                        }
                    }
                }
                else
                {
                    TraceWrapper.WriteMessageToLog(FdtMethodWrapper.traceSource, dtmProxy.ResourceManager, "Error.DtmInformation2GetDeviceIdentificationInformation.FailedBecausOfWrongState", dtmProxy.StateMachine.DtmState.ToString(), System.Diagnostics.TraceEventType.Error);
                }
            }
            catch (ArgumentNullException ex)
            {
                TraceWrapper.WriteMessageToLog(FdtMethodWrapper.traceSource, null, "ArgumentNullException.DtmInformation2GetDeviceIdentificationInformation", ex.Message, System.Diagnostics.TraceEventType.Error);
            }

            return result;
        }

         public static string DtmOnlineDiagnosisCompare(DtmProxy dtmProxy)
        {
            string result = string.Empty;

            try
            {
                if (dtmProxy == null)
                {
                    throw new ArgumentNullException("dtmProxy");
                }

                TraceWrapper.WriteMessageToLogDebug(FdtMethodWrapper.traceSource, dtmProxy.ResourceManager, "FdtMethodWrapper.DtmOnlineDiagnosisCompare", dtmProxy.Name, System.Diagnostics.TraceEventType.Verbose);

                // Proxies that do not support IDtm2 return the empty string at once, before the
                // state machine is asked. The interface failure is logged only at debug level.
                if (!dtmProxy.SupportsIDtm2)
                {
                    TraceWrapper.WriteMessageToLogDebug(FdtMethodWrapper.traceSource, dtmProxy.ResourceManager, "Error.DtmOnlineDiagnosisCompare.InterfaceFailed", dtmProxy.Name, System.Diagnostics.TraceEventType.Verbose);
                    return result;
                }

                if (dtmProxy.StateMachine.CanExecuteMethod(FdtMethod.DtmOnlineDiagnosisCompare))
                {
                    IDtmOnlineDiagnosis dtmOnlineDiagnosis = dtmProxy.EncapsulatedObject as IDtmOnlineDiagnosis;
                    if (dtmOnlineDiagnosis == null)
                    {
                        throw new ArgumentNullException("IDtmOnlineDiagnosis");
                    }

                    try
                    {
                        result = dtmOnlineDiagnosis.Compare();
                    }
                    catch (Exception ex)
                    {
                        TraceWrapper.WriteMessageToLog(FdtMethodWrapper.traceSource, dtmProxy.ResourceManager, "Error.DtmOnlineDiagnosis.DtmThrowException", ex.Message, System.Diagnostics.TraceEventType.Error);
                        result = string.Empty;
                    }
                    finally
                    {
                        // An empty comparison result from the DTM is treated as a failure and
                        // logged like an exception.
                        if (string.IsNullOrEmpty(result))
                        {
                            TraceWrapper.WriteMessageToLog(FdtMethodWrapper.traceSource, dtmProxy.ResourceManager, "Error.DtmOnlineDiagnosisCompare.Failed", System.Diagnostics.TraceEventType.Error);
                        }
                    }
                }
                else
                {
                    TraceWrapper.WriteMessageToLog(FdtMethodWrapper.traceSource, dtmProxy.ResourceManager, "Error.DtmOnlineDiagnosisCompare.FailedBecausOfWrongState", dtmProxy.StateMachine.DtmState.ToString(), System.Diagnostics.TraceEventType.Error);
                }
            }
            catch (ArgumentNullException ex)
            {
                TraceWrapper.WriteMessageToLog(FdtMethodWrapper.traceSource, null, "ArgumentNullException.DtmOnlineDiagnosisCompare", ex.Message, System.Diagnostics.TraceEventType.Error);
            }

            return result;
        }

		/// <summary>
		/// SingleDeviceDataAccessCancelRequest of IDtmSingleDeviceDataAccess, wrapping the encapsulated object specific methods.
		/// </summary>
		public static bool SingleDeviceDataAccessCancelRequest(DtmProxy dtmProxy, string invokeID)
		{
			// Returns false when the state machine refuses the call or when the DTM throws.
			// invokeID is not checked and is handed to the DTM as is.
			bool result = false;

			if (dtmProxy == null)
			{
				throw new ArgumentNullException("dtmProxy");
			}

			if (dtmProxy.StateMachine.CanExecuteMethod(FdtMethod.SingleDeviceDataAccessCancelRequestMethod))
			{
				IDtmSingleDeviceDataAccess dtmSingleDataAccess = dtmProxy.encapsulatedObject as IDtmSingleDeviceDataAccess;
				if (dtmSingleDataAccess == null)
				{
					throw new ArgumentNullException("dtmSingleDataAccess");
				}
				else
				{
					try
					{
						result = dtmSingleDataAccess.CancelRequest(invokeID);
					}

					catch (Exception ex)
					{
                        TraceWrapper.WriteMessageToLog(FdtMethodWrapper.traceSource, dtmProxy.ResourceManager, "Error.DtmThrowException", ex.Message, System.Diagnostics.TraceEventType.Error);
						result = false;
					}

				}
			}

			return result;
		}

		/// <summary>
		/// SingleDeviceDataAccessItemListRequest of IDtmSingleDeviceDataAccess, wrapping the encapsulated object specific methods.
		/// </summary>
		public static void SingleDeviceDataAccessItemListRequest(DtmProxy dtmProxy, string invokeID)
		{
			// Returns nothing, so the caller cannot tell a refused state or a logged DTM exception
			// from a successful request. Only a null proxy or a missing interface surfaces, as an
			// ArgumentNullException.
			if (dtmProxy == null)
			{
				throw new ArgumentNullException("dtmProxy");
			}

			if (dtmProxy.StateMachine.CanExecuteMethod(FdtMethod.SingleDeviceDataAccessItemListRequestMethod))
			{
				IDtmSingleDeviceDataAccess dtmSingleDataAccess = dtmProxy.encapsulatedObject as IDtmSingleDeviceDataAccess;
                if (dtmSingleDataAccess == null)
				{
					throw new ArgumentNullException("dtmSingleDataAccess");
				}
				else
				{
					try
					{
                        dtmSingleDataAccess.ItemListRequest(invokeID);
					}

					catch (Exception ex)
					{
                        TraceWrapper.WriteMessageToLog(FdtMethodWrapper.traceSource, dtmProxy.ResourceManager, "Error.DtmThrowException", ex.Message, System.Diagnostics.TraceEventType.Error);
					}

				}
			}
		}

		
		/// <summary>
		/// SingleDeviceDataAccessReadRequest of IDtmSingleDeviceDataAccess, wrapping the encapsulated object specific methods.
		/// </summary>
		public static void SingleDeviceDataAccessReadRequest(DtmProxy dtmProxy, string invokeID, string itemSelectionList)
		{
			if (dtmProxy == null)
			{
				throw new ArgumentNullException("dtmProxy");
			}

            // Neither invokeID nor itemSelectionList is validated before it is forwarded to
            // ReadRequest.
            if (dtmProxy.StateMachine.CanExecuteMethod(FdtMethod.SingleDeviceDataAccessReadRequestMethod))
			{
				IDtmSingleDeviceDataAccess dtmSingleDataAccess = dtmProxy.encapsulatedObject as IDtmSingleDeviceDataAccess;
				if (dtmSingleDataAccess == null)
				{
					throw new ArgumentNullException("dtmSingleDataAccess");
				}
				else
				{
					try
					{
                        dtmSingleDataAccess.ReadRequest(invokeID, itemSelectionList);
					}

					catch (Exception ex)
					{
                        TraceWrapper.WriteMessageToLog(FdtMethodWrapper.traceSource, dtmProxy.ResourceManager, "Error.DtmThrowException", ex.Message, System.Diagnostics.TraceEventType.Error);
					}

				}
			}
		}

		/// <summary>
		/// SingleDeviceDataAccessWriteRequest of IDtmSingleDeviceDataAccess, wrapping the encapsulated object specific methods.
		/// </summary>
		public static void SingleDeviceDataAccessWriteRequest(DtmProxy dtmProxy, string invokeID, string itemList)
		{
			if (dtmProxy == null)
			{
				throw new ArgumentNullException("dtmProxy");
			}

            // The write request is forwarded only when the state machine allows it. Otherwise the
            // call silently does nothing.
            if (dtmProxy.StateMachine.CanExecuteMethod(FdtMethod.SingleDeviceDataAccessWriteRequestMethod))
			{
				IDtmSingleDeviceDataAccess dtmSingleDataAccess = dtmProxy.encapsulatedObject as IDtmSingleDeviceDataAccess;
				if (dtmSingleDataAccess == null)
				{
					throw new ArgumentNullException("dtmSingleDataAccess");
				}
				else
				{
					try
					{
                        dtmSingleDataAccess.WriteRequest(invokeID, itemList);
					}

					catch (Exception ex)
					{
                        TraceWrapper.WriteMessageToLog(FdtMethodWrapper.traceSource, dtmProxy.ResourceManager, "Error.DtmThrowException", ex.Message, System.Diagnostics.TraceEventType.Error);
					}

				}
			}
		}

        #region methods from ProjectProxy.cs
		/// <summary>
		/// Add a child to the project.
		/// </summary>
		public static bool AddDtmTo(ProjectNode usedChannel, DtmProxy childToAdd, int position, IList<object> idTags, bool isNewInstance)
		{
			// Steps, in order: validate arguments, apply unique naming, insert into the channel's
			// children, set Parent, register in the container tables, initialize the path to the
			// child, then roll back or register the child's own DtmChildren. Returns false when
			// there is no container or initialization fails.
			bool result = false;

            if (usedChannel == null)
            {
                // Logged as Critical before throwing, with a null resource manager because the
                // channel that would supply it is missing.
                TraceWrapper.WriteMessageToLog(FdtMethodWrapper.traceSource, null, "ArgumentNullException.UsedChannel", System.Diagnostics.TraceEventType.Critical);
                throw new ArgumentNullException("usedChannel");
            }   
		
            if (childToAdd == null)
            {
                TraceWrapper.WriteMessageToLog(FdtMethodWrapper.traceSource, usedChannel.ResourceManager, "ArgumentNullException.ChildToAdd", System.Diagnostics.TraceEventType.Critical);
                throw new ArgumentNullException("childToAdd");
            }

            TraceWrapper.WriteMessageToLog(FdtMethodWrapper.traceSource, usedChannel.ResourceManager, "FdtMethodWrapper.AddDtmTo", usedChannel.Name, "Placeholder.ChildToAdd.Name", childToAdd.Name, System.Diagnostics.TraceEventType.Information);

            if (usedChannel.SyritiaFdtContainer != null)
            {
                Project proj = ((SyritiaFdtContainer)usedChannel.SyritiaFdtContainer).Project as Project;
                if (proj != null)
                {
                    if (proj.IsUniqueNames)
                    {
                        proj.ChangeToUniqueName(childToAdd);
                    }
                }
            }

            // A position in the range 0 to Count minus 1 inserts at that index; anything else
            // appends. With three children, position 1 places the child second and shifts the
            // others, while position 3, 5 or -1 all add it at the end.
            if ((position >= 0) & (position < usedChannel.children.Count))
            {
                usedChannel.children.Insert(position, childToAdd);
            } 
            else
            {
                usedChannel.children.Add(childToAdd);
            }
            // Parent must be set before initialization, because InitializePathToDtm walks the tree
            // upward from this node.
            childToAdd.Parent = usedChannel;

            

            // Without a container the child stays attached to the channel, but nothing is
            // registered or initialized and false is returned.
            if (usedChannel.SyritiaFdtContainer != null)
            {
                SyritiaFdtContainer syritiaFdtContainer = usedChannel.SyritiaFdtContainer as SyritiaFdtContainer;
                if (syritiaFdtContainer == null)
                {
                    usedChannel.children.Remove(childToAdd);
                    childToAdd.Parent = null;
                    return false;
                }
                    
                // If the SystemTag is already registered, the existing entry is kept and the new
                // proxy is not added to the table.
                if (!syritiaFdtContainer.SystemTagDtmProxyTable.ContainsKey(childToAdd.SystemTag))
                {
                    syritiaFdtContainer.SystemTagDtmProxyTable.Add(childToAdd.SystemTag, childToAdd);
                }

                // IdTag is optional. A null IdTag is simply not entered in the IdTag table.
                if (childToAdd.IdTag != null)
                {
                    if (!syritiaFdtContainer.IdTagDtmProxyTable.ContainsKey(childToAdd.IdTag))
                    {
                        syritiaFdtContainer.IdTagDtmProxyTable.Add(childToAdd.IdTag, childToAdd);
                    }
                }

                // Instantiates every DTM from the root down to the child. Only the child itself is
                // initialized with isNewInstance.
                result = FdtMethodWrapper.InitializePathToDtm(childToAdd, isNewInstance);

                // On failure the child is detached and its unique name is released, so the project
                // tree no longer holds it.
                if (!result)
                {
                    usedChannel.children.Remove(childToAdd);
                    childToAdd.Parent = null;

                    Project proj = ((SyritiaFdtContainer)usedChannel.SyritiaFdtContainer).Project as Project;
                    if (proj != null)
                    {
                        if (proj.IsUniqueNames)
                        {
                            proj.RemoveUniqueName(childToAdd);
                        }
                    }
                }
                else
                {
                   // Only after a successful initialization are the child's own DtmChildren passed
                   // on for table registration.
                   UpdateFdtTablesForChildDtms(syritiaFdtContainer, childToAdd.DtmChildren);
                }
            }
			return result;
        }

		/// <summary>
		/// Remove a whole DtmChildren sub-tree from the Project.
		/// </summary>
		public static bool RemoveChilds(DtmProxy root, bool removeChildren, bool disposeRemoved, bool cutOperation)
		{
			// Precondition: root must be non-null, since DtmChildren is read before any check. The
			// result is the outcome of the last removal attempted.
			bool result = false;
			if (!cutOperation && removeChildren && root.DtmChildren.Count > 0)
			{
				// Outside a cut operation, when children should go too, every DTM node yielded by
				// the depth-first pre-order traversal is removed. Removal stops at the first node
				// that fails.
				foreach (IProjectNode node in TreeMethods.TraversingTree(root, SearchType.DepthFirstSearch, NodeOrder.PreOrder, NodeType.DTM, root.ResourceManager))
				{
					result = FdtMethodWrapper.RemoveChild((DtmProxy)node, false, disposeRemoved);
					if (!result)
					{
						break;
					}
				}
			}
			else
			{
				// A cut operation, a root without children, or removeChildren false removes only
				// the root through RemoveChild.
				result = FdtMethodWrapper.RemoveChild(root, false, disposeRemoved);
			}
			return result;
		}

		/// <summary>
		/// Remove a simelar to RemoveChild but with forcing the remove of the child from the Project.
		/// </summary>
		public static bool RemoveChild(DtmProxy dtmProxy, bool isNewInstance, bool disposeRemoved, bool forceRemoveOfChild)
		{
            // Order: close the DTM's UI controls, disconnect it, let the parent channel validate
            // and acknowledge the removal, then ask the DTM to prepare for deletion. After that it
            // is detached, dropped from both tag tables and the unique-name set, and optionally
            // disposed.
            bool result;
            
            try
            {
                if (dtmProxy == null)
                {
                    throw new ArgumentNullException("dtmProxy");
                }

                SyritiaFdtContainer syritiaFdtContainer = dtmProxy.SyritiaFdtContainer as SyritiaFdtContainer;
                if (syritiaFdtContainer == null)
                {
                    throw new ArgumentNullException("syritiaFdtContainer");
                }

                // If closing the UI controls fails, result is false and none of the later steps
                // run, so the node stays in place.
                result = syritiaFdtContainer.UIControlManager.RemoveAllUIControlsOfDtm(dtmProxy);
                // A disconnect is attempted only in the DeviceInstanceCreated state. Proxies in
                // other states skip it.
                if (result &&
                    dtmProxy.DtmState == DtmState.DeviceInstanceCreated
                   )
                {
                    result = dtmProxy.Disconnect();
                }

                if (result)
                {
                    // The topology check runs only when the DTM has an object, both the proxy and
                    // its parent are usable, and the parent is a channel. In every other case
                    // result stays true from the earlier steps.
                    if (
                        (dtmProxy.EncapsulatedObject != null) &&
                        (dtmProxy.IsUsable) &&
                        (dtmProxy.Parent.IsUsable) &&
                        (dtmProxy.Parent is FdtChannelProxy)
                       )
                    {
                        // TopologyOnRemoveChild is called only after the channel has approved the
                        // removal through TopologyValidateRemoveChild.
                        result = FdtMethodWrapper.TopologyValidateRemoveChild(dtmProxy);
                        if (result)
                        {
                            FdtMethodWrapper.TopologyOnRemoveChild((FdtChannelProxy)dtmProxy.Parent, dtmProxy);
                        }
                    }

                    if (result || forceRemoveOfChild)
                    {
                        // The node is detached from its parent only if the driver agrees to
                        // delete. Otherwise it stays registered and the removal reports false.
                        if (FdtMethodWrapper.DtmPrepareToDelete(dtmProxy))
                        {
                            ((ProjectNode)dtmProxy.Parent).children.Remove(dtmProxy);
                        }
                        else
                        {
                            return false;
                        }

                        // Tag entries are removed only if they are present, so a node that was
                        // never registered does not cause an error.
                        if (dtmProxy.idTag != null)
                        {
                            if (syritiaFdtContainer.IdTagDtmProxyTable.ContainsKey(dtmProxy.IdTag))
                            {
                                syritiaFdtContainer.IdTagDtmProxyTable.Remove(dtmProxy.IdTag);
                            }
                        }

                        if (dtmProxy.SystemTag != null)
                        {
                            if (syritiaFdtContainer.SystemTagDtmProxyTable.ContainsKey(dtmProxy.SystemTag))
                            {
                                syritiaFdtContainer.SystemTagDtmProxyTable.Remove(dtmProxy.SystemTag);
                            }
                        }

                        Project proj = syritiaFdtContainer.Project as Project;
                        if (proj != null)
                        {
                            if (proj.IsUniqueNames)
                            {
                                proj.RemoveUniqueName(dtmProxy);
                            }
                        }

                        // Disposal comes last, after the node has left the tree and every lookup
                        // table.
                        if (disposeRemoved)
                        {
                            dtmProxy.Dispose(true, false);
                        }
                        
                    }
                }
            }
            catch (ArgumentNullException ex)
            {
                // A null proxy and a proxy without a container both end here. Each is logged and
                // returned as false.
                TraceWrapper.WriteMessageToLog(FdtMethodWrapper.traceSource, null, "ArgumentNullException.RemoveChild", ex.Message, System.Diagnostics.TraceEventType.Error);
                result = false;
            }

			return result;
		}


		/// <summary>
		/// Remove a DtmProxy from the Project.
		/// </summary>
		public static bool RemoveChild(DtmProxy dtmProxy, bool isNewInstance, bool disposeRemoved)
		{
			// This overload never forces removal, so a channel that refuses to validate the
			// removal keeps the child.
			return FdtMethodWrapper.RemoveChild(dtmProxy, isNewInstance, disposeRemoved, false);
		}

        /// <summary>
        /// Go from the root to the dtmProxy and instantiate all dtms on the path.<br />
        /// Only the dtmProxy itself is initialized with isNewInstance.<br />
        /// </summary>
        public static bool InitializePathToDtm(DtmProxy dtmProxy, bool isNewInstance)
        {
            // result starts false. If the walk yields no nodes, or the first node does not qualify
            // for initialization, the method returns false.
            bool result = false;

            if (dtmProxy == null)
            {
                TraceWrapper.WriteMessageToLog(FdtMethodWrapper.traceSource, null, "ArgumentNullException.DtmProyx", System.Diagnostics.TraceEventType.Critical);
                throw new System.ArgumentNullException("dtmProyx");
            }

            // Shortcut: when the node has no parent, is a communication DTM directly under the
            // project, or has a parent that already holds an object, only the node itself needs an
            // object. If it already has one, the full walk below still runs.
            if ((dtmProxy.Parent == null) ||
                (dtmProxy.Parent.GetNodeType() == NodeType.Project && dtmProxy.DtmType == Syritia.Fdt.Container.DtmType.Communication) ||
                (dtmProxy.Parent.EncapsulatedObject != null))
            {
                if (dtmProxy.EncapsulatedObject == null)
                {
                    return dtmProxy.InitializeDTM(isNewInstance);
                }
            }

            // GetSubTreeToChild yields the nodes on the path to dtmProxy, starting at the root.
            // Example: project, then communication DTM A, then device B (the target). A sits under
            // the project and is initialized with false, then B, whose ParentDtm A now has an
            // object, gets isNewInstance. If A fails, the loop breaks and B is never tried.
            foreach (DtmProxy node in TreeMethods.GetSubTreeToChild(null, dtmProxy, true, dtmProxy.ResourceManager))
            {
                // A node is initialized only when it sits directly under the project or its
                // ParentDtm already has an object. A node that does not qualify leaves result as
                // the previous node set it.
                if ((node.Parent != null && node.Parent.GetNodeType() == NodeType.Project) ||
                    (node.ParentDtm != null && node.ParentDtm.EncapsulatedObject != null))
                {
                    if (node.EncapsulatedObject != null)
                    {
                        result = true;
                    }
                    else if (node.SystemTag == dtmProxy.SystemTag)
                    {
                        result = node.InitializeDTM(isNewInstance);
                    }
                    else
                    {
                        result = node.InitializeDTM(false);
                    }
                }

                if (!result)
                {
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Order:<br />
        /// (1) Go from the root to the dtmProxy and instantiate all dtms.<br />
        /// Order as described above for bus access to the device.<br />
        /// (2) Initialize all DtmChildren for the dtmProxy without the new instance.<br />
        /// </summary>
        public static bool InitializePathToDtm(DtmProxy dtmProxy)
        {
            // Delegates to the two-argument overload with isNewInstance false, so no node on the
            // path is initialized as a new instance.
            return FdtMethodWrapper.InitializePathToDtm(dtmProxy, false);
        }


        /// <summary>
        /// Initialize DtmChildren for a root.
        /// </summary>
        public static bool InitializeDtmChildren(DtmProxy dtmProxy)
        {
            // Returns true unless a usable, uninstantiated child fails to initialize.
            bool result = true;

            // Precondition: dtmProxy must be non-null. A null or empty DtmChildren list returns
            // true.
            if (dtmProxy.DtmChildren != null && dtmProxy.DtmChildren.Count > 0)
            {
                // Unlike InitializePathToDtm, the loop does not stop at a failure, so each
                // remaining eligible child is still attempted. Children that already have an
                // object or are not usable are skipped.
                foreach (DtmProxy node in dtmProxy.DtmChildren)
                {
                    if (node.EncapsulatedObject == null)
                    {
                        if (node.IsUsable)
                        {
                            // A child that fails here makes the whole result false.
                            if (!node.InitializeDTM(false))
                            {
                                result = false;
                            }
                        }
                    }
                }
            }
            else
            {
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Setup Topology.<br />
        /// (1) A child of the project needs no topology setup.<br />
        /// (2) Otherwise validate the child at the parent channel and call OnAddChild.<br />
        /// </summary>
        public static bool SetupTopology(ProjectNode parent, DtmProxy child)
        {
            // Both arguments are checked and logged as Critical before throwing.
            bool result = false;

            if (parent == null)
            {
                TraceWrapper.WriteMessageToLog(FdtMethodWrapper.traceSource, null, "ArgumentNullException.Parent", System.Diagnostics.TraceEventType.Critical);
                throw new System.ArgumentNullException("parent");
            }

            if (child == null)
            {
                TraceWrapper.WriteMessageToLog(FdtMethodWrapper.traceSource, parent.ResourceManager, "ArgumentNullException.Child", System.Diagnostics.TraceEventType.Critical);
                throw new System.ArgumentNullException("child");
            }

            // A parent that is the project returns true without any topology calls.
            if (parent is Project)
            {
                return true;
            }
            
            // Any other parent must be an FdtChannelProxy, because after validation it is cast
            // directly when calling TopologyOnAddChild.
            if (FdtMethodWrapper.TopologyValidateAddChild(parent, child))
            {
                FdtMethodWrapper.TopologyOnAddChild((FdtChannelProxy)parent, child);
                result = true;
            }
            else
            {
                TraceWrapper.WriteMessageToLog(FdtMethodWrapper.traceSource, parent.ResourceManager, "FdtMethodWrapper.AddChild.TopologyValidateAddChildFailed", System.Diagnostics.TraceEventType.Critical);
            }
            
            return result;
        }

        /// <summary>
        /// Initialize all the stuff for Channels.
        /// </summary>
        public static bool InitializeChannels(DtmProxy dtmProxy, bool isNewInstance)
        {
            // Any exception from CreateChannels is swallowed and turned into false. Precondition:
            // dtmProxy.Parent must be non-null for the check below.
            bool	result = false;

            try
            {
                result = FdtMethodWrapper.CreateChannels(dtmProxy, isNewInstance);
            }
            catch (System.Exception)
            {
                result = false;
            }

            // When the direct parent holds no object and is the project, the root node was added
            // and result is kept. Otherwise, if the ParentDtm also has no object, result is forced
            // to false even after the channels were created.
            if (dtmProxy.Parent.EncapsulatedObject == null)
            {
                if (dtmProxy.Parent is Project)
                {
                    TraceWrapper.WriteMessageToLog(FdtMethodWrapper.traceSource, dtmProxy.ResourceManager, "FdtMethodWrapper.AddChild.RootNodeAdded", System.Diagnostics.TraceEventType.Information);
                }
                else if (dtmProxy.ParentDtm.EncapsulatedObject == null)
                {
                    TraceWrapper.WriteMessageToLog(FdtMethodWrapper.traceSource, dtmProxy.ResourceManager, "Error.CreateDtmFailed", System.Diagnostics.TraceEventType.Error);
                    result = false;
                }
            }

            return result;
        }

		/// <summary>
		/// Get the channel type information from the channel parameter document and the bus category.
		/// </summary>
		///	<param name="busCategory">BusCategory.</param>
		///	<param name="fdtXmlDocument">fdtXmlDocument.</param>
		///	<returns>Channel type information.</returns>
		public static FdtChannelTypeInformation GetFdtChannelTypeInformation(string fdtXmlDocument, Syritia.Fdt.Container.XmlWrapper.IBusCategory busCategory)
		{	
			// The channel type is picked first from the document and then from the bus category.
			// busCategory is only read in the else branch, so in the Basic branch it is passed
			// along unread.
			FdtChannelTypeInformation result;
			// A null or empty document, or one that contains the basic schema reference anywhere
			// as a substring, gives a Basic_Channel regardless of the bus. For example, an empty
			// document with a Profibus bus category still yields Basic_Channel.
			if ((string.IsNullOrEmpty(fdtXmlDocument)) || (fdtXmlDocument.Contains("x-schema:FDTBasicChannelParameterSchema.xml")))
			{
				result = new FdtChannelTypeInformation(Syritia.Fdt.Container.ChannelType.Basic_Channel, busCategory, fdtXmlDocument, "x-schema:FDTBasicChannelParameterSchema.xml");
			}
			else
			{
				Guid busCategoryValue = busCategory.BusCategoryValue;
				// Both Profibus DPV0 and DPV1 map to the same Profibus channel type and schema.
				if ((busCategoryValue == Syritia.Fdt.Container.GlobalVariables.ProfibusDPV0Id)		|| (busCategoryValue == Syritia.Fdt.Container.GlobalVariables.ProfibusDPV1Id))
				{
					result = new FdtChannelTypeInformation(Syritia.Fdt.Container.ChannelType.Profibus_Channel, busCategory, fdtXmlDocument, "x-schema:FDTProfibusChannelParameterSchema.xml");
				}
				else if (busCategoryValue == Syritia.Fdt.Container.GlobalVariables.ProfinetIOId)
				{
					result = new FdtChannelTypeInformation(Syritia.Fdt.Container.ChannelType.Profinet_Channel, busCategory, fdtXmlDocument, "x-schema:FDTProfinetIOChannelParameterSchema.xml");
				}
				else if (busCategoryValue == Syritia.Fdt.Container.GlobalVariables.InterbusPCPId)
				{
					result = new FdtChannelTypeInformation(Syritia.Fdt.Container.ChannelType.Interbus_Channel, busCategory, fdtXmlDocument, "x-schema:FDTInterbusChannelParameterSchema.xml");
				}
                else if (busCategoryValue == GlobalVariables.HartId)
                {
                    result = new FdtChannelTypeInformation(Syritia.Fdt.Container.ChannelType.Hart_Channel, busCategory, fdtXmlDocument, "x-schema:FDTHARTChannelParameterSchema.xml");
                }
                else if (busCategoryValue == GlobalVariables.EthercatId)
                {
                    result = new FdtChannelTypeInformation(Syritia.Fdt.Container.ChannelType.Ethercat_Channel, busCategory, fdtXmlDocument, "x-schema:FDTEtherCATChannelParameterSchema.xml");
                }
				else
				{
					// An unrecognized bus category uses the two-argument constructor, so neither
					// the document nor a schema name is stored.
					result = new FdtChannelTypeInformation(Syritia.Fdt.Container.ChannelType.Unknown, busCategory);
				}
			}
			return result;
		}

        /// <summary>
        /// Return the inner DtmInformation with the DtmInfo elements set to the dtmInfo prefix
        /// </summary>
        public static string GetDtmInfo(string dtmInformation)
        {
            // null is returned for null or empty input and for XML that fails to parse.
            string result = null;
            if (!string.IsNullOrEmpty(dtmInformation))
            {
                try
                {
                    if (!string.IsNullOrEmpty(dtmInformation))
                    {
                        XmlDocument doc = new XmlDocument();
                        // With XmlResolver null, LoadXml does not fetch external DTDs or entities.
                        doc.XmlResolver = null;
                        doc.LoadXml(dtmInformation);
                        // Prefixes are added by plain text replacement on the inner XML of the
                        // root element, not through the DOM, so only these exact spellings change.
                        // For example, an opening DtmInfo tag carrying the
                        // x-schema:DTMInformationSchema.xml default namespace becomes a
                        // dtmInfo:DtmInfo tag without that attribute. The open-ended patterns for
                        // closing DtmInfo, DtmSchemaPath followed by a space, and FDTVersion also
                        // cover tags that carry attributes.
                        result = doc.DocumentElement.InnerXml.ToString().Replace("DtmInfo xmlns=\"x-schema:DTMInformationSchema.xml\"", "dtmInfo:DtmInfo").
                                                                        Replace("</DtmInfo", "</dtmInfo:DtmInfo").

                                                                        Replace("<DtmDeviceTypes>", "<dtmInfo:DtmDeviceTypes>").
                                                                        Replace("</DtmDeviceTypes>", "</dtmInfo:DtmDeviceTypes>").

                                                                        Replace("<DtmSchemaPaths>", "<dtmInfo:DtmSchemaPaths>").
                                                                        Replace("</DtmSchemaPaths>", "</dtmInfo:DtmSchemaPaths>").

                                                                        Replace("<DtmSchemaPath>", "<dtmInfo:DtmSchemaPath>").
                                                                        Replace("<DtmSchemaPath ", "<dtmInfo:DtmSchemaPath ").
                                                                       
                                                                        Replace("</DtmSchemaPath>", "</dtmInfo:DtmSchemaPath>").

                                                                        Replace("<FDTVersion", "<dtmInfo:FDTVersion"); 
                    }
                }
                catch (Exception ex)
                {
                    // Any failure, including a parse error, is logged as Critical and leaves
                    // result null.
                    TraceWrapper.WriteMessageToLog(FdtMethodWrapper.traceSource, null, "ArgumentNullException.GetDtmInfo", ex.Message, System.Diagnostics.TraceEventType.Critical);
                }
            }

            return result;
        }

        /// <summary>
        /// Return a string with the DtmInformation only for catalog dtmProxy
        /// </summary>
        public static string GetDtmInformation(DtmProxy dtmProxy)
        {
            // Unlike the other wrappers, this method does not consult the state machine. Argument
            // and interface errors are logged as Critical and thrown to the caller.
            string result = null;
            if (dtmProxy == null)
            {
                TraceWrapper.WriteMessageToLog(FdtMethodWrapper.traceSource, null, "ArgumentNullException.DtmProxy", System.Diagnostics.TraceEventType.Critical);
                throw new System.ArgumentNullException("dtmProxy");
            }

            TraceWrapper.WriteMessageToLog(FdtMethodWrapper.traceSource, dtmProxy.ResourceManager, "FdtMethodWrapper.GetDtmInformation", dtmProxy.Name, System.Diagnostics.TraceEventType.Information);

            // Proceeds only when IsCatalogObject is true. Any other proxy gets a
            // MethodAccessException.
            if (!dtmProxy.IsCatalogObject)
            {
                TraceWrapper.WriteMessageToLog(FdtMethodWrapper.traceSource, dtmProxy.ResourceManager, "MethodAccessException.MethodNoCallableForCatalogObjects", System.Diagnostics.TraceEventType.Critical);
                throw new System.MethodAccessException("MethodAccessException.MethodNoCallableForCatalogObjects");
            }

            IDtmInformation dtmInformation = dtmProxy.EncapsulatedObject as IDtmInformation;
            if (dtmInformation == null)
            {
                TraceWrapper.WriteMessageToLog(FdtMethodWrapper.traceSource, dtmProxy.ResourceManager, "ArgumentNullException.DtmInformation", System.Diagnostics.TraceEventType.Critical);
                throw new System.ArgumentNullException("dtmInformation");
            }

            try
            {
                // The DTM's information string is returned unchanged. An exception is logged and
                // becomes null.
                result = dtmInformation.GetInformation();
            }
            catch (Exception ex)
            {
                TraceWrapper.WriteMessageToLog(FdtMethodWrapper.traceSource, dtmProxy.ResourceManager, "Error.DtmThrowException", ex.Message, System.Diagnostics.TraceEventType.Error);
                result = null;
            }

            return result;
        }
        #endregion
	}
}
