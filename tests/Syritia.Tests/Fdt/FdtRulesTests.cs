/*
 * Tests FDT rules in the container code: the DTM state machine's transitions, refusals and undo,
 * and XML wrappers that must read back under the same element and attribute names they write. Most
 * round trips write an object with an XmlWriter into a StringBuilder and then parse that text
 * through the Reader helper, which puts an XmlReader on the root element before the wrapper's
 * reading constructor sees it. Other tests build the XML by hand to cover prefixes, optional
 * children and attribute forms. The store tests cover project streams with and without leading
 * bytes, and a missing file.
 */
namespace Syritia.Tests.Fdt
{
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Runtime.Serialization.Formatters.Binary;
    using System.Text;
    using System.Xml;
    using Syritia.Fdt.Container;
    using Syritia.Fdt.Store;
    using Syritia.Internal.Fdt.Container;
    using Syritia.Internal.Fdt.Container.XmlWrapper;
    using Xunit;

    public class FdtRulesTests
    {
        [Fact]
        public void DtmStateFollowsTheFdtStateChartThroughCreationConnectAndRelease()
        {
            // Starting in ComInstance, the machine refuses SetCommunication because no instance
            // exists yet.
            var stateMachine = new StateMachine(null, null, DtmState.ComInstance);
            Assert.False(stateMachine.CanExecuteMethod(FdtMethod.SetCommunication));

            // CreateInstance leads to NoInstance. Loading through IPersistXXX_Load and then
            // Environment reaches Offline, where online parameter download is still refused.
            Assert.True(stateMachine.ChangeStateAfterMethodCall(FdtMethod.CreateInstance));
            Assert.Equal(DtmState.NoInstance, stateMachine.DtmState);
            Assert.True(stateMachine.ChangeStateAfterMethodCall(FdtMethod.IPersistXXX_Load));
            Assert.True(stateMachine.ChangeStateAfterMethodCall(FdtMethod.Environment));
            Assert.Equal(DtmState.Offline, stateMachine.DtmState);
            Assert.False(stateMachine.CanExecuteMethod(FdtMethod.dtmOnlineParameterDownloadRequest));

            // SetCommunication connects, and that enables online download. Releasing takes two
            // calls, PrepareToReleaseCommunication and then ReleaseCommunication, before the
            // machine is Offline again.
            Assert.True(stateMachine.ChangeStateAfterMethodCall(FdtMethod.SetCommunication));
            Assert.Equal(DtmState.Connected, stateMachine.DtmState);
            Assert.True(stateMachine.CanExecuteMethod(FdtMethod.dtmOnlineParameterDownloadRequest));
            Assert.True(stateMachine.ChangeStateAfterMethodCall(FdtMethod.PrepareToReleaseCommunication));
            Assert.True(stateMachine.ChangeStateAfterMethodCall(FdtMethod.ReleaseCommunication));
            Assert.Equal(DtmState.Offline, stateMachine.DtmState);

            // Release ends the cycle in ComInstance, the state it began in.
            Assert.True(stateMachine.ChangeStateAfterMethodCall(FdtMethod.Release));
            Assert.Equal(DtmState.ComInstance, stateMachine.DtmState);
        }

        [Fact]
        public void RefusedMethodKeepsTheStateAndAFailedCallIsUndone()
        {
            // The listener records every state the machine reports, in order, so the final
            // assertion can also prove which calls raised no event.
            var stateMachine = new StateMachine(null, null, DtmState.Offline);
            var changes = new List<DtmState>();
            stateMachine.DtmStateChanged += (sender, e) => changes.Add(e.DtmState);

            // ReleaseCommunication is not allowed while Offline, so it returns false. The call
            // with false as its second argument returns true but leaves the state Offline, and the
            // recorded changes show it raised no event.
            Assert.False(stateMachine.ChangeStateAfterMethodCall(FdtMethod.ReleaseCommunication));
            Assert.True(stateMachine.ChangeStateAfterMethodCall(FdtMethod.SetCommunication, false));
            Assert.Equal(DtmState.Offline, stateMachine.DtmState);

            // A successful SetCommunication moves to Connected, and RestorePreviousState undoes
            // it. The listener therefore sees exactly Connected followed by Offline.
            stateMachine.ChangeStateAfterMethodCall(FdtMethod.SetCommunication);
            stateMachine.RestorePreviousState();
            Assert.Equal(DtmState.Offline, stateMachine.DtmState);
            Assert.Equal(new[] { DtmState.Connected, DtmState.Offline }, changes.ToArray());
        }

