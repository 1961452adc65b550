using System;
using System.Resources;
using System.Xml;
using Syritia.Fdt.Container;


namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
	#region ProfinetSubModuleProperties
	/// <summary>
	/// Implementation of <see cref="Syritia.Fdt.Container.XmlWrapper.IProfinetSubModuleProperties" /> interface.
	/// </summary>
	/// This class is a read-only class representing a ProfinetSubModuleProperties element in the Xml file. 
	/// If something is added, the Clone function must be updated.
	class ProfinetSubModuleProperties : AbstractBaseElement, Syritia.Fdt.Container.XmlWrapper.IProfinetSubModuleProperties
	{
		private Nullable<Syritia.Fdt.Container.IoType> ioType;
		/// <summary>
		/// Implementation of <see cref="Syritia.Fdt.Container.XmlWrapper.IProfinetSubModuleProperties.IoType" />
		/// </summary>
		public Nullable<Syritia.Fdt.Container.IoType> IoType
		{
			get { return ioType; }
		}

		private Nullable<Syritia.Fdt.Container.SharedInput> sharedInput;
		/// <summary>
		/// Implementation of <see cref="Syritia.Fdt.Container.XmlWrapper.IProfinetSubModuleProperties.SharedInput" />
		/// </summary>
		public Nullable<Syritia.Fdt.Container.SharedInput> SharedInput
		{
			get { return sharedInput; }
		}

		private Nullable<Syritia.Fdt.Container.ReduceInputSubmoduleDataLength> reduceInputSubmoduleDataLength;
		/// <summary>
		/// Implementation of <see cref="Syritia.Fdt.Container.XmlWrapper.IProfinetSubModuleProperties.ReduceInputSubmoduleDataLength" />
		/// </summary>
		public Nullable<Syritia.Fdt.Container.ReduceInputSubmoduleDataLength> ReduceInputSubmoduleDataLength
		{
			get { return reduceInputSubmoduleDataLength; }
		}

		private Nullable<Syritia.Fdt.Container.ReduceOutputSubmoduleDataLength> reduceOutputSubmoduleDataLength;
		/// <summary>
		/// Implementation of <see cref="Syritia.Fdt.Container.XmlWrapper.IProfinetSubModuleProperties.ReduceOutputSubmoduleDataLength" />
		/// </summary>
		public Nullable<Syritia.Fdt.Container.ReduceOutputSubmoduleDataLength> ReduceOutputSubmoduleDataLength
		{
			get { return reduceOutputSubmoduleDataLength; }
		}

		private Nullable<Syritia.Fdt.Container.DiscardIOXS> discardIOXS;
		/// <summary>
		/// Implementation of <see cref="Syritia.Fdt.Container.XmlWrapper.IProfinetSubModuleProperties.DiscardIOXS" />
		/// </summary>
		public Nullable<Syritia.Fdt.Container.DiscardIOXS> DiscardIOXS
		{
			get { return discardIOXS; }
		}

		/// <summary>
		/// Constructor for <see cref="ProfinetSubModuleProperties"/> class.
		/// </summary>
		/// <param name="resourceManager">Specifies the <see cref="ResourceManager" /> instance from which
		/// localized messages are to be retrieved.</param>
		/// <param name="xmlReader">Specifies the XML reader instance used to populate the object.</param>
		public ProfinetSubModuleProperties(ResourceManager resourceManager, XmlReader xmlReader)
			: base(resourceManager, xmlReader)
		{
			try
			{
				// Each of the five attributes is required; a null result throws and the catch logs
				// it, leaving this attribute and all later ones null.
				Object attributeValue = XmlSupport.GetAttributeAsEnum(resourceManager, xmlReader, "ioType", typeof(Syritia.Fdt.Container.IoType), true);
				if (attributeValue == null)
				{
					throw new ArgumentNullException("ioType");
				}
				// The value is unboxed into the Nullable field, so the object returned by
				// GetAttributeAsEnum must be boxed as exactly this enum type.
				ioType = (Syritia.Fdt.Container.IoType)attributeValue;

				attributeValue = XmlSupport.GetAttributeAsEnum(resourceManager, xmlReader, "sharedInput", typeof(Syritia.Fdt.Container.SharedInput), true);
				if (attributeValue == null)
				{
					throw new ArgumentNullException("sharedInput");
				}
				sharedInput = (Syritia.Fdt.Container.SharedInput)attributeValue;

				attributeValue = XmlSupport.GetAttributeAsEnum(resourceManager, xmlReader, "reduceInputSubmoduleDataLength", typeof(Syritia.Fdt.Container.ReduceInputSubmoduleDataLength), true);
				if (attributeValue == null)
				{
					throw new ArgumentNullException("reduceInputSubmoduleDataLength");
				}
				reduceInputSubmoduleDataLength = (Syritia.Fdt.Container.ReduceInputSubmoduleDataLength)attributeValue;

				attributeValue = XmlSupport.GetAttributeAsEnum(resourceManager, xmlReader, "reduceOutputSubmoduleDataLength", typeof(Syritia.Fdt.Container.ReduceOutputSubmoduleDataLength), true);
				if (attributeValue == null)
				{
					throw new ArgumentNullException("reduceOutputSubmoduleDataLength");
				}
				reduceOutputSubmoduleDataLength = (Syritia.Fdt.Container.ReduceOutputSubmoduleDataLength)attributeValue;

				attributeValue = XmlSupport.GetAttributeAsEnum(resourceManager, xmlReader, "discardIOXS", typeof(Syritia.Fdt.Container.DiscardIOXS), true);
				if (attributeValue == null)
				{
					throw new ArgumentNullException("discardIOXS");
				}
				discardIOXS = (Syritia.Fdt.Container.DiscardIOXS)attributeValue;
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
		/// <param name="profinetSubModuleProperties">The interface from where the data is read.</param>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
		public ProfinetSubModuleProperties(ProfinetSubModuleProperties profinetSubModuleProperties)
			: base(profinetSubModuleProperties)
		{
			// Nullable enum values are copied by value, so the clone holds no references into the
			// source.
			ioType = profinetSubModuleProperties.IoType;
			sharedInput = profinetSubModuleProperties.SharedInput;
			reduceInputSubmoduleDataLength = profinetSubModuleProperties.ReduceInputSubmoduleDataLength;
			reduceOutputSubmoduleDataLength = profinetSubModuleProperties.ReduceOutputSubmoduleDataLength;
			discardIOXS = profinetSubModuleProperties.DiscardIOXS;
		}

		/// <summary>
		/// Implementation of <see cref="Syritia.Fdt.Container.XmlWrapper.IProfinetSubModuleProperties.Clone" />.
		/// </summary>
		/// <returns>An exact copy of the instance.</returns>
		public override Object Clone()
		{
			return new ProfinetSubModuleProperties(this);
		}

		/// <summary>
		/// Implementation of <see cref="Syritia.Fdt.Container.XmlWrapper.IProfinetSubModuleProperties.WriteInstanceToXml" />.
		/// </summary>
		/// <param name="xmlWriter">The <see cref="XmlWriter" /> instance to which the XML object will be written.</param>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
		public override void WriteInstanceToXml(XmlWriter xmlWriter)
		{
			if (xmlWriter == null)
			{
				TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.XmlWriter", System.Diagnostics.TraceEventType.Error);
				throw new ArgumentNullException("xmlWriter");
			}

			xmlWriter.WriteStartElement("pnio", "SubModuleProperties", "x-schema:#FDTProfinetIOParameterSchema.xml");

			//Write base attributes.
			this.WriteBaseAttributes(xmlWriter);

			// A null field, left by a failed read, is passed to Enum.GetName as null, which throws
			// ArgumentNullException, so only fully read properties can be written.
			xmlWriter.WriteAttributeString("ioType", Enum.GetName(typeof(Syritia.Fdt.Container.IoType), ioType));
			xmlWriter.WriteAttributeString("sharedInput", Enum.GetName(typeof(Syritia.Fdt.Container.SharedInput), sharedInput));
			xmlWriter.WriteAttributeString("reduceInputSubmoduleDataLength", Enum.GetName(typeof(Syritia.Fdt.Container.ReduceInputSubmoduleDataLength), reduceInputSubmoduleDataLength));
			xmlWriter.WriteAttributeString("reduceOutputSubmoduleDataLength", Enum.GetName(typeof(Syritia.Fdt.Container.ReduceOutputSubmoduleDataLength), reduceOutputSubmoduleDataLength));
			xmlWriter.WriteAttributeString("discardIOXS", Enum.GetName(typeof(Syritia.Fdt.Container.DiscardIOXS), discardIOXS));

			xmlWriter.WriteEndElement();
		}

	}
	#endregion
}
