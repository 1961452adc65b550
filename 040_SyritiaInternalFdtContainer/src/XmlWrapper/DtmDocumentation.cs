/*
 * Builds a read-only, in-memory view of a DTM documentation XML text and renders it as indented
 * plain text. CreateInstance opens the string, moves to the first element named FDT and hands the
 * reader to the constructor. The constructor takes the FDT attributes and then walks the element's
 * subtree. Each top-level DocumentVariables element becomes a DtmDocumentationVariables, which
 * consumes its own nested groups and variables from the same reader, while GraphicReference and
 * fdt:VersionInformation each fill a single field. ToString prints the version block and then
 * walks the group tree depth-first through InternalToString, and WriteInstanceToXml always throws.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Resources;
using System.Text;
using System.Xml;
using Syritia.Fdt.Container.XmlWrapper;

namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
    /// <summary>
    /// Interchange format for FDT and DTM - UML class: DtmDocumentation 
    /// </summary>
    public class DtmDocumentation : AbstractBaseElement, IDtmDocumentation
    {
        #region data members

        /// <summary>
        ///	DtmDocumentation Fields
        /// </summary>
        private readonly string nodeid;
        private readonly string title;
        private readonly string descriptor;
        /// <summary>
        /// Holds only top-level DocumentVariables groups; nested groups sit in each group's own
        /// list, because the group constructor consumes its descendants before this loop sees them.
        /// </summary>
        private readonly IList<IDtmDocumentationVariables> documentVariablesList;
        /// <summary>
        /// Null when the document has no GraphicReference element; if several appear, the last one
        /// read wins.
        /// </summary>
        private readonly IDtmDocumentationGraphic dtmDocumentationGraphic;
        /// <summary>
        /// Null when there is no fdt:VersionInformation element, in which case ToString leaves out
        /// the version block; if several appear, the last one wins.
        /// </summary>
        private readonly IDtmDocumentationVersionInfo dtmDocumentationVersionInfo;
        /// <summary>
        /// The raw XML text handed to CreateInstance, carried over by the copy constructor.
        /// </summary>
        private readonly string xmlstream;

        #endregion

        #region properties
        public IDtmDocumentationGraphic DtmDocumentationGraphic
        {
            get { return dtmDocumentationGraphic; }
        }
        public IDtmDocumentationVersionInfo DtmDocumentationVersionInfo
        {
            get { return dtmDocumentationVersionInfo; }
        }

        /// <summary>
        /// Unique system label for the variable.
        /// </summary>
        public string NodeID
        {
            get
            {
                return this.nodeid;
            }
        }

        /// <summary>
        /// (localized) Title of the state defined by the element (e.g. 'Communication Set', 'Going online').
        /// </summary>
        public string Title
        {
            get
            {
                return this.title;
            }
        }

        /// <summary>
        /// (optional) User readable status item identifier (e.g. 'DTMConfChgd', 'CommFailed').
        /// </summary>
        public string Descriptor
        {
            get
            {
                return this.descriptor;
            }
        }

        public IList<IDtmDocumentationVariables> DtmDocumentationVariablesList
        {
            get { return this.documentVariablesList; }
        }
        #endregion
        #region CTRs
        /// <summary>
        /// Initializes a new instance of the <see cref="DtmDocumentation"/> class.
        /// </summary>
        /// <param name="resourceManager">resourceManager.</param>
        /// <param name="xmlReader">xmlReader</param>
        /// <param name="xmlstream">xmlstream</param>
        public DtmDocumentation(ResourceManager resourceManager, XmlReader xmlReader, string xmlstream)
            : base(resourceManager, xmlReader)
        {
            try
            {
                this.xmlstream = xmlstream;
                // Title is read without a prefix while the other attributes use fdt:, so a
                // document that writes fdt:title leaves Title null; GetAttribute returns null for
                // any missing attribute.
                this.title = xmlReader.GetAttribute("title");
                this.nodeid = xmlReader.GetAttribute("fdt:nodeId");
                this.descriptor = xmlReader.GetAttribute("fdt:descriptor");
                // The subtree reader starts on the FDT element and advances the outer reader with
                // it, so the checks below can read NodeType and Name from xmlReader and pass it,
                // positioned on the matched element, to the child constructors.
                var subReader = xmlReader.ReadSubtree();
                this.documentVariablesList = new List<IDtmDocumentationVariables>();
                while (subReader.Read())
                {
                    // Only detect start elements.
                    if (xmlReader.NodeType == XmlNodeType.Element)
                        switch (xmlReader.Name)
                        {
                            // The first Read lands on the FDT element itself, whose attributes
                            // were already taken above.
                            case "FDT":
                                continue;
                            // The group constructor reads on the shared reader up to its own end
                            // tag, so nested DocumentVariables and DocumentVariable elements never
                            // reach this switch; the next Read resumes after that end tag.
                            case "DocumentVariables":
                                documentVariablesList.Add(new DtmDocumentationVariables(this.resourceManager, xmlReader));
                                continue;
                            case "GraphicReference":
                                // Only attributes are read, so a later GraphicReference replaces
                                // an earlier one.
                                dtmDocumentationGraphic = new DtmDocumentationGraphic(this.resourceManager, xmlReader);
                                continue;
                            // Matching uses the qualified name, so the element must carry exactly
                            // the fdt prefix; a different prefix is skipped.
                            case "fdt:VersionInformation":
                                dtmDocumentationVersionInfo = new DtmDocumentationVersionInfo(this.resourceManager, xmlReader);
                                continue;
                        }
                }
                // Closing the subtree reader leaves the outer reader at the end of the FDT
                // element.
                subReader.Close();
            }
            catch (ArgumentNullException argumentNullException)
            {
                // Fields assigned before the exception keep their values and the rest stay null;
                // construction still completes.
                Syritia.Fdt.Container.TraceWrapper.WriteMessageToLog(AbstractBaseElement.traceSource, this.resourceManager, "ArgumentNullException",
                    argumentNullException.Message, System.Diagnostics.TraceEventType.Error);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DtmDocumentation"/> class.
        /// </summary>
        /// <param name="dtmDocumentation">dtmDocumentation</param>
        public DtmDocumentation(DtmDocumentation dtmDocumentation)
            : base(dtmDocumentation)
        {
            this.title = dtmDocumentation.title;
            this.nodeid = dtmDocumentation.nodeid;
            this.descriptor = dtmDocumentation.descriptor;
            this.xmlstream = dtmDocumentation.xmlstream;
            this.dtmDocumentationGraphic = dtmDocumentation.dtmDocumentationGraphic;
            this.dtmDocumentationVersionInfo = dtmDocumentation.dtmDocumentationVersionInfo;
            // The graphic and version info objects are shared with the source, while the variables
            // list is a new list of the same group objects, so adding or removing groups on the
            // copy leaves the source list untouched.
            this.documentVariablesList = new List<IDtmDocumentationVariables>(dtmDocumentation.documentVariablesList);
        }
        #endregion

        #region override methods

        /// <summary>
        /// Create clone of DtmDocumentation instance
        /// </summary>
        /// <returns> Returns clone of DtmDocumentation instance</returns>
        public override object Clone()
        {
            // Goes through the copy constructor, so the result shares its child objects with this
            // instance.
            return new DtmDocumentation(this);
        }

        /// <summary>
        /// Return complete string representation for DtmDocumentation instance
        /// FDT 1.2 Snippets:: 6.4 Deriving a Hierarchical List
        /// </summary>
        /// <returns> Returns complete string representation for DtmDocumentation instance</returns>
        public override string ToString()
        {
            // Text grows by concatenation, so if an ArgumentNullException is thrown part way, the
            // text built so far is returned.
            var buffer = "";
            try
            {
                buffer = "" + buffer;
                if (this.dtmDocumentationVersionInfo != null)
                {
                    // A null version field concatenates as an empty string, so a missing attribute
                    // still gives an empty line and the block always has five lines.
                    buffer = buffer + (this.dtmDocumentationVersionInfo.Name) + "\n";
                    buffer = buffer + (this.dtmDocumentationVersionInfo.Vendor) + "\n";
                    buffer = buffer + (this.dtmDocumentationVersionInfo.Version) + "\n";
                    buffer = buffer + (this.dtmDocumentationVersionInfo.Descriptor) + "\n";
                    buffer = buffer + (this.dtmDocumentationVersionInfo.Date) + "\n";
                }
                // Example: a group Params holding variable Speed with display 10 appends a line
                // break, the line Params, then the tab-indented line Speed:  10.
                this.InternalToString(this.DtmDocumentationVariablesList, ref buffer);
                buffer = new StringBuilder(buffer).ToString();
            }
            catch (ArgumentNullException)
            {
            }
            return buffer;
        }

        /// <summary>
        /// Internal recursive To string method
        /// </summary>
        /// <param name="dtmDocumentationVariablesList">dtmDocumentationVariablesList</param>
        /// <param name="svalue">svalue</param>
        public void InternalToString(IList<IDtmDocumentationVariables> dtmDocumentationVariablesList, ref string svalue)
        {
            // Depth-first: each group adds a line break and its name, then one tab-indented name:
            // display line per variable, then recurses into its child groups before moving to the
            // next sibling.
            foreach (IDtmDocumentationVariables ts in dtmDocumentationVariablesList)
            {
                svalue = svalue + ("\n");
                svalue = svalue + (ts.Name);
                svalue = svalue + ("\n");
                foreach (IDtmDocumentationVariable temp in ts.DtmDocumentationVariableList)
                {
                    svalue = svalue + ("\t");
                    svalue = svalue + (temp.Name);
                    svalue = svalue + (":  ");
                    svalue = svalue + (temp.Display);
                    svalue = svalue + ("\n");
                }
                // Nesting depth does not change the indentation, so a child group's lines look the
                // same as a sibling's.
                this.InternalToString(ts.DtmDocumentationVariablesList, ref svalue);
            }
        }

        /// <summary>
        /// This method can not be implemented as this class is readonly from XML. Therefore 
        /// this method throws NotImplementedException.
        /// </summary>        
        /// <param name="xmlWriter">XML Writer instance.</param>
        public override void WriteInstanceToXml(XmlWriter xmlWriter)
        {
            // Always throws; the type reads this XML but never writes it.
            throw new NotImplementedException("DtmDocumentation can not be written to XML.");
        }
        #endregion

        #region Public static methods
        /// <summary>
        /// Returns null when the content is null or empty or has no element named FDT; otherwise
        /// builds from the first FDT element in document order, which may be the root.
        /// </summary>
        public static IDtmDocumentation CreateInstance(ResourceManager resourceManager, string dtmDocumenationXmlContent)
        {
            IDtmDocumentation dtmDocument = null;
            if (string.IsNullOrEmpty(dtmDocumenationXmlContent) == false)
            {
                // These settings keep whitespace, comment and processing-instruction nodes out of
                // the element loops in the constructors.
                var settings = new XmlReaderSettings
                {
                    IgnoreWhitespace = true,
                    IgnoreComments = true,
                    IgnoreProcessingInstructions = true
                };

                var reader = XmlReader.Create(new StringReader(dtmDocumenationXmlContent), settings);

                if (reader.ReadToDescendant("FDT"))
                {
                    dtmDocument = new DtmDocumentation(resourceManager, reader, dtmDocumenationXmlContent);
                }

                // Runs whether or not an FDT element was found.
                reader.Close();
            }

            return dtmDocument;
        }
        #endregion
    }
}
