using System;
using System.Resources;
using System.Xml;
using System.Diagnostics.CodeAnalysis;
using Syritia.Fdt.Container;


namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
	#region ProfinetSubModule
	/// <summary>
	/// Implementation of <see cref="Syritia.Fdt.Container.XmlWrapper.IProfinetSubModule" /> interface.
	/// </summary>
	/// This class is a read-only class representing a ProfinetSubModule element in the Xml file. 
	/// If something is added, the Clone function must be updated.
	[Serializable]
	public class ProfinetSubModule : AbstractBaseElement, Syritia.Fdt.Container.XmlWrapper.IProfinetSubModule
	{
		private ushort subSlotNumber;
		/// <summary>
		/// Implementation of <see cref="Syritia.Fdt.Container.XmlWrapper.IProfinetSubModule.SubSlotNumber" />
		/// </summary>
		public ushort SubSlotNumber
		{
			get { return subSlotNumber; }
		}

		private string name;
		/// <summary>
		/// Implementation of <see cref="Syritia.Fdt.Container.XmlWrapper.IProfinetSubModule.Name" />
		/// </summary>
		public string Name
		{
			get { return name; }
		}

		private string descriptor;
		/// <summary>
		/// Implementation of <see cref="Syritia.Fdt.Container.XmlWrapper.IProfinetSubModule.Descriptor" />
		/// </summary>
		public string Descriptor
		{
			get { return descriptor; }
		}

		private uint subModuleIdentNumber;
		/// <summary>
		/// Implementation of <see cref="Syritia.Fdt.Container.XmlWrapper.IProfinetSubModule.SubModuleIdentNumber" />
		/// </summary>
		public uint SubModuleIdentNumber
		{
			get { return subModuleIdentNumber; }
		}

		private uint api;
		/// <summary>
		/// Implementation of <see cref="Syritia.Fdt.Container.XmlWrapper.IProfinetSubModule.Api" />
		/// </summary>
		public uint Api
		{
			get { return api; }
		}

		private ushort sendClockFactor;
		/// <summary>
		/// Implementation of <see cref="Syritia.Fdt.Container.XmlWrapper.IProfinetSubModule.SendClockFactor" />
		/// </summary>
		public ushort SendClockFactor
		{
			get { return sendClockFactor; }
		}

		private ushort reductionRatio;
		/// <summary>
		/// Implementation of <see cref="Syritia.Fdt.Container.XmlWrapper.IProfinetSubModule.ReductionRatio" />
		/// </summary>
		public ushort ReductionRatio
		{
			get { return reductionRatio; }
		}

		private ushort watchdogFactor;
		/// <summary>
		/// Implementation of <see cref="Syritia.Fdt.Container.XmlWrapper.IProfinetSubModule.WatchdogFactor" />
		/// </summary>
		public ushort WatchdogFactor
		{
			get { return watchdogFactor; }
		}

		private ushort dataHoldFactor;
		/// <summary>
		/// Implementation of <see cref="Syritia.Fdt.Container.XmlWrapper.IProfinetSubModule.DataHoldFactor" />
		/// </summary>
		public ushort DataHoldFactor
		{
			get { return dataHoldFactor; }
		}

		private Syritia.Fdt.Container.XmlWrapper.IProfinetInputDataList inputDataList;
		/// <summary>
		/// Implementation of <see cref="Syritia.Fdt.Container.XmlWrapper.IProfinetSubModule.InputDataList" />
		/// </summary>
		public Syritia.Fdt.Container.XmlWrapper.IProfinetInputDataList InputDataList
		{
			get { return inputDataList; }
		}

		private Syritia.Fdt.Container.XmlWrapper.IProfinetOutputDataList outputDataList;
		/// <summary>
		/// Implementation of <see cref="Syritia.Fdt.Container.XmlWrapper.IProfinetSubModule.OutputDataList" />
		/// </summary>
		public Syritia.Fdt.Container.XmlWrapper.IProfinetOutputDataList OutputDataList
		{
			get { return outputDataList; }
		}

		private Syritia.Fdt.Container.XmlWrapper.IProfinetRecordParamDataList recordParamDataList;
		/// <summary>
		/// Implementation of <see cref="Syritia.Fdt.Container.XmlWrapper.IProfinetSubModule.RecordParamDataList" />
		/// </summary>
		public Syritia.Fdt.Container.XmlWrapper.IProfinetRecordParamDataList RecordParamDataList
		{
			get { return recordParamDataList; }
		}

		private Syritia.Fdt.Container.XmlWrapper.IProfinetSubModuleProperties subModuleProperties;
		/// <summary>
		/// Implementation of <see cref="Syritia.Fdt.Container.XmlWrapper.IProfinetSubModule.SubModuleProperties" />
		/// </summary>
		public Syritia.Fdt.Container.XmlWrapper.IProfinetSubModuleProperties SubModuleProperties
		{
			get { return subModuleProperties; }
		}

		/// <summary>
		/// Constructor for <see cref="ProfinetSubModule"/> class.
		/// </summary>
		/// <param name="resourceManager">Specifies the <see cref="ResourceManager" /> instance from which
		/// localized messages are to be retrieved.</param>
		/// <param name="xmlReader">Specifies the XML reader instance used to populate the object.</param>
		public ProfinetSubModule(ResourceManager resourceManager, XmlReader xmlReader) : base(resourceManager, xmlReader)
		{
			// Every required attribute below throws ArgumentNullException when absent or empty,
			// and the catch only logs it, so a failing element yields a half-filled object: fields
			// read before the failure keep their values, later ones stay at zero or null and no
			// child lists are read.
			try
			{
				// The attribute is read without a prefix, so it must appear unqualified on the
				// element.
				String attributeString = xmlReader.GetAttribute("subSlotNumber");
				if (string.IsNullOrEmpty(attributeString))
				{
					throw new ArgumentNullException("subSlotNumber");
				}
				// XmlConvert.ToUInt16 accepts only 0 to 65535; a value such as "70000" throws
				// OverflowException and a non-number throws FormatException, and neither is caught
				// here, so both propagate to the caller.
				subSlotNumber = XmlConvert.ToUInt16(attributeString);

				// The name is looked up by its qualified name "fdt:name", so the match depends on
				// the prefix used in the file, not on the namespace behind it.
				name = xmlReader.GetAttribute("fdt:name");
				if (string.IsNullOrEmpty(name))
				{
					throw new ArgumentNullException("fdt:name");
				}

				// Descriptor is optional and may stay null.
				descriptor = xmlReader.GetAttribute("fdt:descriptor");

				attributeString = xmlReader.GetAttribute("subModuleIdentNumber");
				if (string.IsNullOrEmpty(attributeString))
				{
					throw new ArgumentNullException("subModuleIdentNumber");
				}
				subModuleIdentNumber = XmlConvert.ToUInt32(attributeString);

				attributeString = xmlReader.GetAttribute("api");
				if (string.IsNullOrEmpty(attributeString))
				{
					throw new ArgumentNullException("api");
				}
				api = XmlConvert.ToUInt32(attributeString);

				attributeString = xmlReader.GetAttribute("sendClockFactor");
				if (string.IsNullOrEmpty(attributeString))
				{
					throw new ArgumentNullException("sendClockFactor");
				}
				sendClockFactor = XmlConvert.ToUInt16(attributeString);

				attributeString = xmlReader.GetAttribute("reductionRatio");
				if (string.IsNullOrEmpty(attributeString))
				{
					throw new ArgumentNullException("reductionRatio");
				}
				reductionRatio = XmlConvert.ToUInt16(attributeString);

				attributeString = xmlReader.GetAttribute("watchdogFactor");
				if (string.IsNullOrEmpty(attributeString))
				{
					throw new ArgumentNullException("watchdogFactor");
				}
				watchdogFactor = XmlConvert.ToUInt16(attributeString);

				attributeString = xmlReader.GetAttribute("dataHoldFactor");
				if (string.IsNullOrEmpty(attributeString))
				{
					throw new ArgumentNullException("dataHoldFactor");
				}
				dataHoldFactor = XmlConvert.ToUInt16(attributeString);

				// The subtree reader shares its position with xmlReader, so the loop tests
				// xmlReader's node; child constructors that advance xmlReader also advance this
				// loop.
				XmlReader subtreeReader = xmlReader.ReadSubtree();

				while (subtreeReader.Read())
				{
					if (xmlReader.NodeType == XmlNodeType.Element)
					{
						// Unknown child elements are skipped; a repeated child overwrites the
						// earlier one, so only the last one of each kind is kept.
						switch (xmlReader.Name)
						{
							case "pnio:InputDataList":
								inputDataList = new ProfinetInputDataList(this.resourceManager, xmlReader);
								break;

							case "pnio:OutputDataList":
								outputDataList = new ProfinetOutputDataList(this.resourceManager, xmlReader);
								break;

							case "pnio:RecordParamDataList":
								recordParamDataList = new ProfinetRecordParamDataList(this.resourceManager, xmlReader);
								break;

							case "pnio:SubModuleProperties":
								subModuleProperties = new ProfinetSubModuleProperties(this.resourceManager, xmlReader);
								break;
						}
					}
				}

				// Closing the subtree reader moves xmlReader to the end of this element, so the
				// caller resumes after it.
				subtreeReader.Close();
			}
			catch (ArgumentNullException exception)
			{
				TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException", exception.Message, System.Diagnostics.TraceEventType.Error);
			}
		}

		/// <summary>
		/// This constructor is used by the <see cref="Clone"/>-method and copies all references instead of allocating
		/// new elements. The inherited object is also shallow-copied.
		/// </summary>
		/// <param name="profinetSubModule">The interface from where the data is read.</param>
		public ProfinetSubModule(ProfinetSubModule profinetSubModule) : base(profinetSubModule)
		{
			// Child lists and properties are shared with the source, not copied, so both instances
			// refer to the same child objects.
			subSlotNumber = profinetSubModule.SubSlotNumber;
			name = profinetSubModule.Name;
			descriptor = profinetSubModule.Descriptor;
			subModuleIdentNumber = profinetSubModule.SubModuleIdentNumber;
			api = profinetSubModule.Api;
			sendClockFactor = profinetSubModule.SendClockFactor;
			reductionRatio = profinetSubModule.ReductionRatio;
			watchdogFactor = profinetSubModule.WatchdogFactor;
			dataHoldFactor = profinetSubModule.DataHoldFactor;
			inputDataList = profinetSubModule.InputDataList;
			outputDataList = profinetSubModule.OutputDataList;
			recordParamDataList = profinetSubModule.RecordParamDataList;
			subModuleProperties = profinetSubModule.SubModuleProperties;
		}

		/// <summary>
		/// Implementation of <see cref="Syritia.Fdt.Container.XmlWrapper.IProfinetSubModule.Clone" />.
		/// </summary>
		/// <returns>An exact copy of the instance.</returns>
		public override Object Clone()
		{
			return new ProfinetSubModule(this);
		}

		/// <summary>
		/// Implementation of <see cref="Syritia.Fdt.Container.XmlWrapper.IProfinetSubModule.WriteInstanceToXml" />.
		/// </summary>
		/// <param name="xmlWriter">The <see cref="XmlWriter" /> instance to which the XML object will be written.</param>
		public override void WriteInstanceToXml(XmlWriter xmlWriter)
		{
			if (xmlWriter == null)
			{
				TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.XmlWriter", System.Diagnostics.TraceEventType.Error);
				throw new ArgumentNullException("xmlWriter");
			}

			// The children are written in a fixed order after all attributes, since XmlWriter does
			// not allow attributes after child content.
			xmlWriter.WriteStartElement("pnio", "SubModule", "x-schema:#FDTProfinetIOParameterSchema.xml");

			//Write base attributes.
			WriteBaseAttributes(xmlWriter);

			xmlWriter.WriteAttributeString("subSlotNumber", XmlConvert.ToString(subSlotNumber));
			// A null descriptor makes WriteAttributeString write an empty attribute, so an absent
			// descriptor comes back as an empty one when the XML is read again.
			xmlWriter.WriteAttributeString("fdt", "name", "x-schema:FDTDataTypesSchema.xml", name);
			xmlWriter.WriteAttributeString("fdt", "descriptor", "x-schema:FDTDataTypesSchema.xml", descriptor);
			xmlWriter.WriteAttributeString("subModuleIdentNumber", XmlConvert.ToString(subModuleIdentNumber));
			xmlWriter.WriteAttributeString("api", XmlConvert.ToString(api));
			xmlWriter.WriteAttributeString("sendClockFactor", XmlConvert.ToString(sendClockFactor));
			xmlWriter.WriteAttributeString("reductionRatio", XmlConvert.ToString(reductionRatio));
			xmlWriter.WriteAttributeString("watchdogFactor", XmlConvert.ToString(watchdogFactor));
			xmlWriter.WriteAttributeString("dataHoldFactor", XmlConvert.ToString(dataHoldFactor));

			// Children that were missing in the source XML stay null and are left out.
			if (inputDataList != null)
			{
				inputDataList.WriteInstanceToXml(xmlWriter);
			}
			if (outputDataList != null)
			{
				outputDataList.WriteInstanceToXml(xmlWriter);
			}
			if (recordParamDataList != null)
			{
				recordParamDataList.WriteInstanceToXml(xmlWriter);
			}
			if (subModuleProperties != null)
			{
				subModuleProperties.WriteInstanceToXml(xmlWriter);
			}

			xmlWriter.WriteEndElement();
		}

		/// <summary>
		/// Implementation of <see cref="Syritia.Fdt.Container.XmlWrapper.IProfinetSubModule.ToString" />.
		/// </summary>
		/// <returns>The object XML representation as <see cref="String" /> value.</returns>
		public override string ToString()
		{
			// If WriteInstanceToXml throws, the partial text written so far is still returned.
			System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
			try
			{
				// Create an XmlWriterSettings object with the correct options.
				XmlWriterSettings settings = new XmlWriterSettings();
				settings.Indent = true;
				settings.IndentChars = "\t";
				settings.Encoding = System.Text.Encoding.UTF8;
				settings.NewLineOnAttributes = true;

				XmlWriter xmlWriter = XmlWriter.Create(stringBuilder, settings);
				WriteInstanceToXml(xmlWriter);
				xmlWriter.Flush();
				xmlWriter.Close();
				// Writing to a StringBuilder always declares utf-16, whatever the settings say, so
				// the declaration is stripped to leave one without an encoding.
				stringBuilder.Replace(" encoding=\"utf-16\"", string.Empty);
			}
			catch (ArgumentNullException exception)
			{
				TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException.ToString", exception.Message, System.Diagnostics.TraceEventType.Error);
			}

			return stringBuilder.ToString();
		}
	}
	#endregion
}
