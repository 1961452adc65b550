namespace Syritia.Internal.Fdt.Container
{
	using System.Xml;
	using Syritia.Components.Helpers;
	using Syritia.Fdt.Container;
	using Jigfdt.Fdt100;
	using Syritia.Internal.Fdt.Container.Manager;
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Diagnostics;
	using System.Diagnostics.CodeAnalysis;
	using System.Runtime.InteropServices;
	using System.Text;
	using System.IO;
	using System.Windows.Forms;
	
	/// <summary>
	/// Wrapper class for invokation of FDT-methods. Errors are written to the log files.
	/// </summary>
	public static partial class FdtMethodWrapper
	{
		/// <summary>
		/// method to get Dtm Informations
		/// </summary>
		/// <param name="syritiaFdtContainer">:SyritiaFdtContainer</param>
		/// <param name="dtmProxy">reference to the dtmProxy</param>
		/// <param name="namespaceManager">the namespacemanager form the xmldocument</param>
		/// <param name="dtmInformationString">the dtm information as string</param>
		/// <returns>null or the XmlNodeList</returns>
		public static XmlNodeList GetXmlNodes(SyritiaFdtContainer syritiaFdtContainer, DtmProxy dtmProxy, out XmlNamespaceManager namespaceManager, out string dtmInformationString)
		{
			if (dtmProxy == null) {
				TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException.DtmProxy", TraceEventType.Critical);
				throw new ArgumentNullException("dtmProxy");
			}
			
			// Device type data is read only from catalogue proxies; instance proxies are rejected.
			if (!dtmProxy.IsCatalogObject) {
				TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, "MethodAccessException.MethodNoCallableForCatalogObjects", TraceEventType.Critical);
				throw new MethodAccessException("MethodAccessException.MethodNoCallableForCatalogObjects");
			}

			string dtmInformation = GetDtmInformation(dtmProxy);
			// An empty catalogue answer gives a null list, an empty information string and no
			// namespace manager, instead of an exception.
			if (string.IsNullOrEmpty(dtmInformation)) {
				dtmInformationString = string.Empty;
				namespaceManager = null;
				return null;
			}
			
			dtmInformationString = dtmInformation;
			
			// The schema paths named in the document are checked before the device types are read.
			// The namespace manager out value is overwritten by the second query, so callers get
			// the one for the data types schema.
			XmlNodeList xmlNodes = XmlSupport.GetXmlNodeList(dtmInformation, 
			                                                 "//def:DtmSchemaPath", 
			                                                 "def", 
			                                                 "x-schema:DTMInformationSchema.xml", 
			                                                 out namespaceManager, 
			                                                 ((SyritiaFdtContainer)dtmProxy.SyritiaFdtContainer).ResourceManager);
			SchemaManager.CheckSchemaPaths(xmlNodes, ((SyritiaFdtContainer)dtmProxy.SyritiaFdtContainer).GetXmlSchemaPath());
			return XmlSupport.GetXmlNodeList(dtmInformation, 
			                                 "//fdt:DtmDeviceType", 
			                                 "fdt", 
			                                 "x-schema:FDTDataTypesSchema.xml", 
			                                 out namespaceManager, 
			                                 ((SyritiaFdtContainer)dtmProxy.SyritiaFdtContainer).ResourceManager);
		}
		
		/// <summary>
		/// method to get Dtm Information
		/// </summary>
		/// <param name="syritiaFdtContainer">the syritiaFdtContainer</param>
		/// <param name="dtmProxy">reference to the dtmProxy</param>
		/// <param name="xmlNodeDeviceType">current xmlNodeDeviceType</param>
		/// <param name="namespaceManager">the namespacemanager form the xmldocument</param>
		/// <param name="implementedCategories">flags for this catalogObject</param>
		/// <param name="version">version of this catalogObject</param>
		/// <param name="threadingModel">Contains the ThreadingModel=apartment or ThreadingModel=both.</param>
		/// <returns>a new DtmProxy</returns>
		public static DtmProxy GetDtmType(SyritiaFdtContainer syritiaFdtContainer, DtmProxy dtmProxy, XmlNode xmlNodeDeviceType, XmlNamespaceManager namespaceManager, ImplementedCategories implementedCategories, string version, string threadingModel)
		{
			if (dtmProxy == null) {
				TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException.DtmProxy", TraceEventType.Critical);
				throw new ArgumentNullException("dtmProxy");
			}

			if (!dtmProxy.IsCatalogObject) {
				TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, "MethodAccessException.MethodNoCallableForCatalogObjects", TraceEventType.Critical);
				throw new MethodAccessException("MethodAccessException.MethodNoCallableForCatalogObjects");
			}

			// The new proxy is a catalogue object that shares the prog id and class id of the
			// source; only the device type node is copied into it.
			DtmProxy newDtmProxy = new DtmProxy(dtmProxy.SyritiaFdtContainer, dtmProxy.ProgId, true);
			newDtmProxy.ClassId = dtmProxy.ClassId;
			newDtmProxy.XmlDtmInfo = xmlNodeDeviceType.OuterXml;
			
			// set DtmProxy properties
			newDtmProxy.DeviceTypeInfo = XmlSupport.GetAttribute(xmlNodeDeviceType, "deviceTypeInformation", dtmProxy.ResourceManager);
			newDtmProxy.SubDeviceType = XmlSupport.GetAttribute(xmlNodeDeviceType, "subDeviceType", dtmProxy.ResourceManager);
			newDtmProxy.DeviceTypeId = XmlSupport.GetAttribute(xmlNodeDeviceType, "deviceTypeId", dtmProxy.ResourceManager);
			XmlQuickAccess.SetVersionInformation(xmlNodeDeviceType, "./fdt:VersionInformation", namespaceManager, newDtmProxy);
			XmlQuickAccess.SetLanguageIds(xmlNodeDeviceType, "./fdt:SupportedLanguages/fdt:LanguageId", namespaceManager, newDtmProxy);
			XmlQuickAccess.SetBusCategoryEntries(dtmProxy.ResourceManager, xmlNodeDeviceType, "./fdt:BusCategories/fdt:BusCategory", namespaceManager, newDtmProxy, implementedCategories);
			SetDtmProxyProperties(newDtmProxy, implementedCategories, version, threadingModel);
			
			// Load Device Icon
			XmlQuickAccess.SetIcon(xmlNodeDeviceType, "./fdt:DeviceIcon", namespaceManager, newDtmProxy);
				
			// Device identification is optional and is asked for only from DTMs that implement
			// IDtmInformation2 and declare at least one bus category; only the first category is
			// used.
			IDtmInformation2 dtmInformation2 = dtmProxy.EncapsulatedObject as IDtmInformation2;
			
			if (dtmInformation2 != null) {
				string DTMTypeReqDoc = XmlQuickAccess.GetDtmTypeRequestDocument(dtmProxy.ResourceManager, xmlNodeDeviceType);
				
				// Get DeviceIdentification
				if (newDtmProxy.busCategories != null && newDtmProxy.busCategories.Count > 0)
				{
					string busCategory = newDtmProxy.busCategories[0].BusCategoryValue.ToString();
					string result = null;
					
					// Any exception from the DTM is logged and leaves result null, so the proxy is
					// still returned without identifications.
					try
					{
						result = dtmInformation2.GetDeviceIdentificationInformation(DTMTypeReqDoc, busCategory);
					}
					catch (MissingMethodException missingMethodException)
					{
						TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, "Error.DtmThrowException", missingMethodException.Message, TraceEventType.Error);
					}
					catch (Exception exception)
					{
						TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, "Error.DtmThrowException", exception.Message, TraceEventType.Error);
					}
						
					if (!string.IsNullOrEmpty(result))
					{
						Syritia.Fdt.Container.XmlWrapper.IDeviceIdentifications deviceIdentifications = null;
						try
						{
							// The identification document is checked against a schema folder named
							// after the bus category inside the container schema path.
							string xmlSchemaPathWithBusCategory = Path.Combine(syritiaFdtContainer.GetXmlSchemaPath(), busCategory);
							deviceIdentifications = XmlWrapper.DeviceIdentifications.CreateInstance(result, xmlSchemaPathWithBusCategory, false); 
						} 
						catch (Exception exception)
						{
							TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, "Error.DtmThrowException", exception.Message, TraceEventType.Error);
						}
						// A parse failure leaves DeviceIdentifications null, even if a value was
						// set earlier.
						newDtmProxy.DeviceIdentifications = deviceIdentifications;
					}
				}
			}
	
			return newDtmProxy;
		}
		
		/// <summary>
		/// Sets the communication path to DTM.
		/// </summary>
		/// <param name="dtmProxy">Object which encapsulates the instance of the DTM COM-Server.</param>
		/// <returns>
		/// <c>True</c> message succseed, <c>False</c> message failed or the command has not been started.
		/// </returns>
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Jigfdt Specification Implemetation")]
		public static bool SetCommunicationPathToDtm(DtmProxy dtmProxy)
		{
			bool result = true;

			if (dtmProxy == null) {
				TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException.DtmProyx", TraceEventType.Critical);
				throw new ArgumentNullException("dtmProyx");
			}
						
			// A node under a channel, or one whose parent DTM is already online, can connect on
			// its own. Otherwise the offline ancestors from the root down are connected first.
			if(dtmProxy.Parent.GetNodeType() == NodeType.Channel || dtmProxy.ParentDtm.DtmState != DtmState.Offline)
			{
				result = true;
				if(dtmProxy.DtmState == DtmState.Offline)
				{
					// The flag is reset before the attempt so a failed connect never leaves a
					// stale success mark.
					dtmProxy.connectFinishedSuccessfully = false;
					result = DtmSetCommunication(dtmProxy);
					if (result)
					{
						dtmProxy.connectFinishedSuccessfully = true;
					}
				}
			}
			else
			{
				// The list is walked in order, so each parent is connected before its child. Nodes
				// whose parent is still offline are skipped, and the first failed connect stops
				// the walk.
				IList<IDtmProxy> subTreeToChildList = TreeMethods.GetSubTreeToChild(null, dtmProxy, true, dtmProxy.ResourceManager);
				foreach (DtmProxy currentDtmProxy in subTreeToChildList) {
					if (currentDtmProxy.DtmState == DtmState.Offline)
					{
						if (!(currentDtmProxy.Parent.GetNodeType() == NodeType.Channel || currentDtmProxy.ParentDtm.DtmState != DtmState.Offline))
						{
							continue;
						}
						//Verify that some activities from Initialisation occurred
						//otherwise call once
						if (currentDtmProxy.EncapsulatedObject == null)
						{
							currentDtmProxy.InitializeDTM(false);
						}
						result = true;
						// The state is checked again because the initialization just above may
						// already have changed it.
						if (currentDtmProxy.DtmState == DtmState.Offline)
						{
							currentDtmProxy.connectFinishedSuccessfully = false;
							result = DtmSetCommunication(currentDtmProxy);
							if (result)
							{
								currentDtmProxy.connectFinishedSuccessfully = true;
							}
						}
						
						if (result == false)
						{
							break;
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Sets the communication path to DTM with background worker.
		/// </summary>
		/// <param name="dtmProxy">Object which encapsulates the instance of the DTM COM-Server.</param>
		/// <param name="backgroundWorker">it is used to report the progress back to the MIC (or other clients) </param>
		/// <returns>
		/// <c>True</c> message succseed, <c>False</c> message failed or the command has not been started.
		/// </returns>
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Jigfdt Specification Implemetation")]
		public static bool SetCommunicationPathToDtm(DtmProxy dtmProxy, BackgroundWorker backgroundWorker)
		{
			bool result = true;
			int progressCount = 0;
			int maxCount = 0;
			
			if (dtmProxy == null)
			{
				TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException.DtmProyx", TraceEventType.Critical);
				throw new ArgumentNullException("dtmProyx");
			}

			if (dtmProxy.Parent.GetNodeType() == NodeType.Channel || dtmProxy.ParentDtm.DtmState != DtmState.Offline)
			{
				result = true;
				
				if (dtmProxy.DtmState == DtmState.Offline)
				{
					dtmProxy.connectFinishedSuccessfully = false;
					result = DtmSetCommunication(dtmProxy);
					maxCount = 1;
					progressCount++;
					
					// reporting
					int progressPercentage = progressCount * 100 / maxCount;
					StringBuilder progressInformation = new StringBuilder();
					progressInformation.Append(dtmProxy.Name);
					progressInformation.Append(" ( ");
					progressInformation.Append(progressCount);
					progressInformation.Append(" / ");
					progressInformation.Append(maxCount);
					progressInformation.Append(" )");
					backgroundWorker.ReportProgress(progressPercentage, progressInformation.ToString());
					
					
					if (result)
					{
						dtmProxy.connectFinishedSuccessfully = true;
					}
				}
			}
			else
			{
				IList<IDtmProxy> subTreeToChildList = TreeMethods.GetSubTreeToChild(null, dtmProxy, true, dtmProxy.ResourceManager);
				// The total counts every node in the path, including those already online or
				// skipped. Progress therefore may not reach 100 percent; with 3 nodes and 2
				// connected, the last report is 66.
				maxCount = subTreeToChildList.Count;
				foreach (DtmProxy currentDtmProxy in subTreeToChildList)
				{
					if (currentDtmProxy.DtmState == DtmState.Offline)
					{
						if (!(currentDtmProxy.Parent.GetNodeType() == NodeType.Channel || currentDtmProxy.ParentDtm.DtmState != DtmState.Offline))
						{
							continue;
						}
						
						//Verify that some activities from Initialisation occurred
						//otherwise call once, we don't need the returned value.
						if (currentDtmProxy.EncapsulatedObject == null)
						{
							currentDtmProxy.InitializeDTM(false);
						}
						
						result = true;
						
						if (currentDtmProxy.DtmState == DtmState.Offline)
						{
							currentDtmProxy.connectFinishedSuccessfully = false;
							result = DtmSetCommunication(currentDtmProxy);
							progressCount++;
							
							// reporting	
							int progressPercentage = progressCount * 100 / maxCount;
							StringBuilder progressInformation = new StringBuilder();
							progressInformation.Append(currentDtmProxy.Name);
							progressInformation.Append(" ( ");
							progressInformation.Append(progressCount);
							progressInformation.Append(" / ");
							progressInformation.Append(maxCount);
							progressInformation.Append(" )");
							backgroundWorker.ReportProgress(progressPercentage, progressInformation.ToString());
							
							
							if (result)
							{
								currentDtmProxy.connectFinishedSuccessfully = true;
							}
						}
						
						if (result == false)
						{
							break;
						}
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Disconnective communication path of the dtm
		/// </summary>
		/// <param name="dtmProxy">Object which encapsulates the instance of the DTM COM-Server.</param>
		/// <param name="WaitTime">Total timeout for the MsgWaitForMultipleObjects Api-Call</param>
		/// <param name="MaxTimeOutCount">Max. number of repeats for the MsgWaitForMultipleObjects Api-Call</param>
		/// <returns>
		/// <para>&gt;= 0 message succseed, number of repetitions needed.</para>
		/// <para>-1	Waiting failed</para>
		/// <para>-2	Maximum timeout count has been reached</para>
		/// <para>-3	Could not prepare to release the communication</para>
		/// <para>-4	DTM state is not fit to the call</para>
		/// </returns>
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Jigfdt Specification Implemetation")]
		public static int DisconnectDtm(DtmProxy dtmProxy, int WaitTime, int MaxTimeOutCount)
		{
			if (dtmProxy == null) {
				TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException.DtmProyx", TraceEventType.Critical);
				throw new ArgumentNullException("dtmProyx");
			}
			
			int result = -1;
			int timeoutCount = 0;
			
			if(dtmProxy.DtmState == DtmState.Offline)
			{
				return 0;
			}
			
			// Only the Online, Initialized, Configuring and Operating states may be disconnected;
			// an Offline proxy returned 0 above, and any other state returns -4.
			if(dtmProxy.DtmState == DtmState.Online		|| 
			   dtmProxy.DtmState == DtmState.Initialized || 
			   dtmProxy.DtmState == DtmState.Configuring || 
			   dtmProxy.DtmState == DtmState.Operating)
			{
				// If the DTM refuses to prepare the release, the method returns -3 at once and
				// never waits. A listener registered for OnlineStateChanged is still told the node
				// is offline.
				if(DtmPrepareToReleaseCommunication(dtmProxy) == false)
				{
					if((dtmProxy.AsynchronousResponseEvent & AsynchronousResponseEvent.OnlineStateChanged) == AsynchronousResponseEvent.OnlineStateChanged)
					{
						((SyritiaFdtContainer)dtmProxy.SyritiaFdtContainer).OnOnlineStateChanged(dtmProxy.systemTag, false);
					}
					
					return -3;
				}
				
				//Process all messages
				Application.DoEvents();
				
				// repeat until the DTM is offline
				while(dtmProxy.DtmState != DtmState.Offline)
				{
					// Each pass waits at most WaitTime for a message or signal, so the UI thread
					// keeps pumping while the DTM finishes its asynchronous disconnect. The loop
					// ends only when the state becomes Offline, the timeout limit is hit, or the
					// wait fails.
					int returnValue = NativeMethods.MsgWaitForMultipleObjectsEx(0,
																				null, 
					                                                            WaitTime, 
					                                                            NativeMethods.QS_ALLEVENTS, 
					                                                            NativeMethods.MWMO_INPUTAVAILABLE);

					//All events are signaled.
					if(returnValue == 0)
					{
						// Process all messages
						Application.DoEvents();
					}
					
					// This check comes after one wait, so a MaxTimeOutCount of 0 still allows one
					// wait before -2 is returned. With MaxTimeOutCount 3, at most four waits run.
					if(timeoutCount >= MaxTimeOutCount)
					{
						result = -2;
						break;
					}
					
					// 258 is the Win32 wait-timeout code; only timeouts count toward
					// MaxTimeOutCount, while message wake-ups loop without counting.
					if(returnValue == 258)
					{
						timeoutCount++;
						Application.DoEvents();
					}
					else if(returnValue == -1)
					{
						result = -1;
						break;
					}
				}
				
				// Reaching Offline overrides an earlier -1 or -2, so the return value is the
				// number of timeouts spent waiting, for example 2 if two waits timed out.
				if(dtmProxy.DtmState == DtmState.Offline)
				{
					result = timeoutCount;
				}
				
				// if off-line state from a DTM/Channel ask controller,
				// even the DTM/Channel has unofficially changed is
				if(((dtmProxy.AsynchronousResponseEvent & AsynchronousResponseEvent.DtmCommunicationChanged)
				    == AsynchronousResponseEvent.DtmCommunicationChanged) &&
				   !((dtmProxy.AsynchronousResponseEvent & AsynchronousResponseEvent.DtmStateChanged	) 
				     == AsynchronousResponseEvent.DtmStateChanged)) 
				{
					// ask controller
					((SyritiaFdtContainer)dtmProxy.SyritiaFdtContainer).OnOnlineStateChanged(dtmProxy.systemTag, false);
					
				}
			}
			else
			{
				// DTM state is not fit to the call
				return -4;
			}
			
			return result;
		}
		
		/// <summary>
		/// Unmanaged Call. Creates COM instance of the dtm with recursive transition (catalogObject -> Created).
		/// </summary>
		/// <param name="dtmProxy">Object which encapsulates the instance of the DTM COM-Server.</param>
		/// <param name="verifyChildren">a bool to decide, if the CheckStateDTMChildren method should be checked (after
		/// connecting the DTM and the Channel (Adhock-Scan-Function) verifying the state is not necessry).</param>
		/// <returns>
		/// <c>True</c> message succseed, <c>False</c> message failed or the command has not been started.
		/// </returns>
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Jigfdt Specification Implemetation")]
		public static bool DtmCreateComInstance(DtmProxy dtmProxy, bool verifyChildren)
		{
			Type type = null;
			bool createInstanceResult = false;
			bool stateTransitionResult = false;
			
			if (dtmProxy == null) {
				TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException.DtmProxy", TraceEventType.Critical);
				throw new ArgumentNullException("dtmProxy");
			}
			
			TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, "FdtMethodWrapper.DtmCreateComInstance", dtmProxy.Name, TraceEventType.Information);
			if(dtmProxy.StateMachine.CanExecuteMethod(FdtMethod.CreateInstance))
			{
				try
				{
					try
					{
						// A lookup failure is only logged; type stays null and the proxy is
						// treated as not installed.
						type = ActivationContextHelper.GetTypeFromProgID(dtmProxy.ProgId, dtmProxy.SxSPreference, false);
					} 
					catch
					{
						TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, "FdtMethodWrapper.DtmCreateComInstance.DtmReturnedGuidInsteadProgId", dtmProxy.Name, TraceEventType.Information);
					}
					
					if(type != null)
					{
						//(CreateInstance is true, so Transition with method call is valid)
						stateTransitionResult = dtmProxy.StateMachine.ChangeStateAfterMethodCall(FdtMethod.CreateInstance);
						
						try
						{
							// A constructor exception thrown by the DTM arrives wrapped in
							// TargetInvocationException. It leaves encapsulatedObject null, so the
							// call reports failure instead of throwing.
							dtmProxy.encapsulatedObject = Activator.CreateInstance(type);
						}
						catch(System.Reflection.TargetInvocationException ex)
						{
							TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, "Error.CoCreateInstance.FailedBecausOfTargetInvocationExceptionOfDtm", ex.Message, TraceEventType.Error);
							dtmProxy.encapsulatedObject = null;
						}
						
						if(dtmProxy.EncapsulatedObject != null)
						{
							createInstanceResult = true;
							dtmProxy.IsInstalled = true;
							dtmProxy.IsUsable = true;
						}
					}
					else
					{
						//the dtm is failed
						dtmProxy.IsInstalled = false;
						// A DTM type that cannot be resolved makes its whole subtree unusable, and
						// the controller is told the topology changed.
						dtmProxy.IsUsable = false;
						
						//set IsUsable of the child nodes false
						foreach (IProjectNode node in TreeMethods.TraversingTree(dtmProxy, SearchType.TopDown, NodeOrder.PreOrder, dtmProxy.ResourceManager))
						{
							((ProjectNode)node).IsUsable = false;
						}
						
						//notify the controller
						((SyritiaFdtContainer)dtmProxy.SyritiaFdtContainer).OnTopologyChanged(new TopologyChangedEventArgs(dtmProxy, true));
					}
				}
				catch(Exception exception)
				{
					TraceWrapper.WriteMessageToLog(traceSource, null, "Error.CoCreateInstance.Failed", exception.ToString(), TraceEventType.Error);
					createInstanceResult = false;
				}
				
				// The state is restored only if the transition happened; if CanExecuteMethod or
				// the type lookup failed, the state never moved.
				if(stateTransitionResult == true && createInstanceResult == false)
				{
					((StateMachine)dtmProxy.StateMachine).RestorePreviousState();
				}
			}
			else
			{
				TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, "Error.CoCreateInstance.FailedBecausOfWrongState", dtmProxy.StateMachine.DtmState.ToString(), TraceEventType.Error);
			}
			
			return createInstanceResult && stateTransitionResult;
		}
		
		/// <summary>
		/// Calls DtmCreateComInstance with recursive transition (catalogObject -> Created).
		/// </summary>
		/// <param name="dtmProxy">Object which encapsulates the instance of the DTM COM-Server.</param>
		/// <returns>
		/// <c>True</c> message succseed, <c>False</c> message failed or the command has not been started.
		/// </returns>
		public static bool DtmCreateComInstance(DtmProxy dtmProxy)
		{
			return DtmCreateComInstance(dtmProxy, true);
		}
		
		/// <summary>
		/// Unmanaged call. Destroys a COM object (DTM).
		/// </summary>
		/// <param name="dtmProxy">Object which encapsulates the instance of the DTM COM-Server.</param>
		/// <returns>
		/// <c>True</c> activity was successful, otherwise <c>False</c>.
		/// </returns>
		public static bool DtmRelease(DtmProxy dtmProxy)
		{
			if(dtmProxy == null) {
				TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException.DtmProxy", TraceEventType.Critical);
				throw new ArgumentNullException("dtmProxy");
			}
			
			TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, "FdtMethodWrapper.DtmRelease", dtmProxy.Name, TraceEventType.Information);
			// Channels are released before their parent DTM, and each channel reference is cleared
			// so no proxy keeps a released COM object.
			if(Marshal.IsComObject(dtmProxy.EncapsulatedObject)) {
				
				foreach (FdtChannelProxy channel in dtmProxy.Children) {
					if(Marshal.IsComObject(channel.EncapsulatedObject)) {
						try {
							Marshal.ReleaseComObject(channel.EncapsulatedObject);
						} 
						catch (Exception exception) {
							Debug.WriteLine("Release Channel" + " - " + "Exception: " + exception.Message);
						}
						channel.fdtChannel = null;
					}
				}
				
				try {
					Marshal.ReleaseComObject(dtmProxy.EncapsulatedObject);
				} 
				catch (Exception exception) {
					Debug.WriteLine("Release DTM" + " - " + "Exception: " + exception.Message);
				}
			}
			else //not com object - dispose
			{
				// A managed DTM is disposed the same way, channels first. A failing channel
				// Dispose is logged and the remaining channels and the DTM are still disposed.
				IDisposable dtmDisposable = dtmProxy.EncapsulatedObject as IDisposable;
				if (dtmDisposable != null)
				{
					try
					{
						foreach (IProjectNode channelProxy in dtmProxy.Children)
						{
							IDisposable channelDisposable = ((IFdtChannelProxy) channelProxy).EncapsulatedObject as IDisposable;
							if (channelDisposable != null)
							{
								try
								{
									channelDisposable.Dispose();
								}
								catch (Exception exception)
								{
									TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, "Error.DtmThrowException", exception.Message, TraceEventType.Error);
								}
							}
						}
						dtmDisposable.Dispose();
					}
					catch (Exception exception)
					{
						TraceWrapper.WriteMessageToLog(traceSource, dtmProxy.ResourceManager, "Error.DtmThrowException", exception.Message, TraceEventType.Error);
					}
				}
			}
			// The reference is cleared in every branch, even when releasing or disposing threw, so
			// the proxy never points at a released object.
			dtmProxy.encapsulatedObject = null;
			
			// otherwise com instance will died
			GC.Collect();
			
			// The Release state transition decides the return value; errors from releasing or
			// disposing were only logged.
			return dtmProxy.StateMachine.ChangeStateAfterMethodCall(FdtMethod.Release);
		}

		/// <summary>
		/// Check if an instance is a valid dtm.
		/// </summary>
		/// <param name="dtmProxy">Object which encapsulates the instance of the DTM COM-Server.</param> 
		/// <returns>
		/// <c>True</c> activity was successful, otherwise <c>False</c>.
		/// </returns>
		public static bool EncapsulatesValidDtm(DtmProxy dtmProxy)
		{
			if (dtmProxy == null) {
				TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException.DtmProxy", TraceEventType.Critical);
				throw new ArgumentNullException("dtmProxy");
			}
				
			bool encapsulatesValidDtm = false;
			
			TraceWrapper.WriteMessageToLogDebug(traceSource, dtmProxy.ResourceManager, "FdtMethodWrapper.EncapsulatesValidDtm", dtmProxy.Name, TraceEventType.Verbose);
			// Only the IDtm interface is tested; a null or non-DTM object gives false.
			if (dtmProxy.EncapsulatedObject is IDtm) {
				encapsulatesValidDtm = true;
			}
			
			return encapsulatesValidDtm;
		}
		
		/// <summary>
		/// Invokes ActiveX Functions of a DTM.
		/// </summary>
		/// <param name="function">Function to invoke.</param>
		/// <param name="projectNode">Dtm Node in container the function is been invoked on.</param>
		/// <returns>
		/// <c>True</c> activity was successful, otherwise <c>False</c>.
		/// </returns>
		public static bool InvokeGuiFunction(ProjectNode projectNode, XmlWrapper.AbstractBaseFunction function)
		{
			bool result = false;
			
			try
			{
				DtmProxy dtmProxy = projectNode as DtmProxy;
				if (dtmProxy == null)
				{
					throw new ArgumentNullException("dtmProxy");
				}
				
				string functionCall = function.ReturnInstanceAsXml(projectNode.SyritiaFdtContainer.OperationPhase);
				if(string.IsNullOrEmpty(functionCall))
				{
					throw new ArgumentNullException("functionCall");
				}
				
				// get out using DtmActiveXInformation
				string xmlClassId = DtmActiveXInformationGetActiveXGuid(dtmProxy, functionCall);
				
				// call function
				bool invokeExternalFunction = false;
				if(!string.IsNullOrEmpty(xmlClassId))
				{
					result = true;
				}
				else
				{
					// internal call exists for the interface DtmActiveXControl
					if(string.IsNullOrEmpty(DtmActiveXInformationGetActiveXProgId(dtmProxy, functionCall)))
					{
						(dtmProxy.syritiaFdtContainer as SyritiaFdtContainer).StartExternalApp(dtmProxy, functionCall, projectNode.Name);
						result = true;
						invokeExternalFunction = true;
					}
					else
					{
						result = true;
					}
				}
				
				//Add Gui to UIControlManager
				if(result && !invokeExternalFunction)
				{
					result = ((SyritiaFdtContainer)projectNode.SyritiaFdtContainer).UIControlManager.AddUIControl(dtmProxy, dtmProxy.EncapsulatedObject, functionCall, false);
				}
			}
			catch(ArgumentNullException argumentNullException)
			{
				// Only missing proxy or empty function XML are caught and turned into false; other
				// exceptions go to the caller.
				TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException.InvokeGuiFunction", argumentNullException.Message, TraceEventType.Error);
			}
			
			return result;
		}
		
		/// <summary>
		/// Invokes DoAsync Functions of a DTM.
		/// </summary>
		/// <param name="function">Function to invoke.</param>
		/// <param name="projectNode">Dtm Node in container the function is been invoked on.</param>
		/// <returns>
		/// <c>True</c> activity was successful, otherwise <c>False</c>.
		/// </returns>
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Jigfdt Specification Implemetation")]
		public static bool InvokeNonGuiFunction(ProjectNode projectNode, XmlWrapper.Function function)
		{
			// try to send request
			// create an invokeId and a waitHandle
			string instanceAsXml;
			// An invoke id is registered for the node before the XML is checked, so an empty
			// function still leaves an entry created.
			string invokeId = ((SyritiaFdtContainer)projectNode.SyritiaFdtContainer).InvokeIdObjectManager.CreateInvokeIdForNewEntry(projectNode);
			instanceAsXml = function.ReturnInstanceAsXml(projectNode.SyritiaFdtContainer.OperationPhase);
			
			if(instanceAsXml == null || instanceAsXml.Length < 1)
			{
				TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException.InstanceAsXml", TraceEventType.Critical);
				throw new ArgumentNullException("instanceAsXml");
			}
	   	
			// The node must be a DtmProxy; any other ProjectNode makes the cast throw.
			return DtmInvokeFunctionRequest((DtmProxy)projectNode, invokeId, instanceAsXml);
	   	}
		
		/// <summary>
		/// Sets Interfaces which the main dtm supports to currentDtmProxy.
		/// </summary>
		/// <param name="currentDtmProxy">DtmProxy Object for the current use case.</param>
		/// <param name="mainDtmProxy">DtmProxy Object for the main DTM Proxy</param>
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Jigfdt Specification Implemetation")]
		public static void SetSupportedInterfaces(DtmProxy currentDtmProxy, DtmProxy mainDtmProxy)
		{
			// Interface support is read from the main DTM's COM object and stored on
			// currentDtmProxy; each flag is set to true or false every time, so no old value
			// remains.
			IDtm Dtm = mainDtmProxy.EncapsulatedObject as IDtm;
			if (Dtm == null)
			{
				TraceWrapper.WriteMessageToLog(traceSource, currentDtmProxy.ResourceManager, "ArgumentNullException.Dtm", TraceEventType.Critical);
				throw new ArgumentNullException("dtm");
			}
			
			if (mainDtmProxy.EncapsulatedObject is IDtm2)
			{
				TraceWrapper.WriteMessageToLogDebug(traceSource, currentDtmProxy.ResourceManager, "SupportedInternface.Dtm2", TraceEventType.Verbose);
				currentDtmProxy.SupportsIDtm2 = true;
			}
			else
			{
				TraceWrapper.WriteMessageToLogDebug(traceSource, currentDtmProxy.ResourceManager, "UnsupportedInternface.Dtm2", TraceEventType.Verbose);
				currentDtmProxy.SupportsIDtm2 = false;
			}
			
			if(mainDtmProxy.EncapsulatedObject is IDtmActiveXControl)
			{
				TraceWrapper.WriteMessageToLogDebug(traceSource, currentDtmProxy.ResourceManager, "SupportedInternface.DtmActiveXControl", TraceEventType.Verbose);
				// Support for IDtmActiveXControl is what sets the ActiveX information flag.
				currentDtmProxy.SupportsIDtmActiveXInformation = true;
			}
			else
			{
				TraceWrapper.WriteMessageToLogDebug(traceSource, currentDtmProxy.ResourceManager, "UnsupportedInternface.DtmActiveXControl", TraceEventType.Verbose);
				currentDtmProxy.SupportsIDtmActiveXInformation = false;
			}
			
			if(mainDtmProxy.EncapsulatedObject is IDtmImportExport)
			{
				TraceWrapper.WriteMessageToLogDebug(traceSource, currentDtmProxy.ResourceManager, "SupportedInternface.IDtmImportExport", TraceEventType.Verbose);
				currentDtmProxy.SupportsIDtmImportExport = true;
			}
			else
			{
				TraceWrapper.WriteMessageToLogDebug(traceSource, currentDtmProxy.ResourceManager, "UnsupportedInternface.IDtmImportExport", TraceEventType.Verbose);
				currentDtmProxy.SupportsIDtmImportExport = false;
			}
			
			if(mainDtmProxy.EncapsulatedObject is IDtmOnlineParameter)
			{
				TraceWrapper.WriteMessageToLogDebug(traceSource, currentDtmProxy.ResourceManager, "SupportedInternface.IDtmOnlineParameter", TraceEventType.Verbose);
				currentDtmProxy.SupportsIDtmOnlineParameter = true;
			}
			else
			{
				TraceWrapper.WriteMessageToLogDebug(traceSource, currentDtmProxy.ResourceManager, "UnsupportedInternface.IDtmOnlineParameter", TraceEventType.Verbose);
				currentDtmProxy.SupportsIDtmOnlineParameter = false;
			}
			
			if(mainDtmProxy.EncapsulatedObject is IFdtCommunicationEvents)
			{
				TraceWrapper.WriteMessageToLogDebug(traceSource, currentDtmProxy.ResourceManager, "SupportedInternface.IFdtCommunicationEvents", TraceEventType.Verbose);
				currentDtmProxy.SupportsIFdtCommunicationEvents = true;
			}
			else
			{
				TraceWrapper.WriteMessageToLogDebug(traceSource, currentDtmProxy.ResourceManager, "UnsupportedInternface.IFdtCommunicationEvents", TraceEventType.Verbose);
				currentDtmProxy.SupportsIFdtCommunicationEvents = false;
			}
			
			if(mainDtmProxy.EncapsulatedObject is IFdtCommunicationEvents2)
			{
				TraceWrapper.WriteMessageToLogDebug(traceSource, currentDtmProxy.ResourceManager, "SupportedInternface.IFdtCommunicationEvents2", TraceEventType.Verbose);
				currentDtmProxy.SupportsIFdtCommunicationEvents2 = true;
			}
			else
			{
				TraceWrapper.WriteMessageToLogDebug(traceSource, currentDtmProxy.ResourceManager, "UnsupportedInternface.IFdtCommunicationEvents2", TraceEventType.Verbose);
				currentDtmProxy.SupportsIFdtCommunicationEvents2 = false;
			}
			
			if(mainDtmProxy.EncapsulatedObject is IDtmHardwareIdentification)
			{
				TraceWrapper.WriteMessageToLogDebug(traceSource, currentDtmProxy.ResourceManager, "SupportedInternface.IDtmHardwareIdentification", TraceEventType.Verbose);
				currentDtmProxy.SupportsIDtmHardwareIdentification = true;
			}
			else
			{
				TraceWrapper.WriteMessageToLogDebug(traceSource, currentDtmProxy.ResourceManager, "UnsupportedInternface.IDtmHardwareIdentification", TraceEventType.Verbose);
				currentDtmProxy.SupportsIDtmHardwareIdentification = false;
			}
			
			if(mainDtmProxy.EncapsulatedObject is IDtmSingleDeviceDataAccess)
			{
				TraceWrapper.WriteMessageToLogDebug(traceSource, currentDtmProxy.ResourceManager, "SupportedInternface.IDtmSingleDeviceDataAccess", TraceEventType.Verbose);
				currentDtmProxy.SupportsIDtmSingleDeviceDataAccess = true;
			}
			else
			{
				TraceWrapper.WriteMessageToLogDebug(traceSource, currentDtmProxy.ResourceManager, "UnsupportedInternface.IDtmSingleDeviceDataAccess", TraceEventType.Verbose);
				currentDtmProxy.SupportsIDtmSingleDeviceDataAccess = false;
			}
		}
	}
}
