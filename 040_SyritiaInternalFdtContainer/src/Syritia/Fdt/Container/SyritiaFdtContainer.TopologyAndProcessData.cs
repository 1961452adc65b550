using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Resources;
using System.Runtime.InteropServices;
using System.Text;
using System.Xml;
using Syritia.Internal.Fdt.Container;
using IDtm = Jigfdt.Fdt100.IDtm;

#pragma warning disable 1587

namespace Syritia.Fdt.Container
{
    /// <summary>
    /// FDT container.
    /// </summary>
    public partial class SyritiaFdtContainer : ISyritiaFdtContainer, IDisposable, Jigfdt.Fdt100.IFdtContainer, Jigfdt.Fdt100.IFdtTopology, Jigfdt.Fdt100.IFdtDialog, Jigfdt.Fdt100.IDtmEvents, Jigfdt.Fdt100.IDtmEvents2, Jigfdt.Fdt100.IDtmScanEvents, Jigfdt.Fdt100.IDtmAuditTrailEvents, Jigfdt.Fdt100.IDtmSingleDeviceDataAccessEvents, Jigfdt.Fdt100.IDtmSingleInstanceDataAccessEvents, Jigfdt.FdtFa.IFdtProcessImageEvents, IFdtFaProcessImageControl, IFdtFaEvents, Jigfdt.Fdt100.IFdtActiveX, Jigfdt.Fdt100.IFdtActiveX2, IFieldbusInfo
    {
        /// <summary>
        /// Only errors and worse pass this source's level, so the Verbose and Information messages
        /// below stay silent unless the level is raised in configuration.
        /// </summary>
        private static readonly TraceSource traceSource = new TraceSource("Syritia.Fdt.Container", SourceLevels.Error);

        /// <summary>
        /// While true, child node lists are built with the proxy being inserted into the topology,
        /// so a tool asking during an add child sequence sees the new node.
        /// </summary>
        private bool isInAddChildSequence;

        private IDtmProxy dtmProxyInsertedToTopology;



