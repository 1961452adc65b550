/*
 * Turns a DTM scan response into a list of scan identifications. CreateInstance finds an XSL
 * stylesheet, transforms the response with it and reads the output. Before the constructor runs,
 * the reader is moved onto the first child of the output root. The constructor takes the bus
 * category and result state from that element's attributes and collects every ScanIdentification
 * element in its subtree. Writing to XML throws, and Clone copies the list but shares its entries.
 */
namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
    using Syritia.Fdt.Container;
    using Syritia.Fdt.Container.XmlWrapper;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Resources;
    using System.Text;
    using System.Xml;
    using System.Xml.Schema;
    using System.Xml.XPath;
    using System.Xml.Xsl;

	[Serializable]
	public class ScanIdentifications : AbstractBaseElement, IScanIdentifications
	{
		#region Properties

		private readonly Guid busCategoryValue;

		public Guid BusCategoryValue
		{
			get { return this.busCategoryValue; }
		}

		private readonly ResultState resultState;

		public ResultState ResultState
		{
			get { return resultState; }
		}

		private readonly IList<IScanIdentification> scanIdentificationList;

		public IList<IScanIdentification> ScanIdentificationList
		{
			get
			{
				TraceWrapper.WriteMessageToLogDebug(AbstractBaseElement.traceSource, this.resourceManager, "Property.scanIdentificationList.Get", TraceEventType.Verbose);
				return this.scanIdentificationList;
			}
		}

        private string namespacePrefix;

		#endregion

		#region Constructor
		public ScanIdentifications(ResourceManager resourceManager, XmlReader xmlReader, string xmlnsPrefix)
            : base(resourceManager, xmlReader)
        {
			try
			{
				string strGuidFromFile = xmlReader.GetAttribute("fdt:busCategory");
				// A missing or empty busCategory stops the parse here; the catch below logs it and
				// leaves the list empty.
				if (string.IsNullOrEmpty(strGuidFromFile))
				{
					throw new ArgumentNullException("busCategoryValue");
				}

				// Text that is not a valid GUID throws a FormatException, which this catch does
				// not handle.
				this.busCategoryValue = new Guid(strGuidFromFile);

				object resultState = XmlSupport.GetAttributeAsEnum(resourceManager, xmlReader, "resultState", typeof(ResultState), true);
				this.resultState = (ResultState) resultState;

                if (string.IsNullOrEmpty(xmlnsPrefix))
                {
                    this.namespacePrefix = "";
                }
                else
                {
                    this.namespacePrefix = xmlnsPrefix + ":";
                }

                // The list is created only after the attributes are read, and the catch creates an
                // empty one, so a constructed instance never has a null list.
                this.scanIdentificationList = new List<IScanIdentification>();

                XmlReader subtreeReader = xmlReader.ReadSubtree();

                while (subtreeReader.Read())
                {
                    if (xmlReader.NodeType == XmlNodeType.Element)
                    {
                        // Only ScanIdentification elements under the stored prefix are collected,
                        // each built with the raw prefix; other elements are skipped.
                        if (xmlReader.Name.CompareTo(this.namespacePrefix + "ScanIdentification") == 0)
                        {
                            this.scanIdentificationList.Add(new ScanIdentification(this.resourceManager, xmlReader, xmlnsPrefix));
                        }
                    }
                }

                subtreeReader.Close();
            }
			catch (ArgumentNullException argumentNullException)
			{
				TraceWrapper.WriteMessageToLog(AbstractBaseElement.traceSource, this.resourceManager, "ArgumentNullException", argumentNullException.Message, TraceEventType.Error);
				// Replaces the list, so entries added before the failure are dropped.
				this.scanIdentificationList = new List<IScanIdentification>();
			}
		}
		#endregion

		#region Copy Constructor
		public ScanIdentifications(ScanIdentifications scanIdentifications):
            base(scanIdentifications)
        {
			this.busCategoryValue = scanIdentifications.BusCategoryValue;
			this.resultState = scanIdentifications.ResultState;
			// The new list holds the same entry objects as the source, so entries are shared,
			// unlike the cloned children in ScanIdentification.
			this.scanIdentificationList = new List<IScanIdentification>(scanIdentifications.ScanIdentificationList);
		}
		#endregion

		#region Clone
		public override object Clone()
		{
			return new ScanIdentifications(this);
		}
		#endregion

		#region WriteInstanceToXml
		/// <summary>
		/// ScanIdentifications cannot be written to XML; Scan can only be read from XML!!!
		/// </summary>
		public override void WriteInstanceToXml(System.Xml.XmlWriter xmlWriter)
		{
			throw new NotImplementedException("ScanIdentifications can not be written to XML.");
		}
		#endregion

        #region CreateInstance
        /// <summary>
        /// Returns null for null or empty text or when no stylesheet is found.
        /// xmlSchemaDirectoryPath must name an existing directory, because its files are listed
        /// before any check.
        /// </summary>
        public static IScanIdentifications CreateInstance(ResourceManager resourceManager, string dtmScanResponseXmlContent, string xmlSchemaDirectoryPath, bool validate)
		{
			IScanIdentifications ret = null;

			if (!string.IsNullOrEmpty(dtmScanResponseXmlContent))
			{
				System.Xml.Schema.XmlSchemaSet xmlSchemaSet = new XmlSchemaSet();

				StringBuilder scanResponseXmlStringBuilder = new StringBuilder();
				XmlReader tempXmlReader = XmlReader.Create(new System.IO.StringReader(dtmScanResponseXmlContent));
				tempXmlReader.MoveToContent();

				// The stylesheet name comes from the root's default namespace or, when that is
				// empty, from an xmlns:DevScanId declaration.
				string namespac = tempXmlReader.GetAttribute("xmlns");
				if (string.IsNullOrEmpty(namespac))
				{
					namespac = tempXmlReader.GetAttribute("DevScanId", "http://www.w3.org/2000/xmlns/");
				}

				//Select the corresponding transformation schema file.
				string xslFilePath = "";
				System.IO.DirectoryInfo dirInfo = new System.IO.DirectoryInfo(xmlSchemaDirectoryPath);
				//Try to find the file in case that xmlSchemaDirectoryPath is the path of the FDT Container (Schema files are storaged in FDT Container\schemas)
				foreach (System.IO.FileInfo file in dirInfo.GetFiles())
				{
					// Any file whose full path contains IdentTransformation.xsl qualifies; when
					// several match, the last one listed wins.
					if (file.FullName.Contains("IdentTransformation.xsl"))
					{
						xslFilePath = file.FullName;
					}
				}

				if (!System.IO.File.Exists(xslFilePath))
				{
					//Def: xmlSchemaDirectoryPath is the DTM Directory.  
					int signo = xmlSchemaDirectoryPath.LastIndexOf("\\");
					//The namespace names a stylesheet file directly inside the FDT Container Directory.
					if (namespac == null || namespac != System.IO.Path.GetFileName(namespac))
					{
						// A namespace that is missing or has directory parts, such as
						// sub\Ident.xsl, is rejected, since GetFileName would shorten it.
						TraceWrapper.WriteMessageToLog(AbstractBaseElement.traceSource, resourceManager, "Error.UnknownSchema", TraceEventType.Error);
						return null;
					}
					//step back, DTM Directory, so, go to FDT Container Directory --> C:\Program Files\FDT Container 3.0.3
					xslFilePath = System.IO.Path.Combine(xmlSchemaDirectoryPath.Substring(0, signo), namespac);  //xslFilePath contains the full path for the apropiate xsl

					if (!System.IO.File.Exists(xslFilePath))
					{
						TraceWrapper.WriteMessageToLog(AbstractBaseElement.traceSource, resourceManager, "Error.UnknownSchema", TraceEventType.Error);
						return null;
					}
				}

				XslCompiledTransform xsltTransform = new XslCompiledTransform();
				xsltTransform.Load(xslFilePath);

				XmlWriter writer = XmlWriter.Create(scanResponseXmlStringBuilder, xsltTransform.OutputSettings);

				// The transform starts from tempXmlReader, which MoveToContent has already placed
				// on the root element.
				xsltTransform.Transform(tempXmlReader, writer);
                
				XmlReaderSettings readerSettings = new XmlReaderSettings();
				readerSettings.IgnoreWhitespace = true;
				readerSettings.IgnoreComments = true;
				readerSettings.IgnoreProcessingInstructions = true;
				// The schema set is empty and no validation type is set, so the transformed output
				// is not validated.
				readerSettings.Schemas = xmlSchemaSet;

				XmlReader xmlReader = XmlReader.Create(new System.IO.StringReader(scanResponseXmlStringBuilder.ToString()), readerSettings);
				XmlDocument xmlDocument = new XmlDocument();
				// The output is also loaded into an XmlDocument, only to learn the root element's
				// name and prefix.
				xmlDocument.LoadXml(scanResponseXmlStringBuilder.ToString());

				if (xmlReader.ReadToDescendant(xmlDocument.DocumentElement.Name))
				{
					//Go to the first BusIdentification; otherwise element ScanIdentifications will be taken.
					xmlReader.Read();
					// The reader now sits on the node after the root start tag, and the root's
					// prefix, possibly empty, drives the element matching.
					ret = new ScanIdentifications(null, xmlReader, xmlDocument.DocumentElement.Prefix);
				}

				xmlReader.Close();
			}
			return ret;
		}
        #endregion
	}
}
