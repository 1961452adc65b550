/*
 * Describes one available language by its identifier and display name. When built from a culture
 * identifier, the name comes from the culture's DisplayName, and unknown identifiers fall back to
 * the undefined marker. When built from XML, the id comes from the xml:lang attribute and the name
 * from the element's text, and WriteInstanceToXml writes the same shape back.
 */
using System;
using System.Globalization;
using System.Xml;

namespace Syritia.TranslationManager
{
    internal class Language
    {
        #region Properties

        private string id;
        internal string Id
        {
            get { return id; }
        }

        private string name;
        internal string Name
        {
            get { return name; }
        }
        #endregion

        #region Constructors

        internal Language(string id)
        {
            if (id == null)
            {
                throw new ArgumentNullException("id");
            }

            this.id = id;
            try
            {
                var ci = CultureInfo.GetCultureInfo(id);
                this.name = ci.DisplayName;
            }
            catch (ArgumentException)
            {
                this.name = Constants.UndefinedLanguage;
            }
        }

        internal Language(XmlReader xmlReader)
        {
            if (xmlReader == null)
            {
                throw new ArgumentNullException("xmlReader");
            }

            id = xmlReader.GetAttribute("xml:lang");
            if (string.IsNullOrEmpty(id))
            {
                throw new XmlException("id");
            }

            // Read moves from the start tag onto its text node, whose Value is the display name.
            if (xmlReader.Read())
            {
                name = xmlReader.Value;
            }
        }

        #endregion

        #region Methods

        internal void WriteInstanceToXml(XmlWriter xmlWriter)
        {
            if (xmlWriter == null)
            {
                throw new ArgumentNullException("xmlWriter");
            }

            xmlWriter.WriteStartElement("language");
            xmlWriter.WriteAttributeString("xml", "lang", null, id);
            xmlWriter.WriteValue(name);
            xmlWriter.WriteEndElement();
        }

        #endregion
    }
}
