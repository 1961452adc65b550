/*
 * Converts between the DataType enum and its XML attribute text. Both directions check the
 * SpecialTranslation table first, so text such as "int" maps to DataType.Int. When the table has
 * no entry, they fall back to the enum member name. Read returns null for an absent or unknown
 * value and leaves the decision to the caller, which in Signal means an exception.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Syritia.Fdt.Container;
using Syritia.Fdt.Container.XmlWrapper;

namespace Syritia.Internal.Fdt.Container.XmlWrapper.FdtFa
{
    public static class XmlSupportForDataType
    {
        internal class Item
        {
            public string XmlVal;
            public DataType EnumVal;
        }

        private static readonly List<Item> SpecialTranslation = new List<Item>
        {
            new Item {XmlVal = "byte",   EnumVal = DataType.Byte},
            new Item {XmlVal = "float",  EnumVal = DataType.Float},
            new Item {XmlVal = "double", EnumVal = DataType.Double},
            new Item {XmlVal = "int",    EnumVal = DataType.Int},
            new Item {XmlVal = "bool",   EnumVal = DataType.Bool},
            new Item {XmlVal = "string", EnumVal = DataType.String},
            new Item {XmlVal = "byte",   EnumVal = DataType.Byte}
        };

        public static DataType? Read(XmlReader xmlReader, string attributeName, string namespaceUri)
        {
            // With no namespace given, the attribute is looked up by its plain name.
            var xmlVal = string.IsNullOrEmpty(namespaceUri) ? xmlReader.GetAttribute(attributeName) : xmlReader.GetAttribute(attributeName, namespaceUri);
            if (xmlVal != null)
            {
                // The table match ignores case, so "INT" also gives DataType.Int.
                var item = SpecialTranslation.Find(a => string.Compare(a.XmlVal, xmlVal, true) == 0);
                if (item != null) return item.EnumVal;

                // Enum.IsDefined with a string needs the exact member name, so this fallback
                // accepts only names with the right case.
                if (Enum.IsDefined(typeof(DataType), xmlVal))
                {
                    var enumVal = Enum.Parse(typeof(DataType), xmlVal, true);

                    if (enumVal != null)
                        return (DataType) enumVal;
                }
            }
            return null;
        }

        public static void Write(XmlWriter xmlWriter, string attributeName, DataType value, string namespaceUri, string prefix)
        {
            // The first entry with a matching value wins; values not in the table are written by
            // their enum name.
            var item = SpecialTranslation.Find(a => a.EnumVal == value);
            string xmlVal = item != null ? item.XmlVal : value.ToString();

            // The namespaced overload is used whenever a prefix or a namespace is given.
            if (string.IsNullOrEmpty(prefix) && string.IsNullOrEmpty(namespaceUri))
                xmlWriter.WriteAttributeString(attributeName, xmlVal);
            else
                xmlWriter.WriteAttributeString(prefix, attributeName, namespaceUri, xmlVal);
        }
    }
}
