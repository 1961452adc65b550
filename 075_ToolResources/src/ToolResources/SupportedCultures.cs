/*
 * Holds a fixed list of cultures and an extension that looks up one resource id in each of them.
 */
namespace ToolResources
{
    using System.Globalization;
    using System.Linq;

    public static class SupportedCultures
    {
        public static System.Globalization.CultureInfo[] Cultures { get; }= new[] { new System.Globalization.CultureInfo("en-US"), new System.Globalization.CultureInfo("de-DE") };

        /// <summary>
        /// A null or empty id yields no pairs. Otherwise there is one pair per culture, in array
        /// order, and its value is null when no string is found.
        /// </summary>
        public static System.Collections.Generic.IEnumerable<(System.Globalization.CultureInfo culture, string value)> GetLocalizable(this System.Resources.ResourceManager resourceManager, string resourceId)
         => !string.IsNullOrEmpty(resourceId)
             ? Cultures.Select(maybeCulture => (culture: maybeCulture, value: resourceManager.GetString(resourceId, maybeCulture)))
             : Enumerable.Empty<(CultureInfo culture, string value)>();
    }
}
