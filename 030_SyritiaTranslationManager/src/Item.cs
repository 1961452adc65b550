/*
 * Represents one translatable entry: a numeric id and its translations keyed by language
 * identifier, with a read-only marker and a save flag. It is built either empty from an id or from
 * an item XML element, and it is written back as XML or as one CSV row. The save flag decides
 * whether the item is written during a non-forced save, and the flag is cleared once the item has
 * been written.
 */
using System.Collections.Generic;
using System;
using System.Collections.Specialized;
using System.Globalization;
using System.Xml;

namespace Syritia.TranslationManager
{
    internal class Item : Dictionary<string, Translation>
    {
        #region Properties

        private uint id;
        internal uint Id
        {
            get { return id; }
        }

        private bool saveFlag;
        internal bool SaveFlag
        {
            get { return saveFlag; }
            set { saveFlag = value; }
        }

        private bool readOnly;
        internal bool ReadOnly
        {
            set { readOnly = value; }
        }

        #endregion

        #region Constructors

        internal Item(uint id)
        {
            this.id = id;
        }

        internal Item(XmlReader xmlReader)
        {
            if (xmlReader == null)
            {
                throw new ArgumentNullException("xmlReader");
            }

            // id
            string attrValue = xmlReader.GetAttribute("id");
            if (string.IsNullOrEmpty(attrValue))
            {
                throw new XmlException("id");
            }

            // Convert.ToUInt32 throws on non-numeric or negative text, so a malformed id stops
            // loading.
            this.id = Convert.ToUInt32(attrValue, CultureInfo.InvariantCulture);

            // readonly
            attrValue = xmlReader.GetAttribute("readonly");
            if (string.IsNullOrEmpty(attrValue))
            {
                throw new XmlException("readonly");
            }

            // Accepts True or False in any letter case, which matches what bool.ToString writes
            // below.
            this.readOnly = Convert.ToBoolean(attrValue, CultureInfo.InvariantCulture);

            // The subtree reader stops at the item's end tag, and closing it leaves the outer
            // reader on that end tag, so the caller's loop continues after this item.
            var subReader = xmlReader.ReadSubtree();
            while (subReader.Read())
            {
                if (subReader.NodeType == XmlNodeType.Element)
                {
                    switch (subReader.Name)
                    {
                        case "translation":
                            var tr = new Translation(subReader);
                            // A second translation for the same language throws ArgumentException
                            // from Add.
                            this.Add(tr.Language, tr);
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
        
        internal void WriteInstanceToXml(XmlWriter xmlWriter, bool forceSaving)
        {
            if (xmlWriter == null)
            {
                throw new ArgumentNullException("xmlWriter");
            }

            // Unflagged items are skipped unless saving is forced, and the flag is cleared after
            // writing, so the next non-forced save leaves the item out until it is flagged again.
            if (saveFlag || forceSaving)
            {
                xmlWriter.WriteStartElement("item");

                xmlWriter.WriteAttributeString("id", this.id.ToString(CultureInfo.InvariantCulture));
                xmlWriter.WriteAttributeString("readonly", this.readOnly.ToString());

                foreach (var tr in this.Values)
                {
                    tr.WriteInstanceToXml(xmlWriter);
                }

                xmlWriter.WriteEndElement();
                this.saveFlag = false;
            }
        }

        /// <summary>
        /// Appends one quoted CSV row: the pool name, the id, then each translation text with its
        /// quotes doubled, so He said "hi" becomes "He said ""hi""". Read-only items write nothing
        /// but still count as success; a null file or pool name returns false.
        /// </summary>
        internal bool WriteCsv(CsvFile csvFile, string poolName)
        {
            var result = false;

            if (csvFile != null && poolName != null)
            {
                if (!this.readOnly)
                {
                    var row = new StringCollection();
                    row.Add("\"" + poolName + "\"");
                    row.Add("\"" + this.id.ToString(CultureInfo.InvariantCulture) + "\"");
                    foreach (var tr in this.Values)
                    {
                        var sb = new System.Text.StringBuilder();
                        sb.Append("\"");
                        sb.Append(tr.Text.Replace("\"", "\"\""));
                        sb.Append("\"");
                        row.Add(sb.ToString());
                    }
                    result = csvFile.WriteRow(row);
                }
                else
                {
                    result = true;
                }
            }

            return result;
        }

        #endregion
    }
}