        /// <summary>
        /// Gets the FDT topology data structure in XML representation containing information about the device topology starting from a given DTM node.
        /// </summary>
        /// <param name="systemTag">The SystemTag of a DTM node. May  be empty in which case the container assumes a request of the top level nodes.</param>
        /// <param name="channelPath">The device topology path starting with the channel hierarchy of the given parent node. The path is delimited by the "/" character.</param>
        /// <returns>
        /// FDT topology data structure (FdtList) in XML representation.
        /// </returns>
        public string InternalGetChildNodes(string systemTag, string channelPath)
        {
            // Stays null when the tag or the channel path matches nothing, which yields an empty
            // child list rather than an error.
            FdtChannelProxy fdtChannelProxy = null;
            try
            {
                // An empty tag requests the top level nodes, which are the children of the project;
                // the channel path is not used then.
                if (string.IsNullOrEmpty(systemTag))
                {
                    return new Syritia.Internal.Fdt.Container.XmlWrapper.DtmSystemTagListDocument(this.resourceManager, null, new Syritia.Internal.Fdt.Container.XmlWrapper.DtmChildList(this.resourceManager, null, this.project)).ToString();
                }

                if (string.IsNullOrEmpty(channelPath))
                {
                    throw new ArgumentNullException("channelPath");
                }

                TraceWrapper.WriteMessageToLogDebug(
                    SyritiaFdtContainer.traceSource,
                    this.resourceManager,
                    "IFdtTopology.GetChildNodes",
                    systemTag,
                    "Placeholder.ChannelPath",
                    channelPath,
                    TraceEventType.Verbose);

                DtmProxy targetDtmProxy = this.GetDtmProxyBySystemTag(systemTag) as DtmProxy;

                // In some cases a device (gateway) DTM is moved within the topology.
                // Because in such cases the corresponding FDT Interface method GetNodeInformation (called by GetDtmInfoList)
                // is not called the DTM proxy does not know its new parent. The parent DTM proxy is still a null reference.
                // Therefore if the given DTM node is not part of the current topology and the given SystemTag is
                // associated with the last clipboard node we use the clipboad node for continue.
                if (targetDtmProxy == null && this.InternalClipboardNode != null && this.InternalClipboardNode.SystemTag == systemTag)
                {
                    // The clipboard node is used only when its tag equals the requested one, so a
                    // stale clipboard never answers for a different node.
                    targetDtmProxy = this.InternalClipboardNode as DtmProxy;
                }

                if (targetDtmProxy != null)
                {
                    TraceWrapper.WriteMessageToLog(
                        SyritiaFdtContainer.traceSource,
                        this.resourceManager,
                        "IFdtTopology.GetChildNodes",
                        targetDtmProxy.Name,
                        TraceEventType.Information);

                    foreach (FdtChannelProxy childFdtChannel in targetDtmProxy.Children)
                    {
                        // Channel paths are compared case sensitively and by exact text; the first
                        // matching channel wins.
                        if (!string.IsNullOrEmpty(childFdtChannel.ChannelPath) && childFdtChannel.ChannelPath.Equals(channelPath))
                        {
                            fdtChannelProxy = childFdtChannel;
                            break;
                        }
                    }
                }

                if (fdtChannelProxy != null)
                {
                    if (!this.isInAddChildSequence)
                    {
                        // use an empty SystemTag as the topology is just establishing 
                        return new Syritia.Internal.Fdt.Container.XmlWrapper.DtmSystemTagListDocument(this.resourceManager, null, fdtChannelProxy, null).ToString();
                    }

                    return new Syritia.Internal.Fdt.Container.XmlWrapper.DtmSystemTagListDocument(this.resourceManager, null, fdtChannelProxy, null, this.dtmProxyInsertedToTopology).ToString();
                }

                // An unknown tag or channel still returns a well formed document with an empty
                // child list, so callers never receive null here.
                return new Syritia.Internal.Fdt.Container.XmlWrapper.DtmSystemTagListDocument(this.resourceManager, null, new Syritia.Internal.Fdt.Container.XmlWrapper.DtmChildList(this.resourceManager, null, null)).ToString();
            }
            catch (ArgumentNullException ex)
            {
                TraceWrapper.WriteMessageToLog(
                    SyritiaFdtContainer.traceSource,
                    null,
                    "ArgumentNullException.GetChildNodes",
                    ex.Message,
                    TraceEventType.Warning);

                return new Syritia.Internal.Fdt.Container.XmlWrapper.DtmSystemTagListDocument(this.resourceManager, null, new Syritia.Internal.Fdt.Container.XmlWrapper.DtmChildList(this.resourceManager, null, null)).ToString();
            }
        }

        /// <summary>
        /// Entry point for invocation with an untyped argument array; entries that are not strings
        /// become null and end up as an empty result.
        /// </summary>
        internal object InternalGetChildNodes(object[] methodParameters)
        {
            string systemTag = methodParameters[0] as string;
            string channelPath = methodParameters[1] as string;

            return this.InternalGetChildNodes(systemTag, channelPath);
        }

