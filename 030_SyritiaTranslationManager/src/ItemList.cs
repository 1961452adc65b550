/*
 * Keeps all items keyed by id and tracks the highest id seen, which is read from the XML and
 * advanced as new items are created. A new id is maxId + 1; if that id is already taken, or maxId
 * cannot grow, the lowest gap from 1 upward is used instead. Writing is passed to each item, and
 * the item's save flag decides whether it is emitted.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace Syritia.TranslationManager
{
    internal class ItemList : Dictionary<uint, Item>
    {
        #region Fields

        /// <summary>
        /// Highest id loaded or handed out; it is 0 for an empty list, so the first AddItem yields
        /// 1. Items added through the dictionary directly do not update it.
        /// </summary>
        private uint maxId;

        #endregion

        #region Constructors

        internal ItemList()
        {
        }

        internal ItemList(XmlReader xmlReader)
        {
            if (xmlReader == null)
            {
                throw new ArgumentNullException("xmlReader");
            }

            var subReader = xmlReader.ReadSubtree();
            while (subReader.Read())
            {
                if (subReader.NodeType == XmlNodeType.Element)
                {
                    switch (subReader.Name)
                    {
                        case "item":
                            var item = new Item(subReader);
                            // A duplicate item id throws ArgumentException from Add.
                            Add(item.Id, item);
                            if (item.Id > this.maxId)
                            {
                                this.maxId = item.Id;
                            }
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

            xmlWriter.WriteStartElement("ItemList");

            foreach (var item in this.Values)
            {
                item.WriteInstanceToXml(xmlWriter, forceSaving);
            }

            xmlWriter.WriteEndElement();
        }

        internal Item AddItem()
        {
            Item result = null;
            // maxId is advanced even when the new value is taken: maxId 5 with ids {1,2,5,6} moves
            // to 6, and the item then takes the gap 3.
            if (this.maxId < uint.MaxValue)
            {
                ++this.maxId;
                if (this.ContainsKey(this.maxId))
                {
                    var id = this.GetFreeId();
                    if (id > 0)
                    {
                        result = new Item(id);
                        this.Add(id, result);
                    }
                }
                else
                {
                    result = new Item(this.maxId);
                    this.Add(this.maxId, result);
                }
            }
            else
            {
                var id = this.GetFreeId();
                if (id > 0)
                {
                    result = new Item(id);
                    this.Add(id, result);
                }
            }

            return result;
        }

        /// <summary>
        /// Scans in order for the lowest unused id from 1 through maxId; 0 means none was found,
        /// and AddItem then returns null.
        /// </summary>
        internal uint GetFreeId()
        {
            uint result = 0;

            for (uint i = 1; i <= this.maxId; ++i)
            {
                if (!this.ContainsKey(i))
                {
                    result = i;
                    break;
                }
            }

            return result;
        }
        
        #endregion
    }
}