        [Fact]
        public void DeviceListIsWrittenAndReadBackWithItsDevicesAndAddresses()
        {
            // ToString serializes a list holding one device with one bus address, and
            // CreateInstance parses it back, so writer and reader must agree on the nested element
            // names.
            var deviceList = new DeviceList(null, ShowUserInterface.noUserInterface);
            var device = new Device(null, "Sensor_1");
            device.BusAddressList.BusAddresses.Add(new BusAddress(null, "7"));
            deviceList.Devices.Add(device);

            DeviceList read = DeviceList.CreateInstance(deviceList.ToString(), null, false);

            // Assert.Single fails if the round trip drops or duplicates the device.
            Syritia.Fdt.Container.XmlWrapper.IDevice readDevice = Assert.Single(read.Devices);
            Assert.Equal("Sensor_1", readDevice.SystemTag);
            Assert.Equal("7", Assert.Single(readDevice.BusAddressList.BusAddresses).BusAddressValue);
        }

        [Fact]
        public void DtmParametersGiveTheDeviceTagAndBusAddress()
        {
            // The device elements use the default parameter schema namespace, and the data types
            // use the fdt prefix. The tag comes from the prefixed fdt:tag attribute.
            const string parameters = "<FDT xmlns=\"x-schema:DTMParameterSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\">" +
                "<fdt:DtmDeviceType deviceTypeId=\"6045\"><fdt:VersionInformation name=\"RS6045\" vendor=\"Las\" version=\"1.0\" date=\"2022-09-09\"/></fdt:DtmDeviceType>" +
                "<DtmDevice fdt:tag=\"TT-101\"><BusInformation busCategory=\"x\"><SlaveAddress slaveAddress=\"12\"/></BusInformation></DtmDevice></FDT>";

            Syritia.Fdt.Container.XmlWrapper.IDtmParameters read = DtmParameters.CreateInstance(parameters, null, false);

            Assert.Equal("TT-101", read.DtmDevice.Tag);
            // The attribute text 12 is read as an unsigned number, hence 12u.
            Assert.Equal(12u, read.DtmDevice.BusInformations[0].SlaveAddresses[0].SlaveAddressValue);
        }

        [Fact]
        public void DtmParametersWithADeviceTypeWithoutVersionInformationAreRefused()
        {
            // This is the document of the previous test, except that DtmDeviceType has no
            // VersionInformation child.
            const string parameters = "<FDT xmlns=\"x-schema:DTMParameterSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\">" +
                "<fdt:DtmDeviceType deviceTypeId=\"6045\"/><DtmDevice fdt:tag=\"TT-101\"><BusInformation busCategory=\"x\"><SlaveAddress slaveAddress=\"12\"/></BusInformation></DtmDevice></FDT>";

            // CreateInstance reports the absent version information with ArgumentNullException
            // instead of returning a partly filled object.
            Assert.Throws<System.ArgumentNullException>(() => DtmParameters.CreateInstance(parameters, null, false));
        }

        [Fact]
        public void FunctionStatusIsWrittenAndReadBackWithItsToggle()
        {
            var written = new StringBuilder();
            // Disposing the writer before reading its text flushes everything it buffered into the
            // StringBuilder.
            using (XmlWriter writer = XmlWriter.Create(written))
            {
                // Only Toggle and Checked are asserted after reading. The other flags given here
                // are not checked.
                new DtmFunctionStatus(null, null, true, true, true, false, false).WriteInstanceToXml(writer);
            }

            var read = new DtmFunctionStatus(null, Reader(written.ToString()));

            Assert.True(read.Toggle);
            Assert.True(read.Checked);
        }