        /// <summary>
        /// Returns a valid and connected DTM object reference (Device DTM / Communication DTM) defined by a given SystemTag.
        /// </summary>
        /// <param name="systemTag">The unique container DTM instance identifier. </param>
        /// <returns>
        /// <see cref="IDtm"/> Interface: Will be null if the requested DTM is no longer connected. You have to call ReleaseDtmForSystemTag() when you are done with your calls to this interface. 
        /// </returns>
        public Jigfdt.Fdt100.IDtm InternalGetDtmForSystemTag(string systemTag)
        {
            IDtm dtm = null;
            try
            {
                // no valid parameter passed
                if (systemTag == null || systemTag.Length < 1)
                {
                    TraceWrapper.WriteMessageToLog(SyritiaFdtContainer.traceSource, this.resourceManager, "ArgumentNullException.SystemTag", TraceEventType.Error);
                    throw new ArgumentNullException("systemTag");
                }

                TraceWrapper.WriteMessageToLogDebug(SyritiaFdtContainer.traceSource, this.resourceManager, "IFdtTopology.GetDtmForSystemTag", systemTag, TraceEventType.Verbose);

                DtmProxy dtmProxy = this.GetDtmProxyBySystemTag(systemTag) as DtmProxy;
                if (dtmProxy != null)
                {
                    // A proxy without a live object is connected first; if that fails the result
                    // stays null, which callers read as "no longer connected".
                    dtm = dtmProxy.EncapsulatedObject as IDtm;
                    if (dtmProxy.EncapsulatedObject == null)
                    {
                        if (!FdtMethodWrapper.InitializePathToDtm(dtmProxy))
                        {
                            TraceWrapper.WriteMessageToLog(SyritiaFdtContainer.traceSource, this.resourceManager, "ArgumentNullException.Dtm", TraceEventType.Error);
                        }
                        else
                        {
                            dtm = dtmProxy.EncapsulatedObject as IDtm;
                        }
                    }
                }
            }
            catch (ArgumentNullException ex)
            {
                TraceWrapper.WriteMessageToLog(SyritiaFdtContainer.traceSource, this.resourceManager, "ArgumentNullException", ex.Message, TraceEventType.Warning);
                dtm = null;
            }

            return dtm;
        }

        internal object InternalGetDtmForSystemTag(object[] methodParameters)
        {
            string systemTag = methodParameters[0] as string;

            return this.InternalGetDtmForSystemTag(systemTag);
        }

        /// <summary>
        /// Internals the release DTM for SystemTag.
        /// </summary>
        /// <param name="systemTag">The system tag.</param>
        public bool? InternalReleaseDtmForSystemTag(string systemTag)
        {
            bool? returnValue;
            try
            {
                // no valid parameter passed
                if (systemTag == null || systemTag.Length < 1)
                {
                    TraceWrapper.WriteMessageToLog(SyritiaFdtContainer.traceSource, this.resourceManager, "ArgumentNullException.SystemTag", TraceEventType.Error);
                    throw new ArgumentNullException("systemTag");
                }

                TraceWrapper.WriteMessageToLogDebug(SyritiaFdtContainer.traceSource, this.resourceManager, "IFdtTopology.ReleaseDtmForSystemTag", systemTag, TraceEventType.Verbose);

                DtmProxy dtmProxy = this.GetDtmProxyBySystemTag(systemTag) as DtmProxy;
                if (dtmProxy != null)
                {
                    TraceWrapper.WriteMessageToLog(SyritiaFdtContainer.traceSource, this.resourceManager, "IFdtTopology.ReleaseDtmForSystemTag", dtmProxy.Name, TraceEventType.Information);
                }

                // Always true for a non empty tag, even when no proxy carries that tag; nothing is
                // released here, the call is only logged.
                returnValue = true;
            }
            catch (ArgumentNullException ex)
            {
                TraceWrapper.WriteMessageToLog(SyritiaFdtContainer.traceSource, this.resourceManager, "ArgumentNullException", ex.Message, TraceEventType.Warning);
                returnValue = false;
            }

            return returnValue;
        }

        internal object InternalReleaseDtmForSystemTag(object[] methodParameters)
        {
            string systemTag = methodParameters[0] as string;

            return this.InternalReleaseDtmForSystemTag(systemTag);
        }

        /// <summary>
        /// Gets the DTM information of all installed DTMs as concatenated XML string.
        /// </summary>
        /// <returns>Concatenated DTM information of the installed DTM types</returns>
        public string InternalGetDtmInfoList()
        {
            try
            {
                TraceWrapper.WriteMessageToLog(SyritiaFdtContainer.traceSource, this.resourceManager, "IFdtTopology.GetDtmInfoList", TraceEventType.Information);

                return this.CreateDtmInfoList();
            }
            catch (ArgumentNullException ex)
            {
                TraceWrapper.WriteMessageToLog(SyritiaFdtContainer.traceSource, this.resourceManager, "ArgumentNullException", ex.Message, TraceEventType.Warning);
                return null;
            }
        }

