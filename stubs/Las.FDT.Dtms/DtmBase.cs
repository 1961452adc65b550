// Stand-in DTM (device drivers come from device makers and can't be had): the part that both
// stand-in DTMs share. A DTM keeps its parameters in its own data set, which the container saves
// with the project through the property bag, and moves them between that data set and its
// simulated device on upload and download. Given its communication, it goes online with its device.
namespace Las.FDT
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Security;
    using System.Text;
    using System.Threading;
    using System.Xml;

    using Jigfdt.COMInterop;
    using Jigfdt.Fdt100;

    public abstract class DtmBase : IDtm, IDtm2, IDtmInformation, IDtmInformation2, IDtmParameter, IDtmDocumentation, IDtmOnlineParameter, IDtmOnlineDiagnosis, UCOMIPersistPropertyBag, IDisposable
    {
        /// <summary>
        /// The bus category (protocol) of the simulated sensor bus.
        /// </summary>
        public const string BusCategoryId = "4c415331-0000-4000-8000-000000000001";

        private readonly object lockObject = new object();
        private readonly Dictionary<string, string> parameters = new Dictionary<string, string>();
        private readonly Dictionary<string, string> transferred = new Dictionary<string, string>();
        private string systemTag;
        private IFdtContainer container;
        private object communication;
        private string tag;
        private int busAddress;
        private bool online;

        protected abstract string DeviceTypeId { get; }
        protected abstract string DeviceName { get; }

        /// <summary>
        /// "supported" for the DTM that offers the bus, "required" for one that needs it.
        /// </summary>
        protected abstract string CommunicationType { get; }

        protected abstract IDictionary<string, string> DefaultParameters { get; }

        protected abstract int DefaultBusAddress { get; }

        protected IDtmEvents Events
        {
            get { return this.container as IDtmEvents; }
        }

        protected string SystemTag
        {
            get { return this.systemTag; }
        }

        #region IDtm

        public bool Environment(string systemTag, IFdtContainer container)
        {
            this.systemTag = systemTag;
            this.container = container;
            return container != null;
        }

        public bool InitNew(string deviceType)
        {
            return true;
        }

        public bool Config(string userInformation)
        {
            return true;
        }

        /// <summary>
        /// Takes the communication and goes online once the device answers at the DTM's bus address
        /// (the interface needs no device); the online state is reported to the container after
        /// returning.
        /// </summary>
        public bool SetCommunication(object communication)
        {
            this.communication = communication;
            this.online = !RequiresDevice || Device() != null;
            if (this.online)
            {
                IDtmEvents events = Events;
                string tagOfThis = this.systemTag;
                ThreadPool.QueueUserWorkItem(state => ReportOnlineState(events, tagOfThis, true));
            }
            return true;
        }

        public bool ReleaseCommunication()
        {
            this.communication = null;
            return true;
        }

        /// <summary>
        /// Agrees, goes offline and tells the container, after returning, that the communication
        /// may go.
        /// </summary>
        public bool PrepareToReleaseCommunication()
        {
            string tagOfThis = this.systemTag;
            IDtmEvents events = Events;
            bool wasOnline = this.online;
            this.online = false;
            ThreadPool.QueueUserWorkItem(state =>
            {
                if (wasOnline)
                {
                    ReportOnlineState(events, tagOfThis, false);
                }
                events.OnPreparedToReleaseCommunication(tagOfThis);
            });
            return true;
        }

        /// <summary>
        /// Raised with the DTM's new online state once the container is told of it; the online
        /// views follow it.
        /// </summary>
        internal event Action<bool> OnlineStateChanged;

        private void ReportOnlineState(IDtmEvents events, string tagOfThis, bool state)
        {
            events.OnOnlineStateChanged(tagOfThis, state);
            Action<bool> views = OnlineStateChanged;
            if (views != null)
            {
                views(state);
            }
        }

        /// <summary>
        /// Tells the container that the DTM's view of the invoke id has closed; a view does so when
        /// the container releases it, before returning (the container takes it either way).
        /// </summary>
        internal void ReportApplicationClosed(string invokeId)
        {
            Events.OnApplicationClosed(invokeId);
        }

        public bool PrepareToDelete()
        {
            return true;
        }

        public bool PrepareToRelease()
        {
            return true;
        }

        public bool SetLanguage(int languageId)
        {
            return true;
        }

        public bool InvokeFunctionRequest(string invokeId, string functionCall)
        {
            return false;
        }

        public bool PrivateDialogEnabled(bool enable)
        {
            return true;
        }

        public abstract string GetFunctions(string operationPhase);

        public bool Environment2(string systemTag, IFdtContainer container, string frameInfo)
        {
            return Environment(systemTag, container);
        }

        public bool SetSystemGuiLabel(string systemGuiLabel)
        {
            return true;
        }

        #endregion

        #region IDtmInformation

        /// <summary>
        /// The information names the bus's schema folder (FDTSchemas/&lt;bus category&gt; beside the
        /// DTMs folder), whose files the container copies into its schema cache.
        /// </summary>
        public string GetInformation()
        {
            string schemaPath = Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(GetType().Assembly.Location)), "FDTSchemas", BusCategoryId);
            return "<?xml version=\"1.0\"?>" +
                   "<FDT xmlns=\"x-schema:DTMInformationSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\">" +
                   "<DtmInfo><fdt:VersionInformation name=\"" + DeviceName + " DTM\" vendor=\"Las\" version=\"1.0\" date=\"2022-09-09\"/></DtmInfo>" +
                   "<DtmSchemaPath fdt:path=\"" + SecurityElement.Escape(schemaPath) + "\" fdt:busCategory=\"" + BusCategoryId + "\"/>" +
                   "<DtmDeviceTypes>" + DeviceTypeXml() + "</DtmDeviceTypes></FDT>";
        }

        private string DeviceTypeXml()
        {
            return "<fdt:DtmDeviceType deviceTypeId=\"" + DeviceTypeId + "\" deviceTypeInformation=\"" + DeviceName + "\">" +
                   "<fdt:VersionInformation name=\"" + DeviceName + "\" vendor=\"Las\" version=\"1.0\" date=\"2022-09-09\"/>" +
                   "<fdt:SupportedLanguages><fdt:LanguageId languageId=\"1033\"/></fdt:SupportedLanguages>" +
                   "<fdt:BusCategories><fdt:BusCategory busCategory=\"" + BusCategoryId + "\" busCategoryName=\"Las sensor bus\">" +
                   "<fdt:CommunicationTypeEntry communicationType=\"" + CommunicationType + "\"/></fdt:BusCategory></fdt:BusCategories>" +
                   "</fdt:DtmDeviceType>";
        }

        /// <summary>
        /// The identification of the device type, which the container matches with the devices
        /// that a scan finds.
        /// </summary>
        public string GetDeviceIdentificationInformation(string deviceTypeRequest, string protocolId)
        {
            return "<?xml version=\"1.0\"?><ident:DeviceTypeIdentifications xmlns:ident=\"x-schema:LasDeviceTypeIdentSchema.xml\">" +
                   "<ident:DeviceIdentifications><ident:DeviceIdentification ident:idDTMSupportLevel=\"specificSupport\">" +
                   IdentificationElements(DeviceTypeId) +
                   "</ident:DeviceIdentification></ident:DeviceIdentifications></ident:DeviceTypeIdentifications>";
        }

        internal static string IdentificationElements(string deviceTypeId)
        {
            return IdElement("IdBusProtocol", "LasBus", "Protocol") + IdElement("IdBusProtocolVersion", "1.0", "ProtocolVersion") +
                   IdElement("IdManufacturer", "Las", "Manufacturer") + IdElement("IdTypeID", deviceTypeId, "DeviceTypeId");
        }

        /// <summary>
        /// One identification element: its value and the name that the sensor bus gives it.
        /// </summary>
        internal static string IdElement(string element, string value, string protocolSpecificName)
        {
            return "<ident:" + element + " ident:value=\"" + value + "\" ident:protocolSpecificName=\"" + protocolSpecificName + "\"/>";
        }

        #endregion

        #region IDtmParameter

        /// <summary>
        /// The data set as a DtmParameters document: the device's tag and bus address, and the
        /// DTM's own parameters.
        /// </summary>
        public string GetParameters(string parameterPath)
        {
            StringBuilder text = new StringBuilder();
            text.Append("<?xml version=\"1.0\"?>");
            text.Append("<FDT xmlns=\"x-schema:DTMParameterSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\">");
            text.Append(DeviceTypeXml());
            lock (this.lockObject)
            {
                text.Append("<DtmDevice fdt:tag=\"" + SecurityElement.Escape(this.tag) + "\">");
                text.Append("<BusInformation busCategory=\"" + BusCategoryId + "\"><SlaveAddress slaveAddress=\"" + this.busAddress + "\"/></BusInformation>");
                text.Append("<DeviceParameters>");
                foreach (KeyValuePair<string, string> parameter in this.parameters)
                {
                    text.Append("<Parameter name=\"" + SecurityElement.Escape(parameter.Key) + "\" value=\"" + SecurityElement.Escape(parameter.Value) + "\"/>");
                }
                text.Append("</DeviceParameters></DtmDevice>");
            }
            text.Append("</FDT>");
            return text.ToString();
        }

        /// <summary>
        /// Takes the tag, bus address and parameters of the document into the data set.
        /// </summary>
        public bool SetParameters(string parameterPath, string parametersDocument)
        {
            XmlDocument document = new XmlDocument();
            document.XmlResolver = null;
            try
            {
                document.LoadXml(parametersDocument);
            }
            catch (XmlException)
            {
                return false;
            }
            lock (this.lockObject)
            {
                foreach (XmlElement element in document.GetElementsByTagName("DtmDevice"))
                {
                    string newTag = element.GetAttribute("tag", "x-schema:FDTDataTypesSchema.xml");
                    if (!string.IsNullOrEmpty(newTag))
                    {
                        this.tag = newTag;
                    }
                }
                foreach (XmlElement element in document.GetElementsByTagName("SlaveAddress"))
                {
                    this.busAddress = int.Parse(element.GetAttribute("slaveAddress"));
                }
                foreach (XmlElement element in document.GetElementsByTagName("Parameter"))
                {
                    this.parameters[element.GetAttribute("name")] = element.GetAttribute("value");
                }
            }
            return true;
        }

        /// <summary>
        /// The data set's parameters, each with its current value, as one group of document variables.
        /// </summary>
        public string GetDocumentation(string functionCall)
        {
            StringBuilder text = new StringBuilder("<?xml version=\"1.0\"?><FDT xmlns=\"x-schema:DTMDocumentationSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\"><DocumentVariables fdt:name=\"Parameters\">");
            foreach (KeyValuePair<string, string> parameter in DataSet())
            {
                text.Append("<DocumentVariable fdt:nodeId=\"" + parameter.Key + "\" fdt:name=\"" + SecurityElement.Escape(parameter.Key) + "\" fdt:display=\"" + SecurityElement.Escape(parameter.Value) + "\"/>");
            }
            return text.Append("</DocumentVariables></FDT>").ToString();
        }

        #endregion

        #region IDtmOnlineParameter and IDtmOnlineDiagnosis

        /// <summary>
        /// Reads the parameters from the device into the data set; the end is reported to the
        /// container after returning, as a device answers later.
        /// </summary>
        public bool UploadRequest(string invokeId, string parameterPath)
        {
            SimulatedDevice device = Device();
            if (device == null && RequiresDevice)
            {
                return false;
            }
            if (device != null)
            {
                lock (this.lockObject)
                {
                    foreach (KeyValuePair<string, string> parameter in device.Parameters)
                    {
                        this.parameters[parameter.Key] = parameter.Value;
                        this.transferred[parameter.Key] = parameter.Value;
                    }
                }
            }
            IDtmEvents events = Events;
            string tagOfThis = this.systemTag;
            ThreadPool.QueueUserWorkItem(state =>
            {
                events.OnUploadFinished(invokeId, true);
                events.OnParameterChanged(tagOfThis, string.Empty);
            });
            return true;
        }

        /// <summary>
        /// Writes the data set's parameters into the device.
        /// </summary>
        public bool DownloadRequest(string invokeId, string parameterPath)
        {
            SimulatedDevice device = Device();
            if (device == null && RequiresDevice)
            {
                return false;
            }
            if (device != null)
            {
                lock (this.lockObject)
                {
                    foreach (KeyValuePair<string, string> parameter in this.parameters)
                    {
                        device.Parameters[parameter.Key] = parameter.Value;
                        this.transferred[parameter.Key] = parameter.Value;
                    }
                }
            }
            IDtmEvents events = Events;
            ThreadPool.QueueUserWorkItem(state => events.OnDownloadFinished(invokeId, true));
            return true;
        }

        public bool CancelAction(string invokeId)
        {
            return false;
        }

        /// <summary>
        /// Compares the data set with the device: equal when every parameter has the device's
        /// value.
        /// </summary>
        public string Compare()
        {
            IDictionary<string, string> device = DeviceParameters();
            bool equal = device == null ? !RequiresDevice : AreEqual(DataSet(), device);
            return "<?xml version=\"1.0\"?><FDT xmlns=\"x-schema:DTMOnlineCompareSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\">" +
                   "<CompareResult statusFlag=\"" + (equal ? "equal" : "notEqual") + "\"/></FDT>";
        }

        /// <summary>
        /// Equal when every parameter of the data set has the other's value.
        /// </summary>
        internal static bool AreEqual(IDictionary<string, string> dataSet, IDictionary<string, string> other)
        {
            foreach (KeyValuePair<string, string> parameter in dataSet)
            {
                string otherValue;
                if (!other.TryGetValue(parameter.Key, out otherValue) || otherValue != parameter.Value)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// A copy of the data set's parameters.
        /// </summary>
        internal IDictionary<string, string> DataSet()
        {
            lock (this.lockObject)
            {
                return new Dictionary<string, string>(this.parameters);
            }
        }

        /// <summary>
        /// A copy of the device's parameters; null while the DTM has no device.
        /// </summary>
        internal IDictionary<string, string> DeviceParameters()
        {
            SimulatedDevice device = Device();
            if (device == null)
            {
                return null;
            }
            lock (this.lockObject)
            {
                return new Dictionary<string, string>(device.Parameters);
            }
        }

        /// <summary>
        /// The device's parameters as the last upload read or the last download wrote them; null
        /// before the first.
        /// </summary>
        internal IDictionary<string, string> TransferredParameters()
        {
            lock (this.lockObject)
            {
                return this.transferred.Count == 0 ? null : new Dictionary<string, string>(this.transferred);
            }
        }

        /// <summary>
        /// Sets a parameter in the device (false without a device) or in the data set, which the
        /// container is told of after returning.
        /// </summary>
        internal bool SetParameter(string name, string value, bool inDevice)
        {
            SimulatedDevice device = inDevice ? Device() : null;
            if (inDevice && device == null)
            {
                return false;
            }
            lock (this.lockObject)
            {
                (inDevice ? device.Parameters : this.parameters)[name] = value;
            }
            if (!inDevice)
            {
                IDtmEvents events = Events;
                string tagOfThis = this.systemTag;
                ThreadPool.QueueUserWorkItem(state => events.OnParameterChanged(tagOfThis, string.Empty));
            }
            return true;
        }

        /// <summary>
        /// True for a DTM of a device, which needs its device for the online operations.
        /// </summary>
        protected virtual bool RequiresDevice
        {
            get { return true; }
        }

        /// <summary>
        /// The device at the DTM's bus address, reached through the channel that the container
        /// gave the DTM with SetCommunication; null while the DTM has no communication.
        /// </summary>
        private SimulatedDevice Device()
        {
            CommunicationChannel channel = this.communication as CommunicationChannel;
            return channel == null ? null : channel.FindDevice(this.busAddress);
        }

        #endregion

        #region UCOMIPersistPropertyBag

        public void InitNew()
        {
            lock (this.lockObject)
            {
                this.parameters.Clear();
                foreach (KeyValuePair<string, string> parameter in DefaultParameters)
                {
                    this.parameters[parameter.Key] = parameter.Value;
                }
                this.tag = DeviceName;
                this.busAddress = DefaultBusAddress;
            }
        }

        public void Load(UCOMIPropertyBag propertyBag, UCOMIErrorLog errorLog)
        {
            object value;
            lock (this.lockObject)
            {
                propertyBag.Read("Tag", out value, errorLog);
                this.tag = value as string;
                propertyBag.Read("BusAddress", out value, errorLog);
                this.busAddress = value is int ? (int)value : DefaultBusAddress;
                propertyBag.Read("Parameters", out value, errorLog);
                this.parameters.Clear();
                foreach (string line in (value as string ?? string.Empty).Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    int separator = line.IndexOf('=');
                    this.parameters[line.Substring(0, separator)] = line.Substring(separator + 1);
                }
            }
        }

        public void Save(UCOMIPropertyBag propertyBag, bool clearDirty, bool saveAllProperties)
        {
            lock (this.lockObject)
            {
                object value = this.tag;
                propertyBag.Write("Tag", ref value);
                value = this.busAddress;
                propertyBag.Write("BusAddress", ref value);
                StringBuilder lines = new StringBuilder();
                foreach (KeyValuePair<string, string> parameter in this.parameters)
                {
                    lines.Append(parameter.Key).Append('=').Append(parameter.Value).Append('\n');
                }
                value = lines.ToString();
                propertyBag.Write("Parameters", ref value);
            }
        }

        #endregion

        public void Dispose()
        {
            this.communication = null;
            this.container = null;
        }
    }
}
