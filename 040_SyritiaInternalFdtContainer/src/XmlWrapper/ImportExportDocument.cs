/*
 * Builds an FDT import/export XML document for a project. The constructor creates a description
 * part and a structuring-node part from the same project, and WriteInstanceToXml emits them in
 * that order inside an FDT element. ToString renders that output as indented text and swaps the
 * bare root tag for one carrying schema declarations. A static counter, shared by all instances,
 * hands out node ids as strings.
 */
using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;
using System;
using System.Diagnostics;
using System.IO;
using System.Resources;
using System.Text;
using System.Xml;

namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
    public class ImportExportDocument : AbstractBaseDocumentElement, IImportExportDocument
    {
        #region ******** private static fields ********

        /// <summary>
        /// Holds the next id GetNextNodeId will return.
        /// </summary>
        private static int nodeId = 0;

        #endregion

        #region ******** private non-static fields ********
        
        private Syritia.Fdt.Container.XmlWrapper.IDescription description;

        private Syritia.Fdt.Container.XmlWrapper.IStructuringNode structuringNode;
        
        #endregion

        #region ******** internal static methods ********

        internal static string GetNextNodeId()
        {
            // Resetting before the post-increment keeps the counter from overflowing; int.MaxValue
            // itself is never returned, and after the reset ids repeat from 0.
            if (nodeId == int.MaxValue)
            {
                nodeId = 0;
            }
            // Post-increment returns the current value and then advances it, so successive calls
            // yield "0", "1", "2" and so on.
            return (nodeId++).ToString();
        }

        #endregion

        #region ******** public non-static properties ********

        public Syritia.Fdt.Container.XmlWrapper.IDescription Description
        {
            get { return this.description; }
        }

        public Syritia.Fdt.Container.XmlWrapper.IStructuringNode StructuringNode
        {
            get { return this.structuringNode; }
        }

        #endregion

        #region ******** public non-static constructors ********

        public ImportExportDocument(System.Resources.ResourceManager resourceManager, Syritia.Fdt.Container.IProject project)
            : base(resourceManager)
        {
            this.description = new Description(resourceManager, project);
            this.structuringNode = new StructuringNode(resourceManager, project);
        }
        
        #endregion

        #region ******** public non-static methods ********

		/// <summary>
		/// This method is used to write the current values of an ImportExportDocument object into
		/// an XmlWriter.
		/// </summary>
		/// <param name="xmlWriter">The output XmlWriter to which the data are written.</param>
		public override void WriteInstanceToXml(XmlWriter xmlWriter)
		{
            // The root is written with no attributes so that ToString can later find the literal
            // "<FDT>" and replace it.
            xmlWriter.WriteStartElement("FDT");
            this.description.WriteInstanceToXml(xmlWriter);
            this.structuringNode.WriteInstanceToXml(xmlWriter);
            xmlWriter.WriteEndElement();
        }
        
        public override object Clone()
        {
            throw new System.NotImplementedException();
        }
        
        public string ToString()
        {
            StringBuilder sb = new StringBuilder();
            try
            {
				XmlWriter xmlWriter;
				XmlWriterSettings settings = new XmlWriterSettings();
				settings.Indent = true;
				settings.IndentChars = "\t";
				settings.Encoding = System.Text.Encoding.UTF8;
				settings.NewLineOnAttributes = false;
				xmlWriter = XmlWriter.Create(sb, settings);
                WriteInstanceToXml(xmlWriter);
                xmlWriter.Flush();
                xmlWriter.Close();
				// An XmlWriter over a StringBuilder declares utf-16 in the XML declaration, so
				// that attribute is removed from the text.
				sb.Replace(" encoding=\"utf-16\"", "");
				String text = AbstractBaseDocumentElement.CreateFirstElementWithSchemaText("FDT", "x-schema:FDTTopologyImportExportSchema.xml", "fdt", "x-schema:FDTDataTypesSchema.xml", "dtmInfo", "x-schema:DTMInformationSchema.xml");
				// StringBuilder.Replace changes every occurrence of "<FDT>", not only the first.
				sb.Replace("<FDT>", text);
            }
			catch (ArgumentNullException e)
			{
              // After an ArgumentNullException is logged, the method still returns whatever text
              // the builder holds, which may be partial or empty.
              TraceWrapper.WriteMessageToLog(AbstractBaseElement.traceSource, null, "ArgumentNullException.ToString", e.Message, System.Diagnostics.TraceEventType.Error);
            }
            
            return sb.ToString();
        }

        #endregion
    }
}