        /// <summary>
        /// Creates a list of the DTM information of all DTM types. 
        /// Includes DTM information which are stored in the FDT container catalog only.
        /// </summary>
        /// <returns>List of DTM infos (Concatenated XDocument)</returns>
        private string CreateDtmInfoList()
        {
            // Keys are ProgIds so each DTM type is listed once even when the catalog holds several
            // proxies sharing a ProgId; the first one seen supplies the info.
            Hashtable progIdList = new Hashtable();
            StringBuilder dtmInfoList = new StringBuilder();

            // Each DtmInfo fragment is pasted in as raw text, so every fragment must be a well
            // formed element for the whole list to parse.
            dtmInfoList.Append("<?xml version=\"1.0\"?>\n\r");
            dtmInfoList.Append("<FDT xmlns=\"x-schema:DTMInfoListSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\" xmlns:dtmInfo=\"x-schema:DTMInformationSchema.xml\">\n\r");
            dtmInfoList.Append("<DtmInfoList>\n\r");

            foreach (IDtmProxy currentDtmProxy in this.dtmCatalog.DtmTypes)
            {
                if (!progIdList.ContainsKey(currentDtmProxy.ProgId))
                {
                    string currentDtmInfos = currentDtmProxy.DtmInfo;
                    dtmInfoList.Append(currentDtmInfos);
                    dtmInfoList.Append("\n\r");
                    progIdList.Add(currentDtmProxy.ProgId, null);
                }
            }

            dtmInfoList.Append("</DtmInfoList>\n\r");
            dtmInfoList.Append("</FDT>\n\r");

            return dtmInfoList.ToString();
        }

        internal object InternalGetDtmInfoList(object[] methodParameters)
        {
            return this.InternalGetDtmInfoList();
        }

        public IList<IDtmProcessDataInfo> GetDeviceProcessDataInfo(string channelPath)
        {
            if (string.IsNullOrEmpty(channelPath))
            {
                throw new ArgumentNullException("channelPath");
            }

            // Starts empty; it is handed on by ref so the bus specific readers can append to it or
            // the caller can replace it with null.
            IList<IDtmProcessDataInfo> pdDataList = new List<IDtmProcessDataInfo>(0);

            string systemTag, hostName;

            // The path is expected as "systemTag/channelName[/...]": for "Com1/Port0/Slave3" the
            // tag is "Com1" and the channel name "Port0"; anything after the second slash is
            // ignored.
            int delimiterChannel = channelPath.IndexOf("/");
            if (delimiterChannel < 0)
            {
                System.Diagnostics.Trace.WriteLine("*** delimiterChannel < 0 ***");
                // Null, not an empty list, means the path or communication node could not be
                // resolved; an empty list means the channel was found but had no matching data.
                return null;
            }
            systemTag = channelPath.Remove(delimiterChannel);
            hostName = channelPath.Substring(delimiterChannel + 1);

            delimiterChannel = hostName.IndexOf("/");
            if (delimiterChannel >= 0)
            {
                hostName = hostName.Remove(delimiterChannel);
            }

            IDtmProxy proxyCom = this.GetDtmProxyBySystemTag(systemTag);
            if (proxyCom == null)
            {
                System.Diagnostics.Trace.WriteLine("*** proxyCom == null ***");
                return null;
            }
            try
            {
                // Only the first channel whose original name matches is handled; each branch below
                // ends the loop.
                foreach (IFdtChannelProxy proxyChannel in proxyCom.Children)
                {
                    if (proxyChannel.OriginalName != hostName)
                    {
                        continue;
                    }

                    // Only the first bus category is used when several are present, and an empty
                    // category list throws and is turned into null by the catch.
                    if (proxyChannel.BusCategories.Count != 1)
                    {
                        System.Diagnostics.Trace.WriteLine("GetDeviceProcessDataInfo(..) : More than 1 bus category!");
                    }

                    Guid busCategory = proxyChannel.BusCategories[0].BusCategoryValue;

                    if (GlobalVariables.EthercatId == busCategory)
                    {
                        if (this.GetEthercatProcessDataDescription(proxyChannel, ref pdDataList))
                        {
                            break;
                        }
                        else
                        {
                            pdDataList = null;
                            break;
                        }
                    }
                    else if (GlobalVariables.InterbusPCPId == busCategory)
                    {
                        if (this.GetInterbusProcessDataDescription(proxyChannel, ref pdDataList))
                        {
                            break;
                        }
                        else
                        {
                            pdDataList = null;
                            break;
                        }
                    }
                    else if (GlobalVariables.FFBlockProtocolId == busCategory ||
                             GlobalVariables.FFH1Id == busCategory ||
                             GlobalVariables.FFHSEId == busCategory ||
                             GlobalVariables.HartId == busCategory ||
                             GlobalVariables.ProfibusDPV0Id == busCategory ||
                             GlobalVariables.ProfibusDPV1Id == busCategory ||
                             GlobalVariables.ProfinetIOId == busCategory)
                    {
                        pdDataList = null;
                        break;
                    }
                    else
                    {
                        System.Diagnostics.Trace.WriteLine("GetDeviceProcessDataInfo(..) : Unknown bus category!");
                        pdDataList = null;
                        break;
                    }
                }
            }
            catch (Exception)
            {
                return null;
            }

            return pdDataList;
        }

