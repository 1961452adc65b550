/*
 * Wraps a non-empty list of language identifiers as an fdt:SupportedLanguages element. The list
 * comes from a caller-supplied list, from a single identifier, or from the fdt:LanguageId children
 * parsed from an XmlReader. Copying clones every identifier, and writing emits each child in list
 * order inside the element.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Syritia.Fdt.Container;
using readFdt = Syritia.Fdt.Container.XmlWrapper;

namespace Syritia.Internal.Fdt.Container.XmlWrapper
{
    [Serializable]
    public class SupportedLanguages : AbstractBaseElement, readFdt.ISupportedLanguages, readFdt.IAbstractBaseElement, ICloneable
    {
        /// <summary>
        /// The reference is readonly, but the list contents are not. Only the XML constructor
        /// enforces at least one entry.
        /// </summary>
        private readonly IList<readFdt.ILanguageId> languageIds;     // Element
        #region --- Properties ---
        /// <summary>
        /// Returns the live list, not a copy, so callers can add or remove identifiers in place.
        /// </summary>
        public IList<readFdt.ILanguageId> LanguageIds
        {
            get 
            {
                TraceWrapper.WriteMessageToLogDebug(AbstractBaseElement.traceSource, resourceManager, "Property.LanguageIds.Get", System.Diagnostics.TraceEventType.Verbose);
                return languageIds;
            }
        }
        #endregion

        /// <summary>
        /// Stores the caller's list reference as is, so later changes by the caller show up here.
        /// Neither null nor emptiness is checked.
        /// </summary>
        public SupportedLanguages(System.Resources.ResourceManager resourceManager, string nodeId, IList<readFdt.ILanguageId> languageIdsList)
            : base(resourceManager, nodeId)
        {
            this.languageIds = languageIdsList;
        }

        /// <summary>
        /// Wraps a single identifier in a new one-element list. A null identifier throws
        /// ArgumentNullException after the base constructor has run.
        /// </summary>
        public SupportedLanguages(System.Resources.ResourceManager resourceManager, string nodeId, readFdt.ILanguageId languageIds)
            : base(resourceManager, nodeId)
        {
            this.languageIds = new List<readFdt.ILanguageId>(1);

            if (languageIds == null)
                throw new System.ArgumentNullException("languageIds");

            this.languageIds = new List<readFdt.ILanguageId>(1);
            this.languageIds.Add(languageIds);
        }

        /// <summary>
        /// Walks the subtree of the current element and builds a LanguageId from each
        /// fdt:LanguageId element found. Other elements are skipped. Closing the subtree reader
        /// moves the outer reader to the end of this element.
        /// </summary>
        public SupportedLanguages(System.Resources.ResourceManager resourceManager, XmlReader xmlReader)
            : base(resourceManager, xmlReader)
        {
            this.languageIds = new List<readFdt.ILanguageId>(5);
            XmlReader childNodes = xmlReader.ReadSubtree();
            while (childNodes.Read())
            {
                // The outer reader is tested rather than childNodes, which works because the
                // subtree reader advances the same underlying reader. The match is on the prefixed
                // name "fdt:LanguageId".
                if (xmlReader.NodeType == XmlNodeType.Element && xmlReader.Name == "fdt:LanguageId")
                    this.languageIds.Add(new LanguageId(this.resourceManager, xmlReader));
            }
            childNodes.Close();

            // A SupportedLanguages element with no LanguageId children is logged and rejected with
            // ArgumentNullException, so a parsed instance always holds at least one entry.
            if (this.languageIds.Count < 1)
            {
                TraceWrapper.WriteMessageToLog(AbstractBaseElement.traceSource, this.resourceManager, "LanguageIds", System.Diagnostics.TraceEventType.Error);
                throw new System.ArgumentNullException("languageIds");
            }
        }

        /// <summary>
        /// Copy Constructor which initializes the class with the value of <code>SupportedLanguages</code>.
        /// </summary>
        /// <param name="supportedLanguages">a instance of <code>SupportedLanguages</code></param>
        public SupportedLanguages(SupportedLanguages supportedLanguages)
            : base(supportedLanguages)
        {
            // Deep copy: a new list sized to the source, with each entry cloned and cast back to
            // ILanguageId.
            this.languageIds = new List<readFdt.ILanguageId>(supportedLanguages.LanguageIds.Count);

            foreach (readFdt.ILanguageId li in supportedLanguages.LanguageIds)
                this.languageIds.Add((readFdt.ILanguageId)li.Clone());
        }

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>A new object that is a copy of this instance.</returns>
        public override object Clone()
        {
            return new SupportedLanguages(this);
        }

        public override void WriteInstanceToXml(XmlWriter xmlWriter)
        {
            if (xmlWriter == null)
            {
                TraceWrapper.WriteMessageToLog(AbstractBaseElement.traceSource, resourceManager, "ArgumentNullException.XmlWriter", System.Diagnostics.TraceEventType.Error);
                throw new ArgumentNullException("xmlWriter");
            }

            // start the root element "SupportedLanguages"
            xmlWriter.WriteStartElement("fdt", "SupportedLanguages", "x-schema:FDTDataTypesSchema.xml");
            this.WriteBaseAttributes(xmlWriter, true);

            // Each identifier writes its own element nested inside SupportedLanguages. An empty
            // list produces an empty element.
            foreach (readFdt.ILanguageId li in this.languageIds)
                li.WriteInstanceToXml(xmlWriter);

            // end the root element "SupportedLanguages"
            xmlWriter.WriteEndElement();
        }
    }
}
