using System;
using System.Globalization;
using System.Text;
using System.Xml;

namespace Syritia.Fdt.Container
{
    /// <summary>
    /// A extended converter class for XmlConvert providing special functionality.
    /// </summary>
    public class XmlConvertAdvanced : XmlConvert
    {
        /// <summary>
        /// The private constructor prevents instances; only the static members are meant to be
        /// used.
        /// </summary>
        private XmlConvertAdvanced()
        {
        }

        /// <summary>
        /// Converts a hexa based string to byte array.
        /// </summary>
        /// <param name="binaryData">A string with binary values as hex-like value e.g.: DA213F4.</param>
        /// <returns>Return an array filled with decoded values.</returns>
        public static byte[] ToByteArray(string binaryData)
        {
            byte[] result;
            if (string.IsNullOrEmpty(binaryData))
            {
                result = new byte[0];
            }
            else
            {
                // An odd-length string drops its last character, because the loop needs two
                // characters for each byte; for example, "ABC" gives one byte, 0xAB.
                result = new byte[binaryData.Length / 2];
                for (int i = 0, j = 0; (i + 1) < binaryData.Length; i += 2, j++)
                {
                    // byte.Parse throws FormatException on characters that are not hex digits.
                    result[j] = byte.Parse(binaryData.Substring(i, 2), NumberStyles.HexNumber);
                }
            }

            return result;
        }

        /// <summary>
        /// Converts a byte array to a hexa based string.
        /// </summary>
        /// <param name="binaryData">The bytes to be encoded.</param>
        /// <returns>Return a string with the bytes as hex-like value e.g.: DA213F.</returns>
        public static string ToString(byte[] binaryData)
        {
            StringBuilder sb = new StringBuilder();
            if (binaryData != null && binaryData.Length != 0)
            {
                foreach (byte binaryDataByte in binaryData)
                {
                    // "X2" writes two uppercase digits per byte, so {0x0A} becomes "0A" and
                    // ToByteArray can read the result back.
                    sb.Append(binaryDataByte.ToString("X2"));
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Converts the specified string, which encodes binary data as date-format, to an equivalent DateTime format.
        /// </summary>
        /// <param name="date">A date in ISO 8601 format. f.i. 2010-01-01</param>
        /// <returns>An instance of DateTime</returns>
        public static DateTime ToDateTime(string date)
        {
            return DateTime.ParseExact(date, "yyyy-MM-dd", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Converts the specified string, which encodes binary data as date-format, to an equivalent DateTime format.
        /// </summary>
        /// <param name="date">A date in specified format as parameter</param>
        /// <param name="format">Specify input format (cutlure list: http://msdn.microsoft.com/en-us/library/ms788487.aspx)</param>
        /// <returns>An instance of DateTime</returns>
        public static DateTime ToDateTime(string date, string format)
        {
            // Parsing uses the current culture, so results for formats with culture-specific parts
            // depend on the machine settings.
            return DateTime.ParseExact(date, format, CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Convert a Datetime into a string in ISO 8601 date format
        /// </summary>
        /// <param name="date">A date as DateTime variable</param>
        /// <returns>Returns the created string</returns>
        public static string ToString(DateTime date)
        {
            return date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Convert a Datetime into a string with format given as parameter
        /// </summary>
        /// <param name="date">A date as DateTime variable</param>
        /// <param name="format">Specify input format (cutlure list: http://msdn.microsoft.com/en-us/library/ms788487.aspx)</param>
        /// <returns>Returns the created string</returns>
        public static string ToString(DateTime date, string format)
        {
            // No culture is given, so the current culture applies here as well.
            return date.ToString(format);
        }
    }
}