        /// <summary>
        /// Returns true once at least one child device was processed; a channel without children
        /// gives false, which the caller turns into null.
        /// </summary>
        private bool GetEthercatProcessDataDescription(IFdtChannelProxy proxyChannel, ref IList<IDtmProcessDataInfo> list)
        {
            bool retVal = false;
            foreach (IDtmProxy dtmProxy in proxyChannel.Children)
            {
                string parameters = dtmProxy.GetParametersAsString();
                XmlDocument parDoc = new XmlDocument();
                parDoc.LoadXml(parameters);
                XmlNamespaceManager nsmgr = new XmlNamespaceManager(parDoc.NameTable);
                nsmgr.AddNamespace("y", "x-schema:DTMParameterSchema.xml");
                nsmgr.AddNamespace("z", "x-schema:FDTEtherCATParameterSchema.xml");

                foreach (XmlNode rxNode in parDoc.DocumentElement.SelectNodes("//z:RxPdo", nsmgr))
                {
                    // A PDO without an image bit address is placed at bit 0 of the process image.
                    string rxStart = "0";
                    XmlAttribute rxAddressAttribute = rxNode.Attributes["imageBitAddr"];
                    if (rxAddressAttribute != null)
                    {
                        rxStart = rxAddressAttribute.Value;
                    }

                    uint rxOffset = uint.Parse(rxStart);
                    string rxPdoName = rxNode.Attributes["fdt:name"].Value;

                    foreach (EthercatProcessChannelProxy processChannel in dtmProxy.ProcessChannelProxies)
                    {
                        Syritia.Internal.Fdt.Container.XmlWrapper.FdtEthercatChannel ethercatChannel = processChannel.FdtChannelData as Syritia.Internal.Fdt.Container.XmlWrapper.FdtEthercatChannel;
                        // A PDO is matched to a process channel when its name equals the channel's
                        // PDO index printed in decimal, so names in any other form never match.
                        if (ethercatChannel.RxPdoRef != null && rxPdoName == ethercatChannel.RxPdoRef.Index.ToString())
                        {
                            EthercatProcessDataInfo processInfo = new EthercatProcessDataInfo(dtmProxy.SystemTag);
                            processInfo.ChannelName = processChannel.FdtChannelData.Tag;
                            processInfo.FullPdoName = rxPdoName + "." + processInfo.ChannelName;
                            // Absolute bit position of the channel, for example image address 64
                            // plus bit position 3 gives 67.
                            processInfo.BitOffset = rxOffset + ethercatChannel.RxPdoRef.BitPosition;
                            processInfo.ProcessChProxy = processChannel;
                            list.Add(processInfo);
                        }
                    }
                }

                foreach (XmlNode txNode in parDoc.DocumentElement.SelectNodes("//z:TxPdo", nsmgr))
                {
                    string txStart = "0";
                    XmlAttribute txAddressAttribute = txNode.Attributes["imageBitAddr"];
                    if (txAddressAttribute != null)
                    {
                        txStart = txAddressAttribute.Value;
                    }

                    uint txOffset = uint.Parse(txStart);
                    string txPdoName = txNode.Attributes["fdt:name"].Value;

                    foreach (EthercatProcessChannelProxy processChannel in dtmProxy.ProcessChannelProxies)
                    {
                        Syritia.Internal.Fdt.Container.XmlWrapper.FdtEthercatChannel ethercatChannel = processChannel.FdtChannelData as Syritia.Internal.Fdt.Container.XmlWrapper.FdtEthercatChannel;
                        if (ethercatChannel.TxPdoRef != null && txPdoName == ethercatChannel.TxPdoRef.Index.ToString())
                        {
                            EthercatProcessDataInfo processInfo = new EthercatProcessDataInfo(dtmProxy.SystemTag);
                            processInfo.ChannelName = processChannel.FdtChannelData.Tag;
                            processInfo.FullPdoName = txPdoName + "." + processInfo.ChannelName;
                            processInfo.BitOffset = txOffset + ethercatChannel.TxPdoRef.BitPosition;
                            processInfo.ProcessChProxy = processChannel;
                            list.Add(processInfo);
                        }
                    }
                }

                retVal = true;
            }

            return retVal;
        }

