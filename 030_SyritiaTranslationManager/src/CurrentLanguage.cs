/*
 * Holds the identifier of the language currently in use, which defaults to the undefined-language
 * marker. The XML constructor takes the identifier from the node after the reader's current
 * position, so the reader must sit on the element's start tag, and an empty result throws.
 * WriteInstanceToXml writes it back as a CurrentLanguage element whose content is the identifier.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Xml;

namespace Syritia.TranslationManager
{
    internal class CurrentLanguage
    {
        #region Properties

        private string id;
        internal string Id
        {
            get { return this.id;}
            set { this.id = value;}
        }

        #endregion

        #region Constructors

        internal CurrentLanguage()
        {
            this.id = Constants.UndefinedLanguage;
        }

        [SuppressMessage("Microsoft.Usage", "CA2208:InstantiateArgumentExceptionsCorrectly")]
        internal CurrentLanguage(XmlReader xmlReader)
        {
            if (xmlReader == null)
            {
                throw new ArgumentNullException("xmlReader");
            }

            if (xmlReader.Read())
            {
                this.id = xmlReader.Value;
            }

            if (string.IsNullOrEmpty(this.id))
            {
                throw new ArgumentNullException("id");
            }
        }

        #endregion

        #region Methods

        internal void WriteInstanceToXml(XmlWriter xmlWriter)
        {
            xmlWriter.WriteStartElement("CurrentLanguage");
            xmlWriter.WriteValue(this.id);
            xmlWriter.WriteEndElement();
        }

        #endregion
    }
}