        [Fact]
        public void AlarmStaticValueIsReadUnderTheAttributeItIsWrittenWith()
        {
            var written = new StringBuilder();
            using (XmlWriter writer = XmlWriter.Create(written))
            {
                new StaticValue(null, null, 12.5).WriteInstanceToXml(writer);
            }

            // The first assertion reads what the writer produced. The second reads a hand-written
            // staticValue attribute, so writing and reading must both use that attribute name.
            Assert.Equal(12.5, new StaticValue(null, Reader(written.ToString())).StaticValueValue);
            Assert.Equal(7.5, new StaticValue(null, Reader("<fdt:StaticValue xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\" staticValue=\"7.5\"/>")).StaticValueValue);
        }

        [Fact]
        public void StructuredElementOfAGroupNeedsNoBitLengthToReadItsDisplay()
        {
            // The element has only a Display child and no bit length, yet reading must still
            // succeed and give the display string.
            var read = new StructuredElement(null, Reader("<fdt:StructuredElement xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\"><fdt:Display string=\"Pressure\"/></fdt:StructuredElement>"));

            Assert.Equal("Pressure", read.Display.StringValue);
        }

        [Fact]
        public void FunctionApplicationIdsAreReadUnderTheirAppIdPrefix()
        {
            // Both ids sit under the appId prefix, and they must come back in document order as
            // ApplicationID values.
            var read = new FdtApplicationId(null, Reader("<FDT xmlns:appId=\"x-schema:FDTApplicationIdSchema.xml\"><appId:FDTApplicationIds>" +
                "<appId:ApplicationId applicationId=\"fdtAdjustSetValue\"/><appId:ApplicationId applicationId=\"fdtAssetManagement\"/></appId:FDTApplicationIds></FDT>"));

            Assert.Equal(new[] { ApplicationID.fdtAdjustSetValue, ApplicationID.fdtAssetManagement }, read.FdtApplicationIds.ApplicationIds.Select(a => a.ApplicationIdValue).ToArray());
        }

        [Fact]
        public void PdoRefsAreReadBackUnderTheFdtNamesTheyAreWrittenWith()
        {
            var tx = new StringBuilder();
            var rx = new StringBuilder();
            // Each wrapper gets its own writer because one XmlWriter produces a single document.
            using (XmlWriter writer = XmlWriter.Create(tx))
            {
                new TxPdoRef(null, null, 3, 7).WriteInstanceToXml(writer);
            }
            using (XmlWriter writer = XmlWriter.Create(rx))
            {
                new RxPdoRef(null, null, 5, 9).WriteInstanceToXml(writer);
            }

            var readTx = new TxPdoRef(null, Reader(tx.ToString()));
            var readRx = new RxPdoRef(null, Reader(rx.ToString()));
            // A distinct number for each of the four fields shows whether bit position and index
            // are swapped or a Tx value is read under an Rx name.
            Assert.Equal(new[] { 3u, 7u, 5u, 9u }, new[] { readTx.BitPosition, readTx.Index, readRx.BitPosition, readRx.Index });
        }

        [Fact]
        public void CommunicationErrorIsReadBackWithItsErrorCode()
        {
            var written = new StringBuilder();
            using (XmlWriter writer = XmlWriter.Create(written))
            {
                // Fully qualified names keep the wrapper class apart from the CommunicationError
                // enum of the same name.
                new Syritia.Internal.Fdt.Container.XmlWrapper.CommunicationError(null, null, Syritia.Fdt.Container.CommunicationError.abort, "Timeout", new byte[] { 0x1A, 0x02 }, null).WriteInstanceToXml(writer);
            }

            // Only the error code bytes are compared. They must survive being written as text and
            // read back.
            Assert.Equal(new byte[] { 0x1A, 0x02 }, new Syritia.Internal.Fdt.Container.XmlWrapper.CommunicationError(null, Reader(written.ToString())).ErrorCode);
        }