        private bool GetInterbusProcessDataDescription(IFdtChannelProxy proxyChannel, ref IList<IDtmProcessDataInfo> pdDataInfo)
        {
            // The placeholder takes the configuration item type, such as "IB:PdLen"; the value is
            // read from its unsigned16 constant.
            const string CfgItemPath = "//DeviceManagerObject/communicationEntity/cfgItemList/dedicatedCfgItem[@dedicatedCfgItemType='{0}']/const/unsigned16";

            bool retVal = true;
            foreach (IDtmProxy dtmProxy in proxyChannel.Children)
            {
                try
                {
                    XmlDocument dtmInfoDoc = new XmlDocument();
                    dtmInfoDoc.LoadXml(dtmProxy.XmlDtmInfo);
                    XmlNode pathNode = dtmInfoDoc.DocumentElement.SelectSingleNode("@deviceTypeInformationPath");
                    if (pathNode == null)
                    {
                        // A child without a device type path is skipped and leaves the result
                        // unchanged.
                        continue;
                    }

                    XmlDocument deviceTypeDoc = new XmlDocument();
                    // If the recorded path is missing on disk, the DTM info is refreshed from the
                    // catalog entry with the same hash key and its path used instead.
                    if (File.Exists(pathNode.Value))
                    {
                        deviceTypeDoc.Load(pathNode.Value);
                    }
                    else if (this.DtmCatalog.DtmHashKeyToDtmProxyTable.ContainsKey(dtmProxy.HashKey))
                    {
                        IDtmProxy catalogDtmProxy = this.DtmCatalog.DtmHashKeyToDtmProxyTable[dtmProxy.HashKey];
                        dtmProxy.XmlDtmInfo = catalogDtmProxy.XmlDtmInfo;
                        dtmInfoDoc.LoadXml(dtmProxy.XmlDtmInfo);
                        pathNode = dtmInfoDoc.DocumentElement.SelectSingleNode("@deviceTypeInformationPath");
                        if (pathNode != null)
                        {
                            deviceTypeDoc.Load(pathNode.Value);
                        }
                    }
                    else
                    {
                        // A child unknown to the catalog ends the whole scan with false,
                        // discarding entries already added for earlier children.
                        return false;
                    }

                    XmlElement root = deviceTypeDoc.DocumentElement;

                    // A single PdLen item gives equal input and output lengths; otherwise separate
                    // InLen and OutLen items are both required.
                    XmlNode pdLengthNode = root.SelectSingleNode(string.Format(CfgItemPath, "IB:PdLen"));
                    if (pdLengthNode != null)
                    {
                        InterbusProcessDataInfo processInfo = new InterbusProcessDataInfo(dtmProxy.SystemTag);
                        processInfo.InputLength = Convert.ToInt32(pdLengthNode.InnerText);
                        processInfo.OutputLength = Convert.ToInt32(pdLengthNode.InnerText);
                        pdDataInfo.Add(processInfo);
                        continue;
                    }

                    XmlNode inLengthNode = root.SelectSingleNode(string.Format(CfgItemPath, "IB:InLen"));
                    XmlNode outLengthNode = root.SelectSingleNode(string.Format(CfgItemPath, "IB:OutLen"));
                    if (inLengthNode != null && outLengthNode != null)
                    {
                        InterbusProcessDataInfo processInfo = new InterbusProcessDataInfo(dtmProxy.SystemTag);
                        processInfo.InputLength = Convert.ToInt32(inLengthNode.InnerText);
                        processInfo.OutputLength = Convert.ToInt32(outLengthNode.InnerText);
                        pdDataInfo.Add(processInfo);
                        continue;
                    }

                    // Devices without usable length items make the result false but the loop
                    // continues with the remaining children.
                    retVal = false;
                }
                catch (XmlException)
                {
                    retVal = false;
                }
            }

            return retVal;
        }

