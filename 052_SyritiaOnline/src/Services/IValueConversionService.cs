/*
 * Converts online values to and from strings as the OnlineItemDescriptor describes, with the
 * ToEUString and FromEUString pair handling the EU string form.
 */
using System.ComponentModel;

namespace Syritia.Online.Services
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IValueConversionService
    {
        string ToString(object value, OnlineItemDescriptor onlineItemDescriptor);

        object FromString(string value, OnlineItemDescriptor onlineItemDescriptor);

        string ToEUString(object value, OnlineItemDescriptor onlineItemDescriptor);

        object FromEUString(string value, OnlineItemDescriptor onlineItemDescriptor);
    }
}
