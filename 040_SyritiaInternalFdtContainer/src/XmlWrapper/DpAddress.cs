#region "Usings"

using System;
using System.Resources;
using System.Xml;

using Syritia.Fdt.Container;

using IDpAddress = Syritia.Fdt.Container.XmlWrapper.IDpAddress;
using IAbstractBaseElement = Syritia.Fdt.Container.XmlWrapper.IAbstractBaseElement;

#endregion "lib"

#region "ReSharper"

// ReSharper disable InconsistentNaming
// ReSharper disable CheckNamespace
// ReSharper disable PartialTypeWithSinglePart

#endregion

namespace Syritia.Internal.Fdt.Container.XmlWrapper
{

    /// <summary>
    /// <para>
    /// This class represents a Structure Member Address of Parameter Data Type of BasicStructured or of any member of a
    /// CompositeBaseDataType.
    /// </para>
    /// <para>
    /// Object reflecting a Structure Member Address of Parameter Data Type of BasicStructured or of any member of a
    /// CompositeBaseDataType
    /// </para>
    /// <para>
    /// Object criteria defined to maintain the correctness of the object-is always correct and
    /// not allowed to be set to null
    /// </para>
    /// </summary>
    [Serializable]
    public class DpAddress : AbstractBaseElement, IDpAddress
    {

        #region instance variables
        private uint bitPosition;
        private uint bitLength;
        #endregion

        #region constructors
        public DpAddress(ResourceManager resourceManager, string nodeId, uint bitPosition, uint bitLength)
            : base(resourceManager, nodeId)
        {
            this.bitPosition = bitPosition;
            this.bitLength = bitLength;
        }

        /// <summary>
        /// Reads both mandatory attributes from the reader's current element. A missing or empty
        /// attribute is logged, not thrown, so the object is still built. Fields not yet read keep
        /// their default of 0: a missing bitPosition leaves both values at 0, and a missing
        /// bitLength keeps the parsed bitPosition but leaves bitLength at 0.
        /// </summary>
        public DpAddress(ResourceManager resourceManager, XmlReader xmlReader)
            : base(resourceManager, xmlReader)
        {
            try
            {
                var temp = xmlReader.GetAttribute("bitPosition");
                // An empty attribute counts as missing. Only this case raises
                // ArgumentNullException, which the catch below turns into a log entry.
                if (string.IsNullOrEmpty(temp))
                {
                    throw new ArgumentNullException("temp");
                }
                // XmlConvert.ToUInt32 throws FormatException or OverflowException for text such as
                // "-1" or "abc". These are not caught here and reach the caller.
                bitPosition = XmlConvert.ToUInt32(temp);
                temp = xmlReader.GetAttribute("bitLength");
                if (string.IsNullOrEmpty(temp))
                {
                    throw new ArgumentNullException("temp");
                }
                bitLength = XmlConvert.ToUInt32(temp);
            }
            catch (ArgumentNullException argumentNullException)
            {
                // Logs the failure and lets construction finish with whatever fields were parsed
                // before it.
                TraceWrapper.WriteMessageToLog
                    (traceSource, this.resourceManager, "ArgumentNullException", argumentNullException.Message);
            }
        }

        /// <summary>
        /// <para> returns a deep-copy of the provided object </para>
        /// </summary>
        /// <param name="dpAddress">
        /// <para> the object reference to be cloned and copied </para>
        /// </param>
        /// <returns>
        /// <para> deep-copy of the provided object is returned </para>
        /// </returns>
        public DpAddress(DpAddress dpAddress)
            : base(dpAddress)
        {
            // Both fields are uint values, so copying them is enough for a deep copy. Reading
            // through the properties also writes debug trace entries.
            bitPosition = dpAddress.BitPosition;
            bitLength = dpAddress.BitLength;
        }

        #endregion constructors

        #region auto_properties
        /// <summary>
        /// Mandatory attribute. This attribute shall be only set to a length of 1 bit,
        /// 8 bit, 16 bit or 32 bit.
        /// </summary>
        public uint BitLength
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.BitLength.Get");
                return bitLength;
            }
            set
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.BitLength.Set");
                // Any uint is stored. The 1/8/16/32 rule in the summary is not enforced here.
                bitLength = value;
            }
        }

        /// <summary>
        /// Mandatory property reflecting the position within the bit stream of the member as shown
        /// in 4.2.3.3.
        /// </summary>
        public uint BitPosition
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.BitPosition.Get");
                return bitPosition;
            }
            set
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.BitPosition.Set");
                // Any uint is stored without a range check.
                bitPosition = value;
            }
        }
        #endregion auto_properties

        #region methods
        /// <summary>
        /// <para> returns a deep-copy of this object </para>
        /// </summary>
        /// <returns>
        /// <para> deep-copy of the this object is returned </para>
        /// </returns>
        public override object Clone()
        {
            return new DpAddress(this);
        }

        /// <summary>
        /// Write a XML representaion instance to the destination in the XML stream.
        /// </summary>
        /// <param name="xmlWriter"></param>
        public override void WriteInstanceToXml(XmlWriter xmlWriter)
        {
            if (xmlWriter == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.XmlWriter");
                throw new ArgumentNullException("xmlWriter");
            }
            // Both attributes are always written, so an instance read with a missing attribute is
            // written back with its default 0.
            xmlWriter.WriteStartElement("DpAddress");
            WriteBaseAttributes(xmlWriter);
            xmlWriter.WriteAttributeString("bitPosition", XmlConvert.ToString(bitPosition));
            xmlWriter.WriteAttributeString("bitLength", XmlConvert.ToString(bitLength));
            xmlWriter.WriteEndElement();
        }
        #endregion methods
    }
}
