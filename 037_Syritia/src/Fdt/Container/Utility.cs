/*
 * Turns device proxy data into display names and type-id strings, and resolves selection wrappers
 * to a single object. CreateDtmNameFromPattern builds an optional bracketed bus-address prefix and
 * then appends a name chosen by the pattern. CreateCombinedDeviceTypeId passes each id part
 * through ConvertIntStringToValidHexString and joins the non-empty results with dashes.
 * GetSelectedObject unwraps an ISelectedObject and otherwise returns its argument. The methods
 * share no state.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Text;
using Syritia.UIFramework;

namespace Syritia.Fdt.Container
{
    /// <summary>
    /// Holds Utility methods
    /// </summary>
    public abstract class Utility
    {
        /// <summary>
        /// Create name of an IDtmProxy from given pattern
        /// </summary>
        public static string CreateDtmNameFromPattern(DtmNameDisplayPattern pattern, bool displayBusAddress, IDtmProxy dtmProxy)
        {
            string result = string.Empty;
            // A null proxy yields an empty string whatever the pattern.
            if (dtmProxy != null)
            {
                if (displayBusAddress)
                {
                    if (string.IsNullOrEmpty(dtmProxy.BusAddress))
                    {
                        // A null or empty address still gets a bracketed placeholder, so the
                        // prefix is present whenever displayBusAddress is set.
                        result = "<-> ";
                    }
                    else
                    {
                        result = "<" + dtmProxy.BusAddress + "> ";
                    }
                }

                switch (pattern)
                {
                    case DtmNameDisplayPattern.Name:
                        result += dtmProxy.Name;
                        break;
                    case DtmNameDisplayPattern.OriginalName:
                        result += dtmProxy.OriginalName;
                        break;
                    case DtmNameDisplayPattern.FdtTag:
                        // A null or empty tag falls back to the original name.
                        result += string.IsNullOrEmpty(dtmProxy.FdtTag) ? dtmProxy.OriginalName : dtmProxy.FdtTag;
                        break;
                    // An unrecognised pattern leaves only the address prefix, or an empty string
                    // if no prefix was requested.
                    default:
                        break;
                }
            }

            return result;
        }

        /// <summary>
        /// Create a device type id concatenation consiting of [VendorTypeId-]DeviceTypeId[-ModuleTypeId[-SubmoduleTypeId]]
        /// </summary>
        public static string CreateCombinedDeviceTypeId(string vendorTypeId, string deviceTypeId, string moduleTypeId, string submoduleTypeId)
        {
            StringBuilder sb = new StringBuilder();
            if (vendorTypeId != null && vendorTypeId.Length > 0)
            {
                sb.Append(ConvertIntStringToValidHexString(vendorTypeId, 4));

                // The dash is added only if the vendor conversion produced text, so a value too
                // wide to convert leaves no stray separator.
                if (sb.Length > 0 && deviceTypeId != null && deviceTypeId.Length > 0)
                {
                    sb.Append("-");
                }
            }

            // oldIndex marks the length before the device part, so the check below sees whether
            // the device conversion added anything. Example: vendor "10", device "2", module "3"
            // gives "0x000a-0x0002-0x00000003".
            int oldIndex = sb.Length;
            if (deviceTypeId != null && deviceTypeId.Length > 0)
            {
                sb.Append(ConvertIntStringToValidHexString(deviceTypeId, 4));

                if (sb.Length > oldIndex && moduleTypeId != null && moduleTypeId.Length > 0)
                {
                    sb.Append("-");
                    oldIndex = sb.Length;
                    // The module width is 8 digits when a vendor string was given and 4 when it
                    // was not.
                    if (vendorTypeId != null && vendorTypeId.Length > 0)
                    {
                        sb.Append(ConvertIntStringToValidHexString(moduleTypeId, 8));
                    }
                    else
                    {
                        sb.Append(ConvertIntStringToValidHexString(moduleTypeId, 4));
                    }

                    // The submodule is appended only when the module conversion produced text.
                    if (sb.Length > oldIndex && submoduleTypeId != null && submoduleTypeId.Length > 0)
                    {
                        sb.Append("-");
                        sb.Append(ConvertIntStringToValidHexString(submoduleTypeId, 8));
                    }
                }
            }

            return sb.ToString();
        }

        public static string ConvertIntStringToValidHexString(string input, int charWidth)
        {
            StringBuilder sb = new StringBuilder();
            if (input != null && input.Length > 0)
            {
                // Input starting with "0x" is returned as given, with no width check or padding.
                if (input.StartsWith("0x"))
                {
                    // input is an hexa - string
                    sb = new StringBuilder(input);
                }
                else
                {
                    // Convert decimal input value into hex value
                    bool errorInNumberNotation = false;
                    // Convert.ToInt32 throws on input that is not decimal or is outside Int32
                    // range. Hex digits come out lowercase, and a negative number gives eight
                    // digits, e.g. "-1" gives "ffffffff".
                    string hexValue = Convert.ToString(Convert.ToInt32(input), 16);
                    if (hexValue != null && hexValue.Length > 0)
                    {
                        sb.Append("0x");

                        int charDiff = hexValue.Length;
                        // Example with width 4: "255" gives "ff", padded to "0x00ff"; "70000"
                        // gives "11170", which is five digits, so the method returns an empty
                        // string.
                        if (charDiff < charWidth)
                        {
                            // Expand hexValue at the beginning with '0'
                            sb.Append('0', charWidth - charDiff);
                        }
                        else if (charDiff > charWidth)
                        {
                            errorInNumberNotation = true;
                        }

                        if (!errorInNumberNotation)
                        {
                            sb.Append(hexValue);
                        }
                        else
                        {
                            sb = new StringBuilder();
                        }
                    }
                }
            }

            return sb.ToString();
        }

        public static object GetSelectedObject(object selectedObject)
        {
            // An object that is not an ISelectedObject is returned unchanged.
            object result = selectedObject;
            ISelectedObject selection = result as ISelectedObject;
            if (selection != null)
            {
                if (selection.SelectedObject != null)
                {
                    result = selection.SelectedObject;
                }
                else
                {
                    // The order of preference is SelectedObject, then FocusedObject, then the
                    // first item of SelectedObjects. FocusedObject is used only when
                    // SelectedObjects is non-null.
                    if (selection.SelectedObjects != null)
                    {
                        if (selection.FocusedObject != null)
                        {
                            result = selection.FocusedObject;
                        }
                        else
                        {
                            IEnumerator e = selection.SelectedObjects.GetEnumerator();
                            // An empty SelectedObjects collection leaves the wrapper itself as the
                            // result.
                            if (e.MoveNext())
                            {
                                result = e.Current;
                            }
                        }
                    }
                }
            }

            return result;
        }
    }
}
