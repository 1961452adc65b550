namespace Syritia.WpfCommon
{
    using System.Windows.Input;

    /// <summary>
    /// Reads the shortcut of a command from its invariant text, e.g. "Ctrl+Shift+S" or "F5".
    /// </summary>
    public static class ExtendedKeyGestureConverter
    {
        private static readonly KeyGestureConverter converter = new KeyGestureConverter();

        /// <summary>Gets the key gesture of the text; null for an empty text.</summary>
        public static KeyGesture Convert(string shortcut)
        {
            if (string.IsNullOrWhiteSpace(shortcut))
            {
                return null;
            }
            return (KeyGesture)converter.ConvertFromInvariantString(shortcut.Trim());
        }
    }
}
