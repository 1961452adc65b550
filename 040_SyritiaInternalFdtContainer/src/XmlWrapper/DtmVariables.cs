using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Resources;
using System.Xml;
using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;

namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
    /// <summary>
    /// Provides methods and properties for the <c>DtmVariables</c> XML element.
    /// </summary>
    /// <remarks>
    /// <para>
    /// The <c>DtmVariables</c> element contains DTM internal variables that are processed by the FDT frame application.
    /// </para>
    /// <para>
    /// The FDT specification provides an XML schema for this element. A copy of the schema can be found within the WorkingDir folder.
    /// </para>
    /// <para>
    /// For more information about the XML structure of the project file, see the FDT standard 2.20.
    /// </para>
    /// </remarks>
    [Serializable]
    public class DtmVariables : AbstractBaseElement, IDtmVariables
    {
        #region property variables

        /// <summary>
        /// A list of <c>DtmVariables</c> XML elements.
        /// </summary>
        /// <remarks>
        /// <para>
        /// The <c>DtmVariables</c> XML element contains DTM internal variables that are processed by the FDT frame application.
        /// </para>
        /// <para>
        /// The FDT specification provides an XML schema for this element. A copy of the schema can be found within the WorkingDir folder.
        /// </para>
        /// <para>
        /// For more information about the XML structure of the project file, see the FDT standard 2.20.
        /// </para>
        /// </remarks>
        private readonly IList<IDtmVariables> dtmVariablesList;

        /// <summary>
        /// A list of <c>DtmVariable</c> XML elements.
        /// </summary>
        /// <remarks>
        /// <para>
        /// The <c>DtmVariable</c> XML element defines a name value pair of the specific DTM variable.
        /// </para>
        /// <para>
        /// The FDT specification provides an XML schema for this element. A copy of the schema can be found within the WorkingDir folder.
        /// </para>
        /// <para>
        /// For more information about the XML structure of the project file, see the FDT standard 2.20.
        /// </para>
        /// </remarks>
        private readonly IList<IDtmVariable> dtmVariableList;

        /// <summary>
        /// A list of semantic information for the data type.
        /// </summary>
        /// <remarks>
        /// <para>
        /// The <c>SemanticInformation</c> XML element contains information about how a parameter is used for a specific purpose e.g. mapping to I/O.
        /// </para>
        /// <para>
        /// The FDT specification provides an XML schema for this element. A copy of the schema can be found within the WorkingDir folder.
        /// </para>
        /// <para>
        /// For more information about the XML structure of the project file, see the FDT standard 2.20.
        /// </para>
        /// </remarks>
        private readonly IList<ISemanticInformation> semanticInformations;

        /// <summary>
        /// The <c>name</c> XML attribute shall specify the name value which holds DTM specific information.
        /// </summary>
        private string name;

        /// <summary>
        /// The <c>descriptor</c> XML attribute shall specify the descriptor value which holds DTM specific information.
        /// </summary>
        private string descriptor;

        #endregion property variables

        #region properties

        /// <summary>
        /// Gets the list of <c>DtmVariables</c> XML elements.
        /// </summary>
        /// <value>
        /// A list of <c>DtmVariables</c> XML elements.
        /// </value>
        /// <remarks>
        /// <para>
        /// The <c>DtmVariables</c> XML element contains DTM internal variables that are processed by the FDT frame application.
        /// </para>
        /// <para>
        /// The FDT specification provides an XML schema for this element. A copy of the schema can be found within the WorkingDir folder.
        /// </para>
        /// <para>
        /// For more information about the XML structure of the project file, see the FDT standard 2.20.
        /// </para>
        /// </remarks>
        public IList<IDtmVariables> DtmVariablesList
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.dtmVariablesList.Get", TraceEventType.Verbose);
                return dtmVariablesList;
            }
        }

        /// <summary>
        /// Gets the list of <c>DtmVariable</c> XML elements.
        /// </summary>
        /// <value>
        /// A list of <c>DtmVariable</c> XML elements.
        /// </value>
        /// <remarks>
        /// <para>
        /// The <c>DtmVariable</c> XML element defines a name value pair of the specific DTM variable.
        /// </para>
        /// <para>
        /// The FDT specification provides an XML schema for this element. A copy of the schema can be found within the WorkingDir folder.
        /// </para>
        /// <para>
        /// For more information about the XML structure of the project file, see the FDT standard 2.20.
        /// </para>
        /// </remarks>
        public IList<IDtmVariable> DtmVariableList
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.dtmVariableList.Get", TraceEventType.Verbose);
                return dtmVariableList;
            }
        }

        /// <summary>
        /// Gets the list of semantic information for the data type.
        /// </summary>
        /// <value>
        /// A list of semantic information for the data type.
        /// </value>
        /// <remarks>
        /// <para>
        /// The <c>SemanticInformation</c> XML element contains information about how a parameter is used for a specific purpose e.g. mapping to I/O.
        /// </para>
        /// <para>
        /// The FDT specification provides an XML schema for this element. A copy of the schema can be found within the WorkingDir folder.
        /// </para>
        /// <para>
        /// For more information about the XML structure of the project file, see the FDT standard 2.20.
        /// </para>
        /// </remarks>
        public IList<ISemanticInformation> SemanticInformations
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.SemanticInformations.Get", TraceEventType.Verbose);
                return semanticInformations;
            }
        }

        /// <summary>
        /// Gets and sets the <c>name</c> XML attribute which holds DTM specific information.
        /// </summary>
        /// <value>
        /// The <c>name</c> XML attribute name.
        /// </value>
        public string Name
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.Name.Get", TraceEventType.Verbose);
                return name;
            }

            set
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.Name.Set", TraceEventType.Verbose);
                name = value;
            }
        }

        /// <summary>
        /// Gets and sets the <c>descriptor</c> XML attribute which holds DTM specific information.
        /// </summary>
        /// <value>
        /// The <c>descriptor</c> XML attribute name.
        /// </value>
        public string Descriptor
        {
            get
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.Descriptor.Get", TraceEventType.Verbose);
                return descriptor;
            }

            set
            {
                TraceWrapper.WriteMessageToLogDebug(traceSource, resourceManager, "Property.Descriptor.Set", TraceEventType.Verbose);
                descriptor = value;
            }
        }

        #endregion properties

        #region constructors

        /// <summary>
        /// Constructor for the <c>DtmVariables</c> XML element.
        /// </summary>
        /// <param name="resourceManager">
        /// The <see cref="ResourceManager"/> instance which contains this instance.
        /// If you specifieds the value as null, you should override static methods GetOrganisationString, GetOrganisationCode and GetOrganisationResource of Proxies class, otherwise default organisation resources will be used for this instance.
        /// </param>
        /// <param name="nodeId">
        /// The node identifier of the enclosing node.
        /// </param>
        /// <param name="name">
        /// The name of the variables.
        /// </param>
        /// <param name="semanticInformations">
        /// A list  of semantic information for the variable.
        /// </param>
        /// <param name="dtmVariablesList">
        /// A list of <c>DtmVariables</c> XML elements.
        /// </param>
        /// <param name="dtmVariableList">
        /// A list of <c>DtmVariable</c> XML elements.
        /// </param>
        /// <param name="descriptor">
        /// The descriptor of the variables.
        /// </param>
        public DtmVariables(ResourceManager resourceManager, string nodeId, string name, IList<ISemanticInformation> semanticInformations, IList<IDtmVariables> dtmVariablesList, IList<IDtmVariable> dtmVariableList, string descriptor)
            : base(resourceManager, nodeId)
        {
            this.name = name;

            // An empty name is rejected the same as a null one, so the written element always
            // carries a non-empty name attribute.
            if (this.name == null || this.name.Length < 1)
            {
                TraceWrapper.WriteMessageToLog(traceSource, this.resourceManager, "ArgumentNullException.Name", TraceEventType.Error);
                throw new ArgumentNullException("name");
            }

            // The lists are stored as given, not copied, so later changes by the caller show
            // through; the short constructor passes null for all three, and the writer and copy
            // constructor both skip null lists.
            this.semanticInformations = semanticInformations;
            this.dtmVariablesList = dtmVariablesList;
            this.dtmVariableList = dtmVariableList;
            this.descriptor = descriptor;
        }

        /// <summary>
        /// Constructor for the <c>DtmVariables</c> XML element.
        /// </summary>
        /// <param name="resourceManager">
        /// The <see cref="ResourceManager"/> instance which contains this instance.
        /// If you specifieds the value as null, you should override static methods GetOrganisationString, GetOrganisationCode and GetOrganisationResource of Proxies class, otherwise default organisation resources will be used for this instance.
        /// </param>
        /// <param name="nodeId">
        /// The node identifier of the enclosing node.
        /// </param>
        /// <param name="name">
        /// The name of the variables.
        /// </param>
        public DtmVariables(ResourceManager resourceManager, string nodeId, string name)
            : this(resourceManager, nodeId, name, null, null, null, null)
        {
        }

        /// <summary>
        /// Constructor for the <c>DtmVariables</c> XML element.
        /// </summary>
        /// <param name="resourceManager">
        /// The <see cref="ResourceManager"/> instance which contains this instance.
        /// If you specifieds the value as null, you should override static methods GetOrganisationString, GetOrganisationCode and GetOrganisationResource of Proxies class, otherwise default organisation resources will be used for this instance.
        /// </param>
        /// <param name="xmlReader">
        /// The <see cref="XmlReader"/> instance containing the <c>DtmVariables</c> XML element.
        /// <para>
        /// The reader shall be positioned on the <c>DtmVariables</c> XML element (e.g. on XmlNodeType.Element).
        /// </para>
        /// </param>
        public DtmVariables(ResourceManager resourceManager, XmlReader xmlReader)
            : base(resourceManager, xmlReader)
        {
            try
            {
                // Reading always starts from empty lists, so a parsed instance never has null
                // collections; the capacity of five is only an initial size.
                semanticInformations = new List<ISemanticInformation>(5);
                dtmVariablesList = new List<IDtmVariables>(5);
                dtmVariableList = new List<IDtmVariable>(5);
                name = xmlReader.GetAttribute("name");

                // Here only a missing attribute is rejected; an empty name attribute is accepted,
                // unlike the other constructor.
                if (name == null)
                {
                    throw new ArgumentNullException("name");
                }

                descriptor = xmlReader.GetAttribute("descriptor");

                // The subtree reader stops at the end of this element, so nested reads cannot run
                // past it; the outer reader is the one inspected because both share one position.
                XmlReader xmlSubtreeReader = xmlReader.ReadSubtree();
                bool isIDtmVariablesArray = false;

                // The first node the subtree reader returns is this element itself, which is why
                // the first fdt:DtmVariables match is skipped below.
                while (xmlSubtreeReader.Read())
                {
                    if (xmlReader.NodeType == XmlNodeType.Element)
                    {
                        string elementType = xmlReader.Name;

                        switch (elementType)
                        {
                            case "fdt:SemanticInformation":
                                semanticInformations.Add(new SemanticInformation(this.resourceManager, xmlReader));
                                break;

                            case "fdt:DtmVariables":
                                // The first fdt:DtmVariables seen is the element being built; only
                                // later ones are nested children and become their own instances.
                                if (isIDtmVariablesArray)
                                {
                                    // The nested constructor consumes that child's whole subtree,
                                    // so its inner DtmVariable elements are not added to this
                                    // instance's lists.
                                    dtmVariablesList.Add(new DtmVariables(this.resourceManager, xmlReader));
                                }
                                else
                                {
                                    isIDtmVariablesArray = true;
                                }

                                break;

                            case "fdt:DtmVariable":
                                dtmVariableList.Add(new DtmVariable(this.resourceManager, xmlReader));
                                break;

                            default:
                                // Unknown elements are skipped; continue here acts on the
                                // enclosing while loop.
                                continue;
                        }
                    }
                }

                xmlSubtreeReader.Close();
            }
            catch (ArgumentNullException e)
            {
                // The exception is logged and swallowed, so a missing name leaves an instance with
                // a null name and empty lists instead of failing the caller.
                TraceWrapper.WriteMessageToLog(traceSource, null, "ArgumentNullException", e.Message, TraceEventType.Error);
            }
        }

        /// <summary>
        /// Copy constructor for the <c>DtmVariables</c> XML element.
        /// </summary>
        /// <param name="dtmVariables">
        /// The copy source.
        /// </param>
        public DtmVariables(DtmVariables dtmVariables)
            : base(dtmVariables)
        {
            // The copy constructor reads through the properties, so each copy writes verbose trace
            // messages.
            name = GetClonedString(dtmVariables.Name);

            IList<IDtmVariables> dtmVariablesValue = dtmVariables.DtmVariablesList;

            // A null list in the source stays null in the copy rather than becoming empty.
            if (dtmVariablesValue != null)
            {
                dtmVariablesList = new List<IDtmVariables>(dtmVariablesValue.Count);

                foreach (IDtmVariables dtmVariables1 in dtmVariablesValue)
                {
                    // Each element is cloned so the copy shares no child objects with the source;
                    // an element whose Clone does not return the expected interface is stored as
                    // null.
                    dtmVariablesList.Add(dtmVariables1.Clone() as IDtmVariables);
                }
            }

            IList<IDtmVariable> dtmVariableValue = dtmVariables.DtmVariableList;

            if (dtmVariableValue != null)
            {
                dtmVariableList = new List<IDtmVariable>(dtmVariableValue.Count);

                foreach (IDtmVariable dtmVari in dtmVariableValue)
                {
                    dtmVariableList.Add(dtmVari.Clone() as IDtmVariable);
                }
            }

            IList<ISemanticInformation> semanticInformationValue = dtmVariables.SemanticInformations;

            if (semanticInformationValue != null)
            {
                semanticInformations = new List<ISemanticInformation>(semanticInformationValue.Count);
                foreach (ISemanticInformation semanticInformation in semanticInformationValue)
                {
                    semanticInformations.Add(semanticInformation.Clone() as ISemanticInformation);
                }
            }

            descriptor = GetClonedString(dtmVariables.Descriptor);
        }

        #endregion constructors

        #region methods

        /// <summary>
        /// Retruns a copy of the current instance.
        /// </summary>
        /// <returns>Copied instance.</returns>
        public override object Clone()
        {
            return new DtmVariables(this);
        }

        /// <summary>
        /// Writes the current object as an XML element.
        /// </summary>
        /// <param name="xmlWriter">
        /// The <see cref="XmlWriter"/> the object will be written to.
        /// </param>
        public override void WriteInstanceToXml(XmlWriter xmlWriter)
        {
            if (xmlWriter == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.XmlWriter", TraceEventType.Error);
                throw new ArgumentNullException("xmlWriter");
            }

            // The element is written with the fdt prefix bound to the FDT data types schema
            // namespace, matching the fdt: names the reader expects.
            xmlWriter.WriteStartElement("fdt", "DtmVariables", "x-schema:FDTDataTypesSchema.xml");
            WriteBaseAttributes(xmlWriter, true);
            // The name attribute is written even when null, which XmlWriter emits as an empty
            // value.
            xmlWriter.WriteAttributeString("name", name);

            // An empty descriptor is left out entirely rather than written as an empty attribute.
            if (descriptor != null && descriptor.Length > 0)
            {
                xmlWriter.WriteAttributeString("descriptor", descriptor);
            }

            // Children are written in the order semantic information, then variables, then nested
            // variable groups; the reader accepts any order.
            if (semanticInformations != null && semanticInformations.Count > 0)
            {
                foreach (ISemanticInformation semanticInformation in semanticInformations)
                {
                    semanticInformation.WriteInstanceToXml(xmlWriter);
                }
            }

            if (dtmVariableList != null && dtmVariableList.Count > 0)
            {
                foreach (IDtmVariable dtmVariable in dtmVariableList)
                {
                    dtmVariable.WriteInstanceToXml(xmlWriter);
                }
            }

            if (dtmVariablesList != null && dtmVariablesList.Count > 0)
            {
                foreach (IDtmVariables dtmVariables in dtmVariablesList)
                {
                    dtmVariables.WriteInstanceToXml(xmlWriter);
                }
            }

            xmlWriter.WriteEndElement();
        }

        #endregion methods
    }
}
