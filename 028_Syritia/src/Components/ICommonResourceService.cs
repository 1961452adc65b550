namespace Syritia.Components
{
    using System.Drawing;
    using System.Globalization;

    /// <summary>
    /// Gives the strings, icons and images of the common resources that the configuration lists.
    /// A key of the form "id@SystemName" is looked up in the resource registered under that system name.
    /// </summary>
    public interface ICommonResourceService
    {
        /// <summary>Gets a string; the key itself when it is not found.</summary>
        string GetString(string resourceId);

        /// <summary>Gets a string; the default value when it is not found.</summary>
        string GetString(string resourceId, string defaultValue);

        /// <summary>Gets a string; null or an exception when it is not found.</summary>
        string GetString(string resourceId, bool throwIfNotFound);

        /// <summary>Gets a string of a culture; the key itself when it is not found.</summary>
        string GetString(string resourceId, CultureInfo culture);

        /// <summary>Gets a string of a culture; the default value when it is not found.</summary>
        string GetString(string resourceId, string defaultValue, CultureInfo culture);

        /// <summary>Gets a string of a culture; null or an exception when it is not found.</summary>
        string GetString(string resourceId, bool throwIfNotFound, CultureInfo culture);

        /// <summary>Gets an icon.</summary>
        Icon GetIcon(string resourceId);

        /// <summary>Gets an icon; null or an exception when it is not found.</summary>
        Icon GetIcon(string resourceId, bool throwIfNotFound);

        /// <summary>Gets an icon of the given size.</summary>
        Icon GetIcon(string resourceId, int width, int height);

        /// <summary>Gets an icon of the given size; null or an exception when it is not found.</summary>
        Icon GetIcon(string resourceId, int width, int height, bool throwIfNotFound);

        /// <summary>Gets an icon of a culture.</summary>
        Icon GetIcon(string resourceId, CultureInfo culture);

        /// <summary>Gets an icon of a culture; null or an exception when it is not found.</summary>
        Icon GetIcon(string resourceId, bool throwIfNotFound, CultureInfo culture);

        /// <summary>Gets an icon of a culture and size.</summary>
        Icon GetIcon(string resourceId, int width, int height, CultureInfo culture);

        /// <summary>Gets an icon of a culture and size; null or an exception when it is not found.</summary>
        Icon GetIcon(string resourceId, int width, int height, bool throwIfNotFound, CultureInfo culture);

        /// <summary>Gets an image.</summary>
        Image GetImage(string resourceId);

        /// <summary>Gets an image; null or an exception when it is not found.</summary>
        Image GetImage(string resourceId, bool throwIfNotFound);

        /// <summary>Gets an image of a culture.</summary>
        Image GetImage(string resourceId, CultureInfo culture);

        /// <summary>Gets an image of a culture; null or an exception when it is not found.</summary>
        Image GetImage(string resourceId, bool throwIfNotFound, CultureInfo culture);
    }

    /// <summary>
    /// The common resource service as the component framework serves it.
    /// </summary>
    public interface ICommonResourceService2 : ICommonResourceService
    {
    }
}
