using System;
using System.Xml;
using System.Diagnostics;
using System.Resources;
using Syritia.Fdt.Container;

namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
    /// <summary>
    /// Defines the value of the entry.
    /// </summary>
    [Serializable]
    public class Value : AbstractBaseReadWriteAccessElement, Syritia.Fdt.Container.XmlWrapper.IValue
    {
        #region Private class attributes

        /// <summary>
        /// Only one of display and variant is meant to be filled; valueEntry records which one
        /// WriteInstanceToXml writes.
        /// </summary>
        private Syritia.Fdt.Container.XmlWrapper.IDisplay display;
        private Syritia.Fdt.Container.XmlWrapper.IVariant variant;
        private Syritia.Fdt.Container.ValueEntry valueEntry;

        #endregion

        #region Class properties 

        /// <summary>
        /// Defines the Display property.
        /// </summary>
        public Syritia.Fdt.Container.XmlWrapper.IDisplay Display
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.Display.Get", TraceEventType.Verbose);
                return this.display;
            }

            set
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.Display.Set", TraceEventType.Verbose);
                this.display = value;

                // Assigning null switches valueEntry to the variant when one is set.
                if (this.display != null)
                {
                    // Setting a display does not clear a variant that is already set; the object
                    // then holds both, but only the display is written.
                    this.valueEntry = Syritia.Fdt.Container.ValueEntry.eDisplay;
                }
                else if (this.variant != null)
                {
                    this.valueEntry = Syritia.Fdt.Container.ValueEntry.eVariant;
                }
            }
        }

        /// <summary>
        /// Defines the Variant property.
        /// </summary>
        public Syritia.Fdt.Container.XmlWrapper.IVariant Variant
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.Variant.Get", TraceEventType.Verbose);
                return this.variant;
            }

            set
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.Variant.Set", TraceEventType.Verbose);
                this.variant = value;

                // Assigning null switches valueEntry to the display when one is set.
                if (this.variant != null)
                {
                    this.valueEntry = Syritia.Fdt.Container.ValueEntry.eVariant;
                }
                else if (this.display != null)
                {
                    this.valueEntry = Syritia.Fdt.Container.ValueEntry.eDisplay;
                }
            }
        }

        /// <summary>
        /// Defines the ValueEntry property.
        /// </summary>
        public Syritia.Fdt.Container.ValueEntry ValueEntry
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.ValueEntry.Get", TraceEventType.Verbose);
                return this.valueEntry;
            }
        }

        #endregion

        #region Constructor.

        /// <summary>
        /// Parameterized constructor.
        /// </summary>
        /// <param name="resourceManager">The resource manager to read the messages out of the resource file.</param>
        /// <param name="nodeId">The XPath to unambiguous identification of each node in the node tree.</param>
        /// <param name="display">Displayable Attribute of an element.</param>
        public Value(ResourceManager resourceManager, string nodeId, Syritia.Fdt.Container.XmlWrapper.IDisplay display)
            : base(resourceManager, nodeId)
        {
            this.display = display;

            // The field is assigned before the null check, but the throw stops construction, so no
            // instance is ever left with a null display.
            if (this.display == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.Display", TraceEventType.Error);
                throw new ArgumentNullException("display");
            }

            this.valueEntry = Syritia.Fdt.Container.ValueEntry.eDisplay;
        }

        /// <summary>
        /// Parameterized constructor.
        /// </summary>
        /// <param name="resourceManager">The resource manager to read the messages out of the resource file.</param>
        /// <param name="nodeId">The XPath to unambiguous identification of each node in the node tree.</param>
        /// <param name="variant">Describe the variability of the element.</param>
        public Value(ResourceManager resourceManager, string nodeId, Syritia.Fdt.Container.XmlWrapper.IVariant variant)
            : base(resourceManager, nodeId)
        {
            this.variant = variant;

            // As with the display constructor, a null variant aborts construction before
            // valueEntry is set.
            if (this.variant == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.Variant", TraceEventType.Error);
                throw new ArgumentNullException("variant");
            }

            this.valueEntry = Syritia.Fdt.Container.ValueEntry.eVariant;
        }

        /// <summary>
        /// Constructor for initialize a instance with data from a XmlReader.
        /// </summary>
        /// <param name="resourceManager">The resource manager to read the messages out of the resource file.</param>
        /// <param name="xmlReader">The Xml reader to read the Xml file.</param>
        public Value(ResourceManager resourceManager, XmlReader xmlReader)
            : base(resourceManager, xmlReader)
        {
            // Counts how many of display and variant were read, to reject XML that holds both.
            int valueHandler = 0;

            //Creat a subtree with all child nodes.
            XmlReader xmlSubTreeReader = xmlReader.ReadSubtree();

            //Read the values of all child nodes.
            while (xmlSubTreeReader.Read())
            {
                if (xmlReader.NodeType == XmlNodeType.Element)
                {
                    switch (xmlReader.Name)
                    {
                        case "fdt:Display":
                            this.display = new Display(this.resourceManager, xmlReader);
                            // valueEntry follows the last matching element read; the count check
                            // below then rejects the case where both kinds are present.
                            this.valueEntry = Syritia.Fdt.Container.ValueEntry.eDisplay;
                            break;

                        case "fdt:Variant":
                            this.variant = new Variant(this.resourceManager, xmlReader);
                            this.valueEntry = Syritia.Fdt.Container.ValueEntry.eVariant;
                            break;

                        default:
                            break;
                    }
                }
            }

            //Close subtree reader.
            xmlSubTreeReader.Close();

            //Check if two variables are initialized.
            if (this.display != null)
            {
                valueHandler++;
            }

            if (this.variant != null)
            {
                valueHandler++;
            }

            // Zero children are accepted: valueEntry then keeps its default value and no child
            // element is written.
            if (valueHandler > 1)
            {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ToManyVariablesIntialized", TraceEventType.Error);
                // The ArgumentException is thrown only after the subtree reader has been closed,
                // so the outer reader is already past this element.
                throw new ArgumentException();
            }
        }

        /// <summary>
        /// Copy Constructor.
        /// </summary>
        /// <param name="value">The IValue.</param>
        public Value(Value value)
            : base(value)
        {
            if (value.Display != null)
            {
                this.display = value.Display.Clone() as Syritia.Fdt.Container.XmlWrapper.IDisplay;
            }

            if (value.Variant != null)
            {
                this.variant = value.Variant.Clone() as Syritia.Fdt.Container.XmlWrapper.IVariant;
            }
            
            // valueEntry is copied as-is rather than worked out again, so the copy writes the same
            // child as the source even when both members are set.
            this.valueEntry = value.ValueEntry;
        }

        #endregion

        #region IClonable implementation

        /// <summary>
        /// Method for implement the clonable interface.
        /// </summary>
        /// <returns>The clone instance of the class</returns>
        public override object Clone()
        {
            return new Value(this);
        }

        #endregion

        #region IWriteToXml implementation

        /// <summary>
        /// Write the element Value of any instance to the file, is defined by the xmlWriter.
        /// </summary>
        /// <param name="xmlWriter">The xml writer to write the Xml file.</param>
        /// <exception cref="ArgumentNullException">xmlWriter is null.</exception>
        public override void WriteInstanceToXml(XmlWriter xmlWriter)
        {
            //Parameter null check.
            if (xmlWriter == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.XmlWriter", TraceEventType.Error);
                throw new ArgumentNullException("xmlWriter");
            }

            //Write each child node and its values to the file, is defined by the xmlWriter. 
            xmlWriter.WriteStartElement("fdt",
                                        "Value",
                                        "x-schema:FDTDataTypesSchema.xml");
            // The second argument is passed as true, unlike in UserDefinedBus, which writes its
            // base attributes with the single-argument call.
            base.WriteBaseAttributes(xmlWriter, true);

            // Any valueEntry other than eDisplay or eVariant writes an empty Value element.
            switch (this.valueEntry)
            {
                case Syritia.Fdt.Container.ValueEntry.eDisplay:
                    // A display set to null after valueEntry was set to eDisplay writes no child.
                    if (this.display != null)
                    {
                        this.display.WriteInstanceToXml(xmlWriter);
                    }
                    break;

                case Syritia.Fdt.Container.ValueEntry.eVariant:
                    // Likewise a variant set to null writes no child.
                    if (this.variant != null)
                    {
                        this.variant.WriteInstanceToXml(xmlWriter);
                    }
                    break;

                default:
                    break;
            }

            xmlWriter.WriteEndElement();
        }

        #endregion
    }
}