        internal class NativeMethods
        {
            /// <summary>
            /// Values mirror the Win32 wait, message queue and peek constants expected by the
            /// imports below.
            /// </summary>
            public const Int32 WAIT_OBJECT_0 = 0;
            
            public const Int32 WAIT_FAILED = -1;

            public const Int32 WAIT_TIMEOUT = 0x00000102;
            
            // Specifies that the wait should be terminated when all specified objects are signaled.
            public const Int32 MWMO_WAITALL = 0x0000001;
            
            // Specifies that the wait should be terminated when any message is available in the thread's input queue.
            public const Int32 MWMO_INPUTAVAILABLE = 0x0000004;  
            
            // Time-out interval is infinite.
            public const Int32 INFINITE = -1;

            public const Int32 WM_USER = 0x0400;

            // Any message is in the queue.
            public const Int32 QS_ALLEVENTS = 0xBF;

            //Any message is in the queue.
            public const Int32 QS_ALLINPUT = 0x04FF;

            // A posted message (other than those listed here) is in the queue.
            public const Int32 QS_ALLPOSTMESSAGE = 0x0100; 

            // Leaves the message on the queue. (WINUSER.H)
            public const Int32 PM_NOREMOVE = 0x0000;

            // Removes messages from the queue.
            public const Int32 PM_REMOVE = 0x0001;                          
            