        [Fact]
        public void ImplementationSpecificDataIsWrittenBackAsTheElementsItWasReadFrom()
        {
            // The Vendor element has no fixed schema here, so the wrapper must keep the raw
            // elements as it read them.
            var read = new Syritia.Internal.Fdt.Container.XmlWrapper.FdtFa.ImplementationSpecificData(null, Reader("<ImplementationSpecificData><Vendor setting=\"1\"/></ImplementationSpecificData>"));

            var written = new StringBuilder();
            using (XmlWriter writer = XmlWriter.Create(written))
            {
                // The surrounding element gives the written data a single root.
                writer.WriteStartElement("ImplementationSpecific");
                read.WriteInstanceToXml(writer);
                writer.WriteEndElement();
            }

            // Contains is used rather than Equal because the output also holds the XML declaration
            // and the wrapping element. XmlWriter writes a space before the slash of an empty
            // element.
            Assert.Contains("<ImplementationSpecificData><Vendor setting=\"1\" /></ImplementationSpecificData>", written.ToString());
        }

        /// <summary>
        /// MoveToContent skips the declaration and whitespace and stops on the root element, which
        /// the reading constructors take as their current node.
        /// </summary>
        private static XmlReader Reader(string xml)
        {
            XmlReader reader = XmlReader.Create(new StringReader(xml));
            reader.MoveToContent();
            return reader;
        }

        [Fact]
        public void DtmDocumentationKeepsSiblingGroupsOfVariablesApart()
        {
            // The document holds two sibling DocumentVariables groups, each with one variable.
            const string documentation = "<FDT xmlns=\"x-schema:DTMDocumentationSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\">" +
                "<DocumentVariables fdt:name=\"Setup\"><DocumentVariable fdt:nodeId=\"Mode\" fdt:name=\"Mode\" fdt:display=\"Auto\"/></DocumentVariables>" +
                "<DocumentVariables fdt:name=\"Limits\"><DocumentVariable fdt:nodeId=\"Max\" fdt:name=\"Max\" fdt:display=\"10\"/></DocumentVariables></FDT>";

            Syritia.Fdt.Container.XmlWrapper.IDtmDocumentation read = DtmDocumentation.CreateInstance(null, documentation);

            // The group names come back in document order.
            Assert.Equal(new[] { "Setup", "Limits" }, read.DtmDocumentationVariablesList.Select(group => group.Name).ToArray());
            // The first group has no nested groups, which shows the second group was not read as a
            // child of the first.
            Assert.Empty(read.DtmDocumentationVariablesList[0].DtmDocumentationVariablesList);
        }

        [Fact]
        public void DtmDocumentReadWithAnUrlIsWrittenBackWithItsUrlAndClassification()
        {
            // The document has both a DocumentUrl child and a classification attribute, and both
            // must survive the round trip.
            const string document = "<fdt:DtmDocument xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\" label=\"Manual\" documentClassification=\"technicalDocumentation\">" +
                "<fdt:DocumentUrl url=\"http://example.com/manual.pdf\"/></fdt:DtmDocument>";
            XmlReader reader = XmlReader.Create(new StringReader(document));
            reader.MoveToContent();
            var read = new DtmDocument(null, reader);

            var text = new StringBuilder();
            using (XmlWriter writer = XmlWriter.Create(text))
            {
                read.WriteInstanceToXml(writer);
            }

            // Contains is used because the written text also starts with an XML declaration.
            Assert.Contains("url=\"http://example.com/manual.pdf\"", text.ToString());
            Assert.Contains("documentClassification=\"technicalDocumentation\"", text.ToString());
        }

        [Fact]
        public void AlarmEnumerationEntryReadsTheSchemaBooleanOne()
        {
            // XML Schema booleans accept 1 as well as true, and the entry must read 1 as true.
            XmlReader reader = XmlReader.Create(new StringReader("<fdt:AlarmEnumerationEntry xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\" bitPosition=\"2\" name=\"Overload\" boolValue=\"1\"/>"));
            reader.MoveToContent();

            Assert.True(new AlarmEnumerationEntry(null, reader).BoolValue);
        }

        [Fact]
        public void StoreLoadsAStreamWithOrWithoutTheFormatVersionInFront()
        {
            // The first stream is exactly what SaveProject writes. The second puts four bytes in
            // front of a BinaryFormatter payload. LoadProject must return the list in both cases.
            var store = new FdtStore();
            var plain = new MemoryStream();
            store.SaveProject(new List<string> { "project" }, plain);
            // Writing leaves the stream at its end, so it is rewound before loading.
            plain.Position = 0;
            Assert.Equal(new List<string> { "project" }, store.LoadProject(plain));

            var versioned = new MemoryStream();
            versioned.Write(new byte[] { 1, 0, 0, 0 }, 0, 4);
            new BinaryFormatter().Serialize(versioned, new List<string> { "versioned" });
            versioned.Position = 0;
            Assert.Equal(new List<string> { "versioned" }, store.LoadProject(versioned));
        }

