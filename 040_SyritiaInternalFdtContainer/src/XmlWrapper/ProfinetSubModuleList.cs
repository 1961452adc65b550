using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Resources;
using System.Xml;
using Syritia.Fdt.Container;


namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
    /// <summary>
    /// Implementation of <see cref="Syritia.Fdt.Container.XmlWrapper.IProfinetSubModuleList" /> interface.
    /// </summary>
    /// This class is a read-only class representing a ProfinetSubModuleList element in the Xml file. 
    /// If something is added, the Clone function must be updated.
    [SuppressMessage("Microsoft.Design", "CA1059:MembersShouldNotExposeCertainConcreteTypes", Justification = "It is okay to expose this type since it is html based the List type will not be considered a two.")]
    [Serializable]
    internal class ProfinetSubModuleList : AbstractBaseElement, Syritia.Fdt.Container.XmlWrapper.IProfinetSubModuleList
    {
        private readonly IList<Syritia.Fdt.Container.XmlWrapper.IProfinetSubModule> profinetSubModules;
        /// <summary>
        /// Implementation of <see cref="Syritia.Fdt.Container.XmlWrapper.IProfinetSubModuleList.SubModules" />
        /// </summary>
        public IList<Syritia.Fdt.Container.XmlWrapper.IProfinetSubModule> SubModules
        {
            get { return this.profinetSubModules; }
        }

        /// <summary>
        /// Constructor for <see cref="ProfinetSubModuleList"/> class.
        /// </summary>
        /// <param name="resourceManager">Specifies the <see cref="ResourceManager" /> instance from which
        /// localized messages are to be retrieved.</param>
        /// <param name="nodeId">Specifies the NodeId of this object.</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "2", Justification = "It is okay to expose this type since it is html based the List type will not be considered a two.")]
        public ProfinetSubModuleList(ResourceManager resourceManager, String nodeId) : base(resourceManager, nodeId)
        {
            // Starts empty; this constructor does not demand at least one submodule the way the
            // XML constructor does.
            this.profinetSubModules = new List<Syritia.Fdt.Container.XmlWrapper.IProfinetSubModule>();
        }

        /// <summary>
        /// Constructor for <see cref="ProfinetSubModuleList"/> class.
        /// </summary>
        /// <param name="resourceManager">Specifies the <see cref="ResourceManager" /> instance from which
        /// localized messages are to be retrieved.</param>
        /// <param name="xmlReader">Specifies the XML reader instance used to populate the object.</param>
        public ProfinetSubModuleList(ResourceManager resourceManager, XmlReader xmlReader)
            : base(resourceManager, xmlReader)
        {
            try
            {
                this.profinetSubModules = new List<Syritia.Fdt.Container.XmlWrapper.IProfinetSubModule>();
                XmlReader subtreeReader = xmlReader.ReadSubtree();

                // The subtree reader shares its position with xmlReader, so the test below reads
                // xmlReader's node; each ProfinetSubModule constructor consumes its own element.
                while (subtreeReader.Read())
                {
                    // Only elements with the exact qualified name "pnio:SubModule" are collected,
                    // at any depth within this element; the prefix must match.
                    if (xmlReader.NodeType == XmlNodeType.Element && xmlReader.Name == "pnio:SubModule")
                    {
                        this.profinetSubModules.Add(new ProfinetSubModule(this.resourceManager, xmlReader));
                    }
                }

                subtreeReader.Close();

                // An empty list is reported as an error, but the catch only logs it, so the object
                // still exists with an empty list.
                if (this.profinetSubModules.Count == 0)
                {
                    throw new ArgumentNullException("pnio:SubModule");
                }
            }
            catch (ArgumentNullException exception)
            {
                TraceWrapper.WriteMessageToLog(AbstractBaseElement.traceSource, this.resourceManager, "ArgumentNullException", exception.Message, System.Diagnostics.TraceEventType.Error);
            }
        }

        /// <summary>
        /// This constructor is used by the <see cref="Clone"/>-method and copies all references instead of allocating
        /// new elements. The inherited object is also shallow-copied.
        /// </summary>
        /// <param name="submoduleList">The interface from where the data is read.</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        public ProfinetSubModuleList(ProfinetSubModuleList submoduleList)
            : base(submoduleList)
        {
            // The list itself is new, but its submodule entries are the same objects as in the
            // source.
            this.profinetSubModules = new List<Syritia.Fdt.Container.XmlWrapper.IProfinetSubModule>(submoduleList.SubModules);
        }

        /// <summary>
        /// Implementation of <see cref="Syritia.Fdt.Container.XmlWrapper.IProfinetSubModuleList.Clone" />.
        /// </summary>
        /// <returns>An exact copy of the instance.</returns>
        public override Object Clone()
        {
            return new ProfinetSubModuleList(this);
        }

        /// <summary>
        /// Implementation of <see cref="Syritia.Fdt.Container.XmlWrapper.IProfinetSubModuleList.WriteInstanceToXml" />.
        /// </summary>
        /// <param name="xmlWriter">The <see cref="XmlWriter" /> instance to which the XML object will be written.</param>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        public override void WriteInstanceToXml(XmlWriter xmlWriter)
        {
            if (xmlWriter == null)
            {
                TraceWrapper.WriteMessageToLog(traceSource, resourceManager, "ArgumentNullException.XmlWriter", System.Diagnostics.TraceEventType.Error);
                throw new ArgumentNullException("xmlWriter");
            }

            xmlWriter.WriteStartElement("pnio", "SubModuleList", "x-schema:#FDTProfinetIOParameterSchema.xml");

            //Write base attributes.
            this.WriteBaseAttributes(xmlWriter, true);

            foreach (var profinetSubModule in this.profinetSubModules)
            {
                ((ProfinetSubModule) profinetSubModule).WriteInstanceToXml(xmlWriter);
            }

            xmlWriter.WriteEndElement();
        }

        /// <summary>
        /// Implementation of <see cref="Syritia.Fdt.Container.XmlWrapper.IProfinetSubModuleList.ToString" />.
        /// </summary>
        /// <returns>The object XML representation as <see cref="String" /> value.</returns>
        public override string ToString()
        {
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
                stringBuilder.Replace(" encoding=\"utf-16\"", string.Empty);
            }
            catch (ArgumentNullException exception)
            {
                TraceWrapper.WriteMessageToLog(AbstractBaseElement.traceSource, null, "ArgumentNullException.ToString", exception.Message, System.Diagnostics.TraceEventType.Error);
            }

            return stringBuilder.ToString();
        }
    }
}