            // The handles must be considered in the form of an array. 
            // The function returns when either all objects have been signalled or the 
            // specified time-out interval elapses.
            // A return value less than (nCount) indicates that all objects are in the signaled state. 
            // A return value greater than or equal to (nCount) indicates that the specified time-out 
            // interval elapsed before all objects are in the signalled state.
            [DllImport("user32.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
            public static extern Int32
                MsgWaitForMultipleObjects(
                    [In] Int32 nCount, 
                    [In, MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0)] IntPtr[] pHandles,
                    [In] Boolean fWaitAll, 
                    [In] Int32 dwMilliseconds, 
                    [In] Int32 dwWakeMask);

            [DllImport("user32.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
            public static extern Int32
                MsgWaitForMultipleObjectsEx(
                [In] Int32 nCount,
                [In, MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0)]IntPtr[] pHandles,
                [In] Int32 dwMilliseconds,
                [In] Int32 dwWakeMask,
                [In] Int32 dwFlags);

            [DllImport("kernel32.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
            public static extern Int32 GetLastError();

            [DllImport("kernel32.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
            public static extern Int32 GetCurrentThread();

            [DllImport("user32.dll", CharSet = CharSet.Auto)]
            public static extern Int32 DispatchMessage([In] ref MSG lpMsg);

            [DllImport("user32.dll", CharSet = CharSet.Auto)]
            public static extern Boolean PeekMessage(
                [In, Out] ref MSG lpMsg, 
                [In] IntPtr hWnd, 
                [In] Int32 wMsgFilterMin, 
                [In] Int32 wMsgFilterMax, 
                [In] Int32 wRemoveMsg);

            [DllImport("user32.dll", CharSet = CharSet.Auto)]
            public static extern Boolean GetMessage(
                [In, Out] ref MSG lpMsg, 
                [In] IntPtr hWnd, 
                [In] Int32 wMsgFilterMin, 
                [In] Int32 wMsgFilterMax);

            /// <summary>
            /// Field order and types follow the Win32 MSG layout, with the point split into two
            /// fields, since it is marshalled by reference.
            /// </summary>
            public struct MSG
            {
                public IntPtr hwnd;
                public Int32 message;
                public IntPtr wParam;
                public IntPtr lParam;
                public Int32 time;
                public Int32 pt_x;
                public Int32 pt_y;
            }
        }

        /// <summary>
        /// Represents a Container_AsyncDisconnect call.
        /// </summary>
        /// <param name="dtmProxy">DtmProxy instance.</param>
        private delegate void AsyncDisconnectDelegate(DtmProxy dtmProxy);

        /// <summary>
        /// Represents a Container_GetMethods method call.
        /// </summary>
        /// <param name="dtmProxy">DtmProxy instance.</param>
        private delegate void GetMethodsDelegate(DtmProxy dtmProxy);

        /// <summary>
        /// Represents a Container_OnOpenActiveXControlRequest call.
        /// </summary>
        /// <param name="dtmProxy">DtmProxy instance.</param>
        /// <param name="functioncall">The functioncall.</param>
        /// <param name="isInPasteSequence">if set to <c>true</c> the container is currently bringing the clipboard content into the topology.</param>
        /// <returns>
        /// <c>true</c> if it is possible to open the ActiveX control in the Add child node sequence. Otherwise <c>false</c>.
        /// </returns>
        private delegate bool OnOpenActiveXControlRequestDelegate(DtmProxy dtmProxy, string functioncall, bool isInPasteSequence);

        /// <summary>
        /// Represents a Container_OnOpenDialogActiveXControlRequest call.
        /// </summary>
        /// <param name="dtmProxy">DtmProxy instance.</param>
        /// <param name="functioncall">The functioncall.</param>
        /// <returns>
        /// <c>true</c> if it is possible to open the ActiveX control during topology scan. Otherwise <c>false</c>.
        /// </returns>
        private delegate bool OnOpenDialogActiveXControlRequestDelegate(DtmProxy dtmProxy, string functioncall);

        /// <summary>
        /// Represents a Container_OnParameterChanged call.
        /// </summary>
        /// <param name="dtmProxy">DtmProxy instance.</param>
        /// <param name="parameter">Ths parameter.</param>
        /// <param name="hash">The hash.</param>
        private delegate void OnParameterChangedDelegate(DtmProxy dtmProxy, string parameter, int hash);

        /// <summary>
        /// Represents a Container_ProgressChanged call.
        /// </summary>
        /// <param name="systemTag">SystemTag of the DTM.</param>
        /// <param name="title">Title of the text to show in the progress bar.</param>
        /// <param name="percent">A value between -1 and 100. If value is -1 the progress bar is uninitialized.</param>
        /// <param name="show">
        /// TRUE            show ProgressBar (if not already shown)
        /// FALSE            hide ProgressBar
        /// </param>
        private delegate void ProgressChangedDelegate(string systemTag, string title, short percent, bool show);

        /// <summary>
        /// Represents a Container_StateChanged call.
        /// </summary>
        /// <param name="systemTag">The system tag.</param>
        /// <param name="xmlDoc">A new state.</param>
        private delegate void StateChangedDelegate(string systemTag, string xmlDoc);

        private delegate object generalInvokeDelegate();
    }

    /// <summary>
    /// The protected constructor lets the exception be deserialized across application domain or
    /// remoting boundaries.
    /// </summary>
    [Serializable]
    public class TopologyCanAddValidationFailedException : Exception
    {
        public TopologyCanAddValidationFailedException()
            : base()
        {
        }

        public TopologyCanAddValidationFailedException(string message)
            : base(message)
        {
        }

        public TopologyCanAddValidationFailedException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected TopologyCanAddValidationFailedException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }
    }
}

#pragma warning restore 1587
