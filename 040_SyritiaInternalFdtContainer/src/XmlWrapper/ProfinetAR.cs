using System;
using System.Linq;
using System.Resources;
using System.Linq.Expressions;
using System.Xml;
using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;

namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
	/// <summary>
	/// Holds one pnio:AR element: its type, properties and identifier, the required alarm settings
	/// and an optional module list.
	/// </summary>
	public class ProfinetAR : AbstractBaseElement, IProfinetAR
	{
		public ushort ArType
		{
			get { return this.arType; }
		}

		private ushort arType;

		public uint ArProperties
		{
			get { return this.arProperties; }
		}

		private uint arProperties;

		public Guid ArUUID
		{
			get { return this.arUUID; }
		}

		private Guid arUUID;

		public IProfinetAlarmCR AlarmCR
		{
			get { return this.alarmCR; }
		}

		private IProfinetAlarmCR alarmCR;

		public IProfinetModuleList ModuleList
		{
			get { return this.moduleList; }
		}

		private IProfinetModuleList moduleList;

		/// <summary>
		/// Construct an ProfinetAR object from reading an XmlReader.
		/// </summary>
		/// <param name="resourceManager">The resource manager to use. This parameter must be non-null and cannot be null.</param>
		/// <param name="xmlReader">The XmlReader that should be read to obtain a new ProfinetAR object.</param>
		public ProfinetAR(ResourceManager resourceManager, XmlReader xmlReader)
			: base(resourceManager, xmlReader)
		{
			// Check for exceptions
			try
			{
				// Read the values of the attributes that were found.

								String arTypeString = xmlReader.GetAttribute("arType");
				// A missing attribute here also skips reading the child elements, so AlarmCR and
				// ModuleList stay null.
				if (String.IsNullOrEmpty(arTypeString))
                    throw new ArgumentNullException("arType");
                this.arType = XmlConvert.ToUInt16(arTypeString);

				String arPropertiesString = xmlReader.GetAttribute("arProperties");
				if (String.IsNullOrEmpty(arPropertiesString))
                    throw new ArgumentNullException("arProperties");
                this.arProperties = XmlConvert.ToUInt32(arPropertiesString);

				String arUUIDString = xmlReader.GetAttribute("arUUID");
				if (String.IsNullOrEmpty(arUUIDString))
                    throw new ArgumentNullException("arUUID");
                // XmlConvert.ToGuid throws a FormatException on malformed text, and this catch
                // does not handle it.
                this.arUUID = XmlConvert.ToGuid(arUUIDString);

                // Reading through a subtree reader keeps the loop from running past this element's
                // end tag.
                XmlReader subtreeReader = xmlReader.ReadSubtree();
                while (subtreeReader.Read())
                {
                    // The outer reader is checked, not the subtree reader; both stand on the same
                    // node while the subtree is open.
                    if (xmlReader.NodeType == XmlNodeType.Element)
                    {
                        switch (xmlReader.Name)
                        {
                            case "pnio:AlarmCR":
                                // If an element appears more than once, the last one read replaces
                                // the earlier ones.
                                this.alarmCR = new ProfinetAlarmCR(this.resourceManager, xmlReader);
                                break;
                            case "pnio:ModuleList":
                                this.moduleList = new ProfinetModuleList(this.resourceManager, xmlReader);
                                break;
                        }
                    }
                }
                subtreeReader.Close();

                // AlarmCR is required and ModuleList is optional; a missing AlarmCR is only
                // logged.
                if (this.alarmCR == null)
                    throw new ArgumentNullException("AlarmCR");

			}
			catch (ArgumentNullException e)
			{
				TraceWrapper.WriteMessageToLog(AbstractBaseElement.traceSource, this.resourceManager, "ArgumentNullException", e.Message, System.Diagnostics.TraceEventType.Error);
			}
		}

		/// <summary>
		/// Copy constructor to make a deep copy, clone, of an ProfinetAR object.
		/// </summary>
		/// <param name="profinetAR">The ProfinetAR object to be cloned.</param>
		public ProfinetAR(ProfinetAR profinetAR) : base(profinetAR)
		{
			this.arType = profinetAR.ArType;

			this.arProperties = profinetAR.ArProperties;

			this.arUUID = profinetAR.ArUUID;

			// The alarm settings and module list are shared with the source, not copied, so this
			// clone is shallow for them.
			this.alarmCR = profinetAR.AlarmCR;

			this.moduleList = profinetAR.ModuleList;

		}
		/// <summary>
		/// Get a deep copy of the ProfinetAR object.
		/// </summary>
		/// <returns>A cloned object is the new ProfinetAR object resulting from the clone operation.</returns>
		public override Object Clone()
		{
			return new ProfinetAR(this);
		}
		
		/// <summary>
		/// This method is used to write the current values of an ProfinetAR object into
		/// an XmlWriter.
		/// </summary>
		/// <param name="xmlWriter">The output XmlWriter to which the data are written.</param>
		public override void WriteInstanceToXml(XmlWriter xmlWriter)
		{

            if (xmlWriter == null)
            {
                TraceWrapper.WriteMessageToLog(AbstractBaseElement.traceSource, this.resourceManager, "ArgumentNullException.XmlWriter", System.Diagnostics.TraceEventType.Error);
                throw new System.ArgumentNullException("xmlWriter");
            }

            xmlWriter.WriteStartElement("pnio", "AR", "x-schema:#FDTProfinetIOParameterSchema.xml");
            base.WriteBaseAttributes(xmlWriter);

            xmlWriter.WriteAttributeString("arType", XmlConvert.ToString(this.arType));

            xmlWriter.WriteAttributeString("arProperties", XmlConvert.ToString(this.arProperties));

            xmlWriter.WriteAttributeString("arUUID", XmlConvert.ToString(this.arUUID));

            // Null children are skipped, so an object read with missing elements can still be
            // written.
            if (this.alarmCR != null)
                this.alarmCR.WriteInstanceToXml(xmlWriter);
            if (this.moduleList != null)
                this.moduleList.WriteInstanceToXml(xmlWriter);
            xmlWriter.WriteEndElement();
		}

	}
}
