using System;
using System.Collections.Generic;
using System.Resources;
using System.Xml;
using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;

namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
    /// <summary>
    /// Represents a module list instance in the Profinet parameter set.
    /// </summary>
    [Serializable]
    internal class ProfinetModuleList : AbstractBaseElement, IProfinetModuleList
    {
        // A list of modules.
        private readonly IList<IProfinetModule> modules;

        /// <summary>
        /// Gets the list of modules.
        /// </summary>
        public IList <IProfinetModule> Modules
        {
            get
            {
                return this.modules;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ProfinetModuleList"/>
        /// class from a string nodeID.
        /// </summary>
        /// <param name="resourceManager">A <see cref="ResourceManager"/> object
        /// to use.</param>
        /// <param name="nodeId">The <string name="nodeId">to read.</string></param>
        public ProfinetModuleList (ResourceManager resourceManager, string nodeId)
            : base (resourceManager, nodeId)
        {
            this.modules = new List<IProfinetModule>();
        }
		
        /// <summary>
        /// Initializes a new instance of the <see cref="ProfinetModuleList"/>
        /// class from an <see cref="XmlReader"/> position on an element.
        /// </summary>
        /// <param name="resourceManager">A <see cref="ResourceManager"/> object
        /// to use.</param>
        /// <param name="xmlReader">The <see cref="XmlReader"/> element to read.</param>
        public ProfinetModuleList (ResourceManager resourceManager, XmlReader xmlReader)
            : base (resourceManager, xmlReader)
        {
            try
            {
                // The list is created before any parsing, so Modules is never null, even when
                // reading fails.
                this.modules = new List<IProfinetModule>();
                XmlReader xmlSubtree = xmlReader.ReadSubtree();
                while (xmlSubtree.Read())
                {
                    if (xmlReader.NodeType == XmlNodeType.Element == true)
                    {
                        if (xmlReader.Name == "pnio:Module")
                        {
                            // Each child constructor reads its own subtree and leaves the reader
                            // on that child's end tag, so the loop goes on with the next sibling.
                            this.modules.Add(new ProfinetModule(this.resourceManager, xmlReader));
                        }
                    }
                }
                xmlSubtree.Close();
                // At least one module is required; an empty list is logged but kept.
                if (modules.Count == 0)
                    throw new ArgumentNullException("pnio:Module");
            }
            catch (ArgumentNullException ane)
            {
                Syritia.Fdt.Container.TraceWrapper.WriteMessageToLog(
                    AbstractBaseElement.traceSource,
                    this.resourceManager,
                    "ArgumentNullException",
                    ane.Message,
                    System.Diagnostics.TraceEventType.Error);
            }
        }
		
        /// <summary>
        /// Initializes a new instance of the <see cref="ProfinetModuleList"/> passing another
        /// instance of its type.
        /// </summary>
        /// <param name="moduleList">The instance to copy.</param>
        public ProfinetModuleList (ProfinetModuleList moduleList)
            : base (moduleList)
        {
            // Only the list is new; the module objects are shared with the source.
            this.modules = new List<IProfinetModule>(moduleList.Modules);
        }
		
        /// <summary>
        /// Creates a new <see cref="ProfinetModuleList"/> object that is a copy
        /// of the current instance.
        /// </summary>
        /// <returns>A new <see cref="ProfinetModuleList"/> object that
        /// is a copy of the current instance.</returns>
        public override object Clone ()
        {
            return new ProfinetModuleList(this);
        }
		
        /// <summary>
        /// Writes an object to its XML representation.
        /// </summary>
        /// <param name="xmlWriter">The <see cref="XmlWriter"/> to write to.</param>
        /// <exception cref="ArgumentNullException">If presented with a
        /// <c>null</c> writer object the underlying string data the
        /// exception is thrown.</exception>
        public override void WriteInstanceToXml (System.Xml.XmlWriter xmlWriter)
        {
            if (xmlWriter == null)
            {
                Syritia.Fdt.Container.TraceWrapper.WriteMessageToLog(
                    AbstractBaseElement.traceSource,
                    this.resourceManager,
                    "ArgumentNullException.XmlWriter",
                    System.Diagnostics.TraceEventType.Error);
                throw new ArgumentNullException("xmlWriter");
            }

            xmlWriter.WriteStartElement("pnio", "ModuleList", "x-schema:#FDTProfinetIOParameterSchema.xml");
            // The true argument changes what the base writes for list elements; its effect is
            // decided in the base class.
            base.WriteBaseAttributes(xmlWriter, true);
            foreach (IProfinetModule module in this.modules)
            {
                ((ProfinetModule)module).WriteInstanceToXml(xmlWriter);
            }
            xmlWriter.WriteEndElement();
        }

        /// <summary>
        /// A new string representation of the current instance.
        /// </summary>
        /// <returns>
        /// A <see cref="String"/> object representing the current instance. The
        /// string is the formatted XML representation of the current instance.
        /// </returns>
        public override string ToString ()
        {
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            try
            {
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Indent = true;
                settings.IndentChars = "\t";
                settings.Encoding = System.Text.Encoding.UTF8;
                settings.NewLineOnAttributes = true;
                XmlWriter xmlWriter = XmlWriter.Create(builder, settings);
                this.WriteInstanceToXml(xmlWriter);
                xmlWriter.Flush();
                xmlWriter.Close();
                builder.Replace(" encoding=\"utf-16\"", "");
            }
            catch (ArgumentNullException ane)
            {
                Syritia.Fdt.Container.TraceWrapper.WriteMessageToLog(
                    AbstractBaseElement.traceSource,
                    null,
                    "ArgumentNullException.ToString",
                    ane.Message,
                    System.Diagnostics.TraceEventType.Error);
            }
            return builder.ToString();
        }
    }
}
