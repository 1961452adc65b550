/*
 * Turns the XML result of an online comparison into a read-only object and a localized summary.
 * CreateInstance positions a reader on the first FDT element and passes it to the constructor. The
 * constructor reads the node id and status flag from that element and walks its subtree, letting a
 * CompareResult element replace the flag and collecting the communication error and the status
 * entries. IsEqual derives the outcome from the final flag. ToString combines a localized equal or
 * not-equal text from the resource manager with the error descriptor and one line per status
 * entry, and WriteInstanceToXml always throws.
 */
using System;
using System.Collections.Generic;
using System.Resources;
using System.Text;
using System.IO;
using System.Xml;
using Syritia.Fdt.Container.XmlWrapper;

namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
    /// <summary>
    /// Implemeantaion public class for <see cref="Syritia.Fdt.Container.XmlWrapper.IDtmOnlineCompare"/> interface.
    /// </summary>
    public class DtmOnlineCompare : AbstractBaseElement, IDtmOnlineCompare
    {
        #region data members

        /// <summary>
        /// DtmOnlineCompare Fields
        /// </summary>
        private readonly string nodeid;
        /// <summary>
        /// Set from the FDT element and possibly replaced by a CompareResult element; IsEqual
        /// depends only on this value.
        /// </summary>
        private readonly string statusflag;
        /// <summary>
        /// Null when no fdt:CommunicationError element is present; the last one read wins.
        /// </summary>
        private ICommunicationError communicationError;
        /// <summary>
        /// Status entries in document order, empty rather than null when the document has none.
        /// </summary>
        private readonly IList<IEnumeratorEntry> statusinformation;
        private readonly string xmlstream;
        #endregion

        #region properties

        public Syritia.Fdt.Container.XmlWrapper.ICommunicationError CommunicationError
        {
            get
            {
                return this.communicationError;
            }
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

		public string StatusFlag
        {
            get
            {
                return this.statusflag;
            }
        }

        /// <summary>
        /// return boolean on online compare status
        /// </summary>
        public bool IsEqual
        {
            // Case-insensitive match against the word equal: Equal or EQUAL give true, while null,
            // empty or any other value such as notEqual give false.
            get
            {
                // if status flag is empty or it has not "equal" value
                if (string.IsNullOrEmpty(statusflag))
                {
                    return false;
                }
                
                // if status flag is "equal"
                if (string.Compare("equal", statusflag, true) == 0)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Entries in line with FDT 1.2 specifications for status enumerators of an DTM 
        /// </summary>
        public IList<IEnumeratorEntry> StatusInformation
        {
            get
            {
                return this.statusinformation;
            }
        }
        #endregion
        #region CTRs

        /// <summary>
        /// Initializes a new instance of the <see cref="DtmOnlineCompare"/> class.
        /// </summary>
        /// <param name="resourceManager">resourceManager.</param>
        /// <param name="xmlReader">xmlReader</param>
        /// <param name="xmlstream">xmlstream</param>
        public DtmOnlineCompare(ResourceManager resourceManager, XmlReader xmlReader, string xmlstream)
            : base(resourceManager, xmlReader)
        {
            try
            {
                this.xmlstream = xmlstream;
                this.nodeId = xmlReader.GetAttribute("fdt:nodeId");
                this.statusflag = xmlReader.GetAttribute("statusFlag");
                // The subtree reader starts on the FDT element and moves the outer reader with it,
                // so the child constructors below get xmlReader positioned on the element the
                // switch matched.
                XmlReader subReader = xmlReader.ReadSubtree();
                this.statusinformation = new List<IEnumeratorEntry>();


                while (subReader.Read())
                {
                    // Only detect start elements.
                    if ((subReader.NodeType == XmlNodeType.Element))
                    {
                        switch (subReader.Name)
                        {
                            case "FDT":
                                continue;
                            case "CompareResult":
                                // The flag on CompareResult overrides the one read from FDT; if
                                // CompareResult has no statusFlag attribute, the flag becomes null
                                // and IsEqual reports false.
                                this.statusflag = xmlReader.GetAttribute("statusFlag");
                                continue;
                            case "fdt:CommunicationError":
                                // A later CommunicationError replaces an earlier one.
                                this.communicationError = new CommunicationError(resourceManager, xmlReader);
                                continue;
                            case "fdt:StatusInformation":
                                this.statusinformation.Add(new EnumeratorEntry(this.resourceManager, xmlReader));
                                continue;
                        }
                    }
                
                }
                // Closing the subtree reader leaves the outer reader at the end of the FDT
                // element.
                subReader.Close();
            }
            catch (ArgumentNullException argumentNullException)
            {
                // Values read before the exception are kept; construction still completes.
                Syritia.Fdt.Container.TraceWrapper.WriteMessageToLog(AbstractBaseElement.traceSource, this.resourceManager, "ArgumentNullException",
                    argumentNullException.Message, System.Diagnostics.TraceEventType.Error);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DtmOnlineCompare"/> class.
        /// </summary>
        /// <param name="dtmOnlineCompare">DtmOnlineCompare</param>
        public DtmOnlineCompare(DtmOnlineCompare dtmOnlineCompare)
            : base(dtmOnlineCompare)
        {
            this.nodeid = dtmOnlineCompare.nodeid;
            this.statusflag = dtmOnlineCompare.statusflag;
            this.statusinformation = new List<IEnumeratorEntry>(dtmOnlineCompare.statusinformation);
            // The status entries are shared with the source, but the communication error is
            // cloned, so the copy gets its own error object; a null error stays null.
            if (dtmOnlineCompare.CommunicationError != null)
            {
                this.communicationError = (ICommunicationError) dtmOnlineCompare.CommunicationError.Clone();
            }
        }
        #endregion
        #region override methods

        /// <summary>
        /// Create clone of DtmOnlineCompare instance
        /// </summary>
        /// <returns> Returns clone of DtmOnlineCompare instance</returns>
        public override object Clone()
        {
            return new DtmOnlineCompare(this);
        }


        /// <summary>
        /// String of all online compare result
        /// </summary>
        public override string ToString()
        {
            StringBuilder snippet;
            String str = "";
            String localString = "";
            try
            {
                // The header is the localized DataIsEqual or DataIsNotEqual resource string; if
                // the key is missing, GetString returns null and the StringBuilder starts empty.
                if (this.IsEqual) 
                {
					localString = resourceManager.GetString("DtmOnlineCompare.DataIsEqual");
                }
                else
                {
					localString = resourceManager.GetString("DtmOnlineCompare.DataIsNotEqual");
                }
                // No line break follows the header, so the first appended line continues on the
                // same line; each appended line ends with a newline.
                snippet = new StringBuilder(localString);
                if (this.communicationError != null)
                {
                    snippet.AppendLine(this.communicationError.Discriptor);
                }
                if ((this.StatusInformation != null) && (this.StatusInformation.Count != 0))
                {
                    // The foreach casts each entry to EnumeratorEntry, so the list must hold that
                    // concrete type.
                    foreach (EnumeratorEntry en in this.StatusInformation) 
                    {
                        // Example: an entry named CommFailed with descriptor Communication failed
                        // produces the line CommFailed (Communication failed).
                        snippet.AppendLine(en.Name + " (" + en.Descriptor + ")");
                    }
                }
                str = snippet.ToString();
            }
            catch (ArgumentNullException)
            {
            }
            // An ArgumentNullException leaves str empty, because str is only assigned once the
            // whole text is built.
            return str;
        }

        /// <summary>
        /// This method can not be implemented as this class is readonly from XML. Therefore 
        /// this method throws NotImplementedException.
        /// </summary>        
        /// <param name="xmlWriter">XML Writer instance.</param>
        public override void WriteInstanceToXml(XmlWriter xmlWriter)
        {
            // Always throws; the type reads this XML but never writes it.
            throw new NotImplementedException("DtmOnlineCompare can not be written to XML.");
        }
        #endregion

		#region Public static methods
        /// <summary>
        /// Returns null when the content is null or empty or has no element named FDT; otherwise
        /// builds from the first FDT element in document order, which may be the root.
        /// </summary>
        public static IDtmOnlineCompare CreateInstance(ResourceManager resourceManager, string dtmOnlineCompareXmlContent)
        {
            IDtmOnlineCompare dtmOnlineCompare = null;
            if (string.IsNullOrEmpty(dtmOnlineCompareXmlContent) == false)
            {
                var settings = new XmlReaderSettings
                {
                    IgnoreWhitespace = true,
                    IgnoreComments = true,
                    IgnoreProcessingInstructions = true
                };

                var reader = XmlReader.Create(new StringReader(dtmOnlineCompareXmlContent), settings);

                if (reader.ReadToDescendant("FDT"))
                {
                    dtmOnlineCompare = new DtmOnlineCompare(resourceManager, reader, dtmOnlineCompareXmlContent);
                }

                // Runs whether or not an FDT element was found.
                reader.Close();
            }

            return dtmOnlineCompare;
        }
        #endregion
    }
}
