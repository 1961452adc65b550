/*
 * Describes a communication error as an fdt:CommunicationError element: an enum value, a required
 * tag, an optional error code and an optional descriptor. The error code is kept as bytes and goes
 * into the binData attribute. The writer leaves out binData and descriptor when they are null or
 * empty. The tag is written in the fdt namespace and read back either with that namespace or
 * without one. Clone copies through the copy constructor.
 */
using System;
using System.Diagnostics;
using System.Xml;
using System.Xml.Schema;
using System.Reflection;
using System.Resources;
using Trace = Syritia.Fdt.Container.TraceWrapper;

using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;

namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
	/// <summary>
	/// Summary description for CommunicationError.
	/// </summary>
	[Serializable]
    public class CommunicationError : AbstractBaseElement, ICommunicationError 
	{
		#region Attributes
		/// <summary>
		/// Fully qualified because this class shares its name with the enum type
		/// Syritia.Fdt.Container.CommunicationError.
		/// </summary>
		private Syritia.Fdt.Container.CommunicationError communicationErrorValue;
		private String tag;
		private byte[] errorCode;
		private String descriptor;

		#endregion

		#region Properties
		public Syritia.Fdt.Container.CommunicationError CommunicationErrorValue
        {
			get
            {
				Trace.WriteMessageToLogDebug(
					traceSource,
					resourceManager,
					"Property.CommunicationErrorValue.Get",
					TraceEventType.Verbose);
                return communicationErrorValue;
            }
			set
			{
				Trace.WriteMessageToLogDebug(
					traceSource,
					resourceManager,
					"Property.CommunicationErrorValue.Set",
					TraceEventType.Verbose);
                communicationErrorValue = value;
			}
		}
		public String Tag
        {
			get
            {
				Trace.WriteMessageToLogDebug(
					traceSource,
					resourceManager,
					"Property.Tag.Get",
					TraceEventType.Verbose);
                return tag;
            }
			set
			{
				Trace.WriteMessageToLogDebug(
					traceSource,
					resourceManager,
					"Property.Tag.Set",
					TraceEventType.Verbose);
                tag = value;
			}
		}
		public byte[] ErrorCode

		{
			get
			{
				Trace.WriteMessageToLogDebug(
					traceSource,
					resourceManager,
					"Property.ErrorCode.Get",
					TraceEventType.Verbose);
                return errorCode;
            }
			set
			{
				Trace.WriteMessageToLogDebug(
					traceSource,
					resourceManager,
					"Property.ErrorCode.Set",
					TraceEventType.Verbose);
                errorCode = value;
			}
		}
		/// <summary>
		/// The property name is spelled Discriptor while the field is descriptor; both refer to the
		/// same value.
		/// </summary>
		public String Discriptor
        {
			get
            {
				Trace.WriteMessageToLogDebug(
					traceSource,
					resourceManager,
					"Property.Desciptor.Get",
					TraceEventType.Verbose);
                return descriptor;
            }
			set
			{
				Trace.WriteMessageToLogDebug(
					traceSource,
					resourceManager,
					"Property.Desciptor.Set",
					TraceEventType.Verbose);
                descriptor = value;
			}
		}

        #endregion

		#region Constructos
		/// <summary>
		/// The tag must be non-null and non-empty, or the constructor logs and throws
		/// ArgumentNullException; errorCode and descriptor may be null.
		/// </summary>
		public CommunicationError( ResourceManager resourceManager, string nodeId, Syritia.Fdt.Container.CommunicationError communicationErrorValue, String tag, byte[] errorCode, String descriptor)
			: base(resourceManager, nodeId)
		{
			this.communicationErrorValue = communicationErrorValue;
			this.tag = tag;
			if (this.tag == null || this.tag.Length < 1)
			{
				Trace.WriteMessageToLog(
					traceSource,
					this.resourceManager,
					"ArgumentNullException.Tag",
					TraceEventType.Error);
				throw new ArgumentNullException("tag");			
			}
			this.errorCode = errorCode;
			this.descriptor = descriptor;
		}

		/// <summary>
		/// Creates an error with no error code and no descriptor.
		/// </summary>
		public CommunicationError( ResourceManager resourceManager, string nodeId, Syritia.Fdt.Container.CommunicationError communicationErrorValue, String tag)
			:this(	resourceManager, 
					nodeId, 
					communicationErrorValue, 
					tag, 
					null, 
					null)
		{
		}

		public CommunicationError(ResourceManager resourceManager, XmlReader xmlReader)
			: base(resourceManager, xmlReader)
		{
			// An ArgumentNullException raised in this block, such as for a missing tag, is logged
			// and not rethrown, so construction completes; fields not yet reached keep their
			// defaults, leaving tag, errorCode and descriptor null.
			try
			{
                object tempObj = XmlSupport.GetAttributeAsEnum(resourceManager, xmlReader, "communicationError", typeof(Syritia.Fdt.Container.CommunicationError), false);
                if (tempObj != null)
                {
                    this.communicationErrorValue = (Syritia.Fdt.Container.CommunicationError)tempObj;
                }

				// Tries the attribute in the schema namespace first, the form WriteInstanceToXml
				// writes, and falls back to an unqualified tag attribute.
				this.tag = xmlReader.GetAttribute("tag", "x-schema:FDTDataTypesSchema.xml") ?? xmlReader.GetAttribute("tag");
				if (this.tag == null)
				{
					throw new ArgumentNullException("tag");
				}

				// The code is read from and written as binData. A missing attribute gives an
				// empty array, and empty arrays are not written back.
				String temp = xmlReader.GetAttribute("binData");
				if (temp != null)
				{
					this.errorCode = XmlConvertAdvanced.ToByteArray(temp);
				}
                else
                {
					this.errorCode = new byte[0];
                }
				// When the attribute is absent, GetAttribute gives null and the descriptor stays
				// null.
				this.descriptor = xmlReader.GetAttribute("descriptor");
            }
            catch (ArgumentNullException ae)
            {
                Trace.WriteMessageToLog(
                    traceSource,
                    this.resourceManager,
                    "ArgumentNullException",
                    ae.Message,
                    TraceEventType.Error);
			}
		}
		public CommunicationError(CommunicationError communicationError)
			: base(communicationError)
		{
			this.communicationErrorValue = communicationError.CommunicationErrorValue;
			this.tag = GetClonedString(communicationError.Tag);

            // A null error code stays null in the copy; otherwise the bytes go into a new array of
            // the same length.
            byte[] tempErrorCode = communicationError.ErrorCode;
			if (tempErrorCode != null)
			{
				this.errorCode = new byte[tempErrorCode.Length];
				for (int Index = 0; Index < tempErrorCode.Length; Index++)
				{
					this.errorCode[Index] = tempErrorCode[Index];
				}
			}

            String tempDesciptor = communicationError.descriptor;
            if (tempDesciptor != null)
			{
				this.descriptor = GetClonedString(communicationError.descriptor);
			}
		}
		#endregion
		
		#region Methods Common
		public override object Clone()
		{
			//Create a clone own type
			return new CommunicationError(this);
		}

		public override void WriteInstanceToXml(XmlWriter xmlWriter)
		{
			if (xmlWriter == null) 
			{
				Trace.WriteMessageToLog(
					traceSource,
					resourceManager,
					"ArgumentNullException.XmlWriter",
					TraceEventType.Error);
				throw new ArgumentNullException("xmlWriter");
			}

			xmlWriter.WriteStartElement("fdt", "CommunicationError", "x-schema:FDTDataTypesSchema.xml");
			this.WriteBaseAttributes(xmlWriter, true);
			// The enum value is written by its name, and the tag in the fdt namespace.
			xmlWriter.WriteAttributeString("communicationError", communicationErrorValue.ToString());
			xmlWriter.WriteAttributeString("fdt", "tag", "x-schema:FDTDataTypesSchema.xml", tag);
			// Null and empty codes both leave binData out, so a null code written and read back
			// returns as an empty array.
			if (this.errorCode != null && this.errorCode.Length != 0)
			{
				xmlWriter.WriteAttributeString("binData", XmlConvertAdvanced.ToString(this.errorCode));
			}
			// An empty descriptor is not written, so after a round trip through XML it reads back
			// as null.
			if (this.descriptor != null && this.descriptor.Length > 0)
			{
				xmlWriter.WriteAttributeString("descriptor", this.descriptor);
			}

			xmlWriter.WriteEndElement();
		}
		#endregion
	}
}
