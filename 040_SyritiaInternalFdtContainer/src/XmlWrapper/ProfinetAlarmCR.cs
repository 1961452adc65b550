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
	/// Holds the alarm connection settings read from a pnio:AlarmCR element; every value is
	/// required on reading and is written back as an attribute.
	/// </summary>
	public class ProfinetAlarmCR : AbstractBaseElement, IProfinetAlarmCR
	{
		public ushort AlarmCRType
		{
			get { return this.alarmCRType; }
		}

		private ushort alarmCRType;

		public uint AlarmCRProperties
		{
			get { return this.alarmCRProperties; }
		}

		private uint alarmCRProperties;

		public ushort RtaTimeoutFactor
		{
			get { return this.rtaTimeoutFactor; }
		}

		private ushort rtaTimeoutFactor;

		public ushort RtaRetries
		{
			get { return this.rtaRetries; }
		}

		private ushort rtaRetries;

		public ushort LocalAlarmReference
		{
			get { return this.localAlarmReference; }
		}

		private ushort localAlarmReference;

		public ushort MaxAlarmDataLength
		{
			get { return this.maxAlarmDataLength; }
		}

		private ushort maxAlarmDataLength;

		/// <summary>
		/// Construct an ProfinetAlarmCR object from reading an XmlReader.
		/// </summary>
		/// <param name="resourceManager">The resource manager to use. This parameter must be non-null and cannot be null.</param>
		/// <param name="xmlReader">The XmlReader that should be read to obtain a new ProfinetAlarmCR object.</param>
		public ProfinetAlarmCR(ResourceManager resourceManager, XmlReader xmlReader)
			: base(resourceManager, xmlReader)
		{
			// Check for exceptions
			try
			{
				// Read the values of the attributes that were found.

								String alarmCRTypeString = xmlReader.GetAttribute("alarmCRType");
				// Missing and empty attributes are treated alike and logged through the catch,
				// which also skips every attribute read after this one, leaving them at zero.
				if (String.IsNullOrEmpty(alarmCRTypeString))
                    throw new ArgumentNullException("alarmCRType");
                // XmlConvert rejects text outside 0..65535 with an exception that the catch below
                // does not handle, so it reaches the caller.
                this.alarmCRType = XmlConvert.ToUInt16(alarmCRTypeString);

				String alarmCRPropertiesString = xmlReader.GetAttribute("alarmCRProperties");
				if (String.IsNullOrEmpty(alarmCRPropertiesString))
                    throw new ArgumentNullException("alarmCRProperties");
                // This value is 32 bits wide, unlike the other settings, so it accepts
                // 0..4294967295.
                this.alarmCRProperties = XmlConvert.ToUInt32(alarmCRPropertiesString);

				String rtaTimeoutFactorString = xmlReader.GetAttribute("rtaTimeoutFactor");
				if (String.IsNullOrEmpty(rtaTimeoutFactorString))
                    throw new ArgumentNullException("rtaTimeoutFactor");
                this.rtaTimeoutFactor = XmlConvert.ToUInt16(rtaTimeoutFactorString);

				String rtaRetriesString = xmlReader.GetAttribute("rtaRetries");
				if (String.IsNullOrEmpty(rtaRetriesString))
                    throw new ArgumentNullException("rtaRetries");
                this.rtaRetries = XmlConvert.ToUInt16(rtaRetriesString);

				String localAlarmReferenceString = xmlReader.GetAttribute("localAlarmReference");
				if (String.IsNullOrEmpty(localAlarmReferenceString))
                    throw new ArgumentNullException("localAlarmReference");
                this.localAlarmReference = XmlConvert.ToUInt16(localAlarmReferenceString);

                String maxAlarmDataLengthString = xmlReader.GetAttribute("maxAlarmDataLength");
				if (String.IsNullOrEmpty(maxAlarmDataLengthString))
                    throw new ArgumentNullException("maxAlarmDataLength");
                this.maxAlarmDataLength = XmlConvert.ToUInt16(maxAlarmDataLengthString);

			}
			catch (ArgumentNullException e)
			{
				// Only missing attributes end up here; the object is still created with the values
				// read so far.
				TraceWrapper.WriteMessageToLog(AbstractBaseElement.traceSource, this.resourceManager, "ArgumentNullException", e.Message, System.Diagnostics.TraceEventType.Error);
			}
		}

		/// <summary>
		/// Copy constructor to make a deep copy, clone, of an ProfinetAlarmCR object.
		/// </summary>
		/// <param name="profinetAlarmCR">The ProfinetAlarmCR object to be cloned.</param>
		public ProfinetAlarmCR(ProfinetAlarmCR profinetAlarmCR) : base(profinetAlarmCR)
		{
			// All fields are value types, so a field-by-field copy gives a fully separate clone.
			this.alarmCRType = profinetAlarmCR.AlarmCRType;

			this.alarmCRProperties = profinetAlarmCR.AlarmCRProperties;

			this.rtaTimeoutFactor = profinetAlarmCR.RtaTimeoutFactor;

			this.rtaRetries = profinetAlarmCR.RtaRetries;

			this.localAlarmReference = profinetAlarmCR.LocalAlarmReference;

			this.maxAlarmDataLength = profinetAlarmCR.MaxAlarmDataLength;

		}
		/// <summary>
		/// Get a deep copy of the ProfinetAlarmCR object.
		/// </summary>
		/// <returns>A cloned object is the new ProfinetAlarmCR object resulting from the clone operation.</returns>
		public override Object Clone()
		{
			return new ProfinetAlarmCR(this);
		}
		
		/// <summary>
		/// This method is used to write the current values of an ProfinetAlarmCR object into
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

            // The attributes are written in the same order and under the same names as they are
            // read, so written output can be read back.
            xmlWriter.WriteStartElement("pnio", "AlarmCR", "x-schema:#FDTProfinetIOParameterSchema.xml");
            base.WriteBaseAttributes(xmlWriter);

            xmlWriter.WriteAttributeString("alarmCRType", XmlConvert.ToString(this.alarmCRType));

            xmlWriter.WriteAttributeString("alarmCRProperties", XmlConvert.ToString(this.alarmCRProperties));

            xmlWriter.WriteAttributeString("rtaTimeoutFactor", XmlConvert.ToString(this.rtaTimeoutFactor));

            xmlWriter.WriteAttributeString("rtaRetries", XmlConvert.ToString(this.rtaRetries));

            xmlWriter.WriteAttributeString("localAlarmReference", XmlConvert.ToString(this.localAlarmReference));

            xmlWriter.WriteAttributeString("maxAlarmDataLength", XmlConvert.ToString(this.maxAlarmDataLength));

            xmlWriter.WriteEndElement();
		}

	}
}
