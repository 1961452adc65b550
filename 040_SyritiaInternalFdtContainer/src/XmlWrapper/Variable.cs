using System;
using System.Xml;
using System.Diagnostics;
using System.Resources;
using Syritia.Fdt.Container;

namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
    /// <summary>
    /// Defines the variable.
    /// </summary>
    [Serializable]
    public class Variable : AbstractBaseElement, Syritia.Fdt.Container.XmlWrapper.IVariable
    {
        #region Private class attributes

        /// <summary>
        /// Required: both the node-id constructor and the XML constructor refuse to finish without
        /// it, though the setter accepts null.
        /// </summary>
        private Syritia.Fdt.Container.XmlWrapper.IEnumeratorEntry enumeratorEntry;

        #endregion

        #region Class properties 

        /// <summary>
        /// Defines the EnumeratorEntry property.
        /// </summary>
        public Syritia.Fdt.Container.XmlWrapper.IEnumeratorEntry EnumeratorEntry
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.EnumeratorEntry.Get", TraceEventType.Verbose);
                return this.enumeratorEntry;
            }

            set
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.EnumeratorEntry.Set", TraceEventType.Verbose);
                this.enumeratorEntry = value;
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Parameterized constructor.
        /// </summary>
        /// <param name="resourceManager">The resource manager to read the messages out of the resource file.</param>
        /// <param name="nodeId">The XPath to unambiguous identification of each node in the node tree.</param>
        /// <param name="enumeratorEntry">The enumerator entry.</param>
        public Variable(ResourceManager resourceManager, string nodeId, Syritia.Fdt.Container.XmlWrapper.IEnumeratorEntry enumeratorEntry)
            : base(resourceManager, nodeId)
        {
            this.enumeratorEntry = enumeratorEntry;

            // The check runs after the assignment, but the throw stops construction, so a null
            // entry is never kept through this path.
            if (this.enumeratorEntry == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.EnumeratorEntry", TraceEventType.Error);
                throw new ArgumentNullException("enumeratorEntry");
            }
        }

        /// <summary>
        /// Constructor for initialize a instance with data from a XmlReader.
        /// </summary>
        /// <param name="resourceManager">The resource manager to read the messages out of the resource file.</param>
        /// <param name="xmlReader">The Xml reader to read the Xml file.</param>
        public Variable(ResourceManager resourceManager, XmlReader xmlReader)
            : base(resourceManager, xmlReader)
        {
            //Creat a subtree with all child nodes.
            XmlReader xmlSubTreeReader = xmlReader.ReadSubtree();

            //Read the values of all child nodes.
            while (xmlSubTreeReader.Read())
            {
                if (xmlReader.NodeType == XmlNodeType.Element)
                {
                    // A later EnumeratorEntry element replaces an earlier one, so only the last
                    // entry is kept.
                    if (xmlReader.Name == "fdt:EnumeratorEntry")
                    {
                        this.enumeratorEntry = new EnumeratorEntry(this.resourceManager, xmlReader);
                    }
                }
            }

            //Close subtree reader.
            xmlSubTreeReader.Close();

            //Check if the Instance initialized.
            if (this.enumeratorEntry == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "EnumeratorEntry", TraceEventType.Error);
                throw new ArgumentNullException("enumeratorEntry");
            }
        }

        /// <summary>
        /// Copy Constructor.
        /// </summary>
        /// <param name="variable">The IVariable.</param>
        public Variable(Variable variable)
            : base(variable)
        {
            // Unlike UserDefinedBus, there is no null check here, so a source whose entry was set
            // to null through the setter makes this line throw.
            this.enumeratorEntry = variable.EnumeratorEntry.Clone() as Syritia.Fdt.Container.XmlWrapper.IEnumeratorEntry;
        }

        #endregion

        #region IClonable implementation

        /// <summary>
        /// Method for implement the clonable interface and create a copy instance of this class.
        /// </summary>
        /// <returns>The clone instance of <see cref="IVariable"/>.</returns>
        public override object Clone()
        {
            return new Variable(this);
        }

        #endregion

        #region IWriteToXml implementation

        /// <summary>
        /// Write the element Variable of any instance to the file, is defined by the xmlWriter.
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
                                        "Variable",
                                        "x-schema:FDTDataTypesSchema.xml");
            base.WriteBaseAttributes(xmlWriter, true);
            // Assumes the entry is not null; the constructors ensure this, but the setter does
            // not.
            this.enumeratorEntry.WriteInstanceToXml(xmlWriter);
            xmlWriter.WriteEndElement();
        }

        #endregion
    }
}
