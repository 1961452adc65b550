/*
 * Represents an fdt:UpperRange element, whose content is one of four kinds of value: number,
 * string, time or channel reference. One field per kind is kept, and rangeEntry records which kind
 * is active. Setters and constructors keep rangeEntry in step with the field last assigned, and
 * WriteInstanceToXml writes only the active field. The XML constructor fills whichever child
 * elements it finds and rejects more than one. Cloning deep-copies every non-null field and keeps
 * the same rangeEntry.
 */
using System;
using System.Xml;
using Syritia.Fdt.Container;
using readFdt = Syritia.Fdt.Container.XmlWrapper;

namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
    [Serializable]
    public class UpperRange : AbstractBaseElement, readFdt.IUpperRange, readFdt.IAbstractBaseElement, ICloneable
    {
        /// <summary>
        /// The four value fields are independent. Assigning one through a setter does not clear the
        /// others, so stale values can remain while rangeEntry points elsewhere.
        /// </summary>
        private readFdt.INumberData numberData;                          // Element
        private readFdt.IStringData stringData;                          // Element
        private readFdt.ITimeData timeData;                               // Element
        private readFdt.IChannelReference channelReference;               // Element
        /// <summary>
        /// Selects which value field WriteInstanceToXml emits. Unintialized means none of them.
        /// </summary>
        private RangeEntry rangeEntry;
        #region --- Properties ---
        /// <summary>
        /// The setter sets rangeEntry to NumberData even when value is null, in which case nothing
        /// is written for the content.
        /// </summary>
        public readFdt.INumberData NumberData
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(AbstractBaseElement.traceSource, resourceManager, "Property.NumberData.Get", System.Diagnostics.TraceEventType.Verbose);
                return this.numberData;
            }
            set
            {
                TraceWrapper.WriteMessageToLogDebug(AbstractBaseElement.traceSource, resourceManager, "Property.NumberData.Set", System.Diagnostics.TraceEventType.Verbose);
                this.numberData = value;
                this.rangeEntry = RangeEntry.NumberData;
            }
        }
        public readFdt.IStringData StringData
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(AbstractBaseElement.traceSource, resourceManager, "Property.StringData.Get", System.Diagnostics.TraceEventType.Verbose);
                return this.stringData;
            }
            set
            {
                TraceWrapper.WriteMessageToLogDebug(AbstractBaseElement.traceSource, resourceManager, "Property.StringData.Set", System.Diagnostics.TraceEventType.Verbose);
                this.stringData = value;
                this.rangeEntry = RangeEntry.StringData;
            }
        }
        public readFdt.ITimeData TimeData
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(AbstractBaseElement.traceSource, resourceManager, "Property.TimeData.Get", System.Diagnostics.TraceEventType.Verbose);
                return this.timeData;
            }
            set
            {
                TraceWrapper.WriteMessageToLogDebug(AbstractBaseElement.traceSource, resourceManager, "Property.TimeData.Set", System.Diagnostics.TraceEventType.Verbose);
                this.timeData = value;
                this.rangeEntry = RangeEntry.TimeData;
            }
        }
        public readFdt.IChannelReference ChannelReference
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(AbstractBaseElement.traceSource, resourceManager, "Property.ChannelReference.Get", System.Diagnostics.TraceEventType.Verbose);
                return this.channelReference;
            }
            set
            {
                TraceWrapper.WriteMessageToLogDebug(AbstractBaseElement.traceSource, resourceManager, "Property.ChannelReference.Set", System.Diagnostics.TraceEventType.Verbose);
                this.channelReference = value;
                this.rangeEntry = RangeEntry.ChannelReference;
            }
        }
        /// <summary>
        /// Read-only. It changes only through the four value setters, the constructors, or copying.
        /// </summary>
        public RangeEntry RangeEntry
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(AbstractBaseElement.traceSource, resourceManager, "Property.RangeEntry.Get", System.Diagnostics.TraceEventType.Verbose);
                return this.rangeEntry;
            }
        }
        #endregion

        /// <summary>
        /// A null value gives rangeEntry Unintialized. The other three single-value constructors
        /// follow the same rule for their own kind.
        /// </summary>
        public UpperRange(System.Resources.ResourceManager resourceManager, string nodeId, readFdt.INumberData numberData)
            : base(resourceManager, nodeId)
        {
            this.numberData = numberData;
            if (this.numberData != null)
                this.rangeEntry = RangeEntry.NumberData;
            else
                this.rangeEntry = RangeEntry.Unintialized;
        }

        public UpperRange(System.Resources.ResourceManager resourceManager, string nodeId, readFdt.IStringData stringData)
            : base(resourceManager, nodeId)
        {
            this.stringData = stringData;
            if (this.stringData != null)
                this.rangeEntry = RangeEntry.StringData;
            else
                this.rangeEntry = RangeEntry.Unintialized;
        }

        public UpperRange(System.Resources.ResourceManager resourceManager, string nodeId, readFdt.ITimeData timeData)
            : base(resourceManager, nodeId)
        {
            this.timeData = timeData;
            if (this.timeData != null)
                this.rangeEntry = RangeEntry.TimeData;
            else
                this.rangeEntry = RangeEntry.Unintialized;
        }

        public UpperRange(System.Resources.ResourceManager resourceManager, string nodeId, readFdt.IChannelReference channelReference)
            : base(resourceManager, nodeId)
        {
            this.channelReference = channelReference;
            if (this.channelReference != null)
                this.rangeEntry = RangeEntry.ChannelReference;
            else
                this.rangeEntry = RangeEntry.Unintialized;
        }

        /// <summary>
        /// Creates an empty range, with Unintialized as the active kind. A value can be assigned
        /// later through a setter.
        /// </summary>
        public UpperRange(System.Resources.ResourceManager resourceManager, string nodeId)
            : base(resourceManager, nodeId)
        {
            this.rangeEntry = RangeEntry.Unintialized;
        }

        /// <summary>
        /// Reads the subtree of the current UpperRange element and builds the matching wrapper for
        /// each recognised child. The outer reader is tested because the subtree reader advances it
        /// as well.
        /// </summary>
        public UpperRange(System.Resources.ResourceManager resourceManager, XmlReader xmlReader)
            : base(resourceManager, xmlReader)
        {
            int numberOfVariablesInitizalized = 0;
            XmlReader childNodes = xmlReader.ReadSubtree();
            while (childNodes.Read())
            {
                if (xmlReader.NodeType == XmlNodeType.Element)
                {
                    // Children with any other element name are ignored.
                    switch (xmlReader.Name)
                    {
                        case "fdt:NumberData":
                            this.numberData = new NumberData(this.resourceManager, xmlReader);
                            // Each match sets rangeEntry, so with several children the last one
                            // would win. The count check below rejects that case instead.
                            this.rangeEntry = RangeEntry.NumberData;
                            break;

                        case "fdt:StringData":
                            this.stringData = new StringData(this.resourceManager, xmlReader);
                            this.rangeEntry = RangeEntry.StringData;
                            break;

                        case "fdt:TimeData":
                            this.timeData = new TimeData(this.resourceManager, xmlReader);
                            this.rangeEntry = RangeEntry.TimeData;
                            break;

                        case "fdt:ChannelReference":
                            this.channelReference = new ChannelReference(this.resourceManager, xmlReader);
                            this.rangeEntry = RangeEntry.ChannelReference;
                            break;
                    } // end switch
                }
            } // end while
            childNodes.Close();

            // For example, NumberData and TimeData children both present give a count of 2, which
            // is logged and rejected with ArgumentException. One child gives 1 and is accepted.
            if (this.numberData != null)
                numberOfVariablesInitizalized++;
            if (this.stringData != null)
                numberOfVariablesInitizalized++;
            if (this.TimeData != null)
                numberOfVariablesInitizalized++;
            if (this.channelReference != null)
                numberOfVariablesInitizalized++;

            // Zero children is accepted. rangeEntry then keeps its default enum value, because
            // this constructor never assigns Unintialized.
            if (numberOfVariablesInitizalized > 1)
            {
                TraceWrapper.WriteMessageToLog(AbstractBaseElement.traceSource, this.resourceManager, "ToManyVariablesIntialized", System.Diagnostics.TraceEventType.Error);
                throw new ArgumentException();
            }
        }
        /// <summary>
        /// Copy Constructor which initializes the class with the value of <code>UpperRange</code>.
        /// </summary>
        /// <param name="upperRange">a instance of <code>UpperRange</code></param>
        public UpperRange(UpperRange upperRange)
            : base(upperRange)
        {
            // Each non-null field is cloned and cast back to its interface. rangeEntry is copied
            // as is, so the copy writes the same kind as the source.
            if (upperRange.NumberData != null)
                this.numberData = upperRange.NumberData.Clone() as readFdt.INumberData;
            if (upperRange.StringData != null)
                this.stringData = upperRange.StringData.Clone() as readFdt.IStringData;
            if (upperRange.TimeData != null)
                this.timeData = upperRange.TimeData.Clone() as readFdt.ITimeData;
            if (upperRange.ChannelReference != null)
                this.channelReference = upperRange.ChannelReference.Clone() as readFdt.IChannelReference;
            this.rangeEntry = upperRange.RangeEntry;
        }
        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>A new object that is a copy of this instance.</returns>
        public override object Clone()
        {
            return new UpperRange(this);
        }

        /// <summary>
        /// Writes UpperRange with its base attributes, then the active child only. A null writer is
        /// logged and then rethrown.
        /// </summary>
        public override void WriteInstanceToXml(XmlWriter xmlWriter)
        {
            if (xmlWriter == null)
            {
                TraceWrapper.WriteMessageToLog(AbstractBaseElement.traceSource, resourceManager, "ArgumentNullException.XmlWriter", System.Diagnostics.TraceEventType.Error);
                throw new ArgumentNullException("xmlWriter");
            }

            // start the root element "UpperRange"
            xmlWriter.WriteStartElement("fdt", "UpperRange", "x-schema:FDTDataTypesSchema.xml");
            this.WriteBaseAttributes(xmlWriter, true);

            // Fields that are not active are never written, even if set. Unintialized, or any
            // other value, produces an empty UpperRange element.
            switch (this.rangeEntry)
            {
                case RangeEntry.NumberData:
                    // If the active field is null, for example after a null was assigned through a
                    // setter, the element has no child.
                    if (this.numberData != null)
                        this.numberData.WriteInstanceToXml(xmlWriter);
                    break;
                case RangeEntry.StringData:
                    if (this.stringData != null)
                        this.stringData.WriteInstanceToXml(xmlWriter);
                    break;
                case RangeEntry.TimeData:
                    if (this.timeData != null)
                        this.timeData.WriteInstanceToXml(xmlWriter);
                    break;
                case RangeEntry.ChannelReference:
                    if (this.channelReference != null)
                        this.channelReference.WriteInstanceToXml(xmlWriter);
                    break;
            }


            // end the root element "UpperRange"
            xmlWriter.WriteEndElement();
        }
    }
}