        [Fact]
        public void StoreGivesNoProjectForAMissingFile()
        {
            // The test assumes no file of this name exists in the temporary folder. LoadProject
            // then gives null instead of throwing.
            Assert.Null(new FdtStore().LoadProject(Path.Combine(Path.GetTempPath(), "missing.fdt")));
        }

        [Fact]
        public void XPathWithADescendantStepAndAOneLetterPrefixFindsTheNodes()
        {
            // The default namespace urn:a is bound to both prefixes, def and p.
            const string xml = "<Root xmlns=\"urn:a\"><Item><Data>1</Data></Item></Root>";
            System.Xml.XmlNamespaceManager namespaces;
            // Unprefixed steps after a descendant step must resolve through the default namespace.
            // The next query shows that the one-letter prefix p resolves too, and each query finds
            // one node.
            Assert.Equal(1, XmlSupport.GetXmlNodeList(xml, "//Item/Data", "def", "urn:a", "p", "urn:a", out namespaces, null).Count);
            Assert.Equal(1, XmlSupport.GetXmlNodeList(xml, "p:Item", "def", "urn:a", "p", "urn:a", out namespaces, null).Count);
        }

        [Fact]
        public void ModuleConfigurationDataIsReadBackAsItsBytes()
        {
            var written = new StringBuilder();
            using (XmlWriter writer = XmlWriter.Create(written))
            {
                // Of everything the module is built with, only its configuration bytes are
                // asserted after the round trip.
                new Module(null, null, true, true, new VersionInformation(null, null, true, true, "IO", null, null, null, null), 1, null, null, null, null, new byte[] { 0x0A, 0xFF }, null).WriteInstanceToXml(writer);
            }

            Assert.Equal(new byte[] { 0x0A, 0xFF }, new Module(null, Reader(written.ToString())).ConfigurationData);
        }

        [Fact]
        public void PcpAddressTakesTheInvokeIdAndIndexItIsGiven()
        {
            // The setters overwrite the constructor's values and must store exactly what they are
            // given.
            var address = new PcpAddress(null, null, 1, 200, 0);
            address.InvokeId = 12;
            address.Index = 5;

            Assert.Equal(new[] { 12u, 5u }, new[] { address.InvokeId, address.Index });
        }

        [Fact]
        public void ProfinetElementsAreWrittenBackWithTheirNodeIds()
        {
            // These namespace declarations are appended to each hand-written root element. The
            // pnio namespace URI contains a hash sign.
            const string ns = " xmlns:pnio=\"x-schema:#FDTProfinetIOParameterSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\"";
            var identification = new ProfinetIdentification(null, Reader("<pnio:Identification" + ns + " fdt:nodeId=\"ident\" localIndex=\"1\" fdt:deviceTypeId=\"2\" fdt:manufacturerId=\"3\"/>"));
            // The AR element and its nested AlarmCR each carry their own fdt:nodeId.
            var ar = new ProfinetAR(null, Reader("<pnio:AR" + ns + " fdt:nodeId=\"ar\" arType=\"1\" arProperties=\"2\" arUUID=\"00000000-0000-0000-0000-000000000001\">" +
                "<pnio:AlarmCR fdt:nodeId=\"alarm\" alarmCRType=\"1\" alarmCRProperties=\"0\" rtaTimeoutFactor=\"1\" rtaRetries=\"3\" localAlarmReference=\"1\" maxAlarmDataLength=\"200\"/></pnio:AR>"));

            var written = new StringBuilder();
            using (XmlWriter writer = XmlWriter.Create(written))
            {
                // A Root element lets both wrappers write into one document.
                writer.WriteStartElement("Root");
                identification.WriteInstanceToXml(writer);
                ar.WriteInstanceToXml(writer);
                writer.WriteEndElement();
            }

            // Each node id, including that of the nested AlarmCR, must appear under the fdt
            // prefix.
            Assert.Contains("fdt:nodeId=\"ident\"", written.ToString());
            Assert.Contains("fdt:nodeId=\"ar\"", written.ToString());
            Assert.Contains("fdt:nodeId=\"alarm\"", written.ToString());
        }

