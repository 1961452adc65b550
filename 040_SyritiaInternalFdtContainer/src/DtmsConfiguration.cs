/*
 * Reads a DTM list from an XML file with XmlSerializer: the root holds repeated Dtm elements, and
 * each one becomes a DtmConfiguration whose fields are filled from that element's attributes.
 */
using System;
using System.Xml.Serialization;
using System.Xml;
using System.Collections.Generic;

namespace Syritia.Internal.Fdt.Container
{
    [Serializable]
    public class DtmsConfiguration
    {
        /// <summary>
        /// The list starts empty, so a file with no Dtm elements gives an empty list, not null.
        /// </summary>
        [System.Xml.Serialization.XmlElement("Dtm")]
        public List<DtmConfiguration> DTMs = new List<DtmConfiguration>();

        public static DtmsConfiguration InitFromFile(string configurationFilePath)
        {
            using (XmlTextReader txtReader = new XmlTextReader(configurationFilePath))
            {
                // A null resolver keeps the reader from fetching external DTDs or entities that
                // the file refers to.
                txtReader.XmlResolver = null;
                XmlSerializer dtmsConfigSerializer = new XmlSerializer(typeof(DtmsConfiguration));
                return dtmsConfigSerializer.Deserialize(txtReader) as DtmsConfiguration;
            }
        }
    }

    [Serializable]
    public class DtmConfiguration
    {
        [System.Xml.Serialization.XmlAttribute]
        public String ProgId;

        [System.Xml.Serialization.XmlAttribute]
        public DtmCategories ImplementedCategories;

        [System.Xml.Serialization.XmlAttribute]
        public String ClassId;

        [System.Xml.Serialization.XmlAttribute]
        public String ThreadingModel;

        [System.Xml.Serialization.XmlAttribute]
        public String Version;
    }

}
