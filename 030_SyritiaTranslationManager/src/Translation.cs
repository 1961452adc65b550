/*
 * Holds the text of one item in one language. It is created directly, with both values required,
 * or from a translation XML element whose xml:lang attribute names the language and whose text
 * content is the translation; WriteInstanceToXml writes it back in that same form.
 */
using System;
using System.Xml;

namespace Syritia.TranslationManager
{
    internal class Translation
    {
        #region Properties

        private string language;
        internal string Language
        {
            get { return this.language; }
            set { this.language = value; }
        }
        
        private string text;
        internal string Text
        {
            get { return this.text; }
            set { this.text = value; }
        }

        #endregion

        #region Constructors

        internal Translation(string language, string text)
        {
            if (language == null)
            {
                throw new ArgumentNullException("language");
            }

            if (text == null)
            {
                throw new ArgumentNullException("text");
            }

            this.language = language;
            this.text = text;
        }

        internal Translation(XmlReader xmlReader)
        {
            if (xmlReader == null)
            {
                throw new ArgumentNullException("xmlReader");
            }

            this.language = xmlReader.GetAttribute("xml:lang");

            // A translation without a language attribute cannot be keyed in its item, so it stops
            // loading.
            if (string.IsNullOrEmpty(this.language))
            {
                throw new XmlException("language");
            }

            // A self-closing element such as <translation xml:lang="de"/> has no text node, so the
            // text is set to empty; otherwise Read moves onto the text content.
            if (!xmlReader.IsEmptyElement)
            {
                if (xmlReader.Read())
                {
                    this.text = xmlReader.Value;
                }
            }
            else
            {
                this.text = string.Empty;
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

            xmlWriter.WriteStartElement("translation");
            xmlWriter.WriteAttributeString("xml", "lang", null, this.language);
            xmlWriter.WriteValue(this.text);
            xmlWriter.WriteEndElement();
        }

        #endregion
    }
}