        [Fact]
        public void TopologyScanRequestCarriesTheRangeItIsBuiltFrom()
        {
            // One request is built from a complete range, the other from a begin address alone.
            var fromRange = new FdtTopologyScanRequest(null, null, new BusAddressRange(null, null, "1", "5"));
            var fromBegin = new FdtTopologyScanRequest(null, "7");

            // Single also proves that each request holds exactly one range.
            Assert.Equal("1", fromRange.BusAddressRanges.BusAddressRangeList.Single().BusAddressBegin);
            Assert.Equal("7", fromBegin.BusAddressRanges.BusAddressRangeList.Single().BusAddressBegin);
        }

        [Fact]
        public void ChannelModesAreReadFromTheirOwnElements()
        {
            // Each ChannelMode child carries its own channelMode attribute, so reading must give
            // one entry per element, in order.
            var read = new ChannelModes(null, Reader("<fdt:ChannelModes xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\">" +
                "<fdt:ChannelMode channelMode=\"moduleSlot\"/><fdt:ChannelMode channelMode=\"processValue\"/></fdt:ChannelModes>"));

            // ChannelModeValue is nullable, so the expected array uses the nullable enum type.
            Assert.Equal(new Syritia.Fdt.Container.ChannelMode?[] { Syritia.Fdt.Container.ChannelMode.moduleSlot, Syritia.Fdt.Container.ChannelMode.processValue },
                read.ChannelModeList.Select(m => m.ChannelModeValue).ToArray());
        }

        [Fact]
        public void ClassificationIdsAreReadBackAsTheyAreWritten()
        {
            var written = new StringBuilder();
            using (XmlWriter writer = XmlWriter.Create(written))
            {
                // The fully qualified names tell the wrapper class from the ClassificationId enum.
                new ClassificationIds(null, null, new List<Syritia.Fdt.Container.XmlWrapper.IClassificationId> { new Syritia.Internal.Fdt.Container.XmlWrapper.ClassificationId(null, null, Syritia.Fdt.Container.ClassificationId.pressure) }).WriteInstanceToXml(writer);
            }

            var read = new ClassificationIds(null, Reader(written.ToString()));

            Assert.Equal(Syritia.Fdt.Container.ClassificationId.pressure, Assert.Single(read.ClassificationIdList).ClassificationIdValue);
        }

        [Fact]
        public void PrefixedIdValuesOfADeviceIdentificationAreRead()
        {
            // The prefix ident is both declared in the XML and passed to the constructor. The
            // IdValue attributes use the same prefix.
            var read = new DeviceIdentification(null, Reader("<ident:DeviceIdentification xmlns:ident=\"x-schema:LasDeviceTypeIdentSchema.xml\">" +
                "<ident:IdValues><ident:IdValue ident:name=\"Serial\" ident:value=\"17\"/></ident:IdValues></ident:DeviceIdentification>"), "ident");

            Assert.Equal("Serial", Assert.Single(read.IdValueList).Name);
        }

        [Fact]
        public void ChannelWithoutProtectedByChannelAssignmentKeepsItsOtherAttributes()
        {
            // The proxy is built with null arguments and serves only as the proxy the channel
            // constructor takes.
            var proxy = new HartProcessChannelProxy(null, (Syritia.Fdt.Container.IDtmProxy)null, null, null, null, null, 0);
            // The channel has no protectedByChannelAssignment attribute, and its data type, signal
            // type and frame application tag must still be read.
            var read = new FdtHartChannel(null, Reader("<FDTChannel xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\" fdt:tag=\"TT\" fdt:id=\"1\" " +
                "fdt:dataType=\"unsigned\" fdt:signalType=\"output\" frameApplicationTag=\"Frame\" byteLength=\"4\"/>"), proxy);

            Assert.Equal(DataType.unsigned, read.DataType);
            Assert.Equal(SignalType.output, read.SignalType);
            Assert.Equal("Frame", read.FrameApplicationTag);
        }
    }
}
