/*
 * Ordered list of the available languages, filled from the language elements inside one XML
 * element and written back as a LanguageList element. The order is kept as read, and other child
 * elements are ignored.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace Syritia.TranslationManager
{
    internal class LanguageList : List<Language>
    {
        #region Constructors

        internal LanguageList()
        {
        }

        internal LanguageList(XmlReader xmlReader)
        {
            if (xmlReader == null)
            {
                throw new ArgumentNullException("xmlReader");
            }

            // Closing the subtree reader leaves the outer reader on this element's end tag, so the
            // caller continues with the next sibling.
            var subReader = xmlReader.ReadSubtree();
            while (subReader.Read())
            {
                if (subReader.NodeType == XmlNodeType.Element)
                {
                    switch (subReader.Name)
                    {
                        case "language":
                            // Duplicates are not checked; each language element adds one entry.
                            this.Add(new Language(subReader));
                            break;
                        default:
                            break;
                    }
                }
            }

            subReader.Close();
        }

        #endregion

        #region Methods

        internal void WriteInstanceToXml(XmlWriter xmlWriter)
        {
            if (xmlWriter == null)
            {
                throw new ArgumentNullException("xmlWriter");
            }

            xmlWriter.WriteStartElement("LanguageList");

            foreach (var lang in this)
            {
                lang.WriteInstanceToXml(xmlWriter);
            }

            xmlWriter.WriteEndElement();
        }

        #endregion
    }
}
