namespace ToolResources
{
    using System.Globalization;
    using System.Reflection;
    using System.Resources;

    /// <summary>
    /// Exposes localized hints for the-core-component. Reflection.Obfuscation attribute will ensure that notes will not be obfuscated.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    public static class Hints
    {
        #region resource access

        /// <summary>
        /// Created on first use by the ResourceManager property and reused for every later lookup.
        /// </summary>
        private static ResourceManager resourceManager;

        private static ResourceManager ResourceManager
        {
            get
            {
                // Reads "ToolResources.Hints" from the assembly that defines CommandNames, so the
                // hint resources must be embedded in that assembly.
                return resourceManager ?? (resourceManager = new ResourceManager("ToolResources.Hints", typeof(CommandNames).Assembly));
            }
        }
        #endregion

        /// <summary>
        /// Get the note for no note available
        /// </summary>
        public static string NoNoteAvailable => ResourceManager.GetString(nameof(NoNoteAvailable));

        /// <summary>
        /// Return the note that should be appended to an error record.
        /// </summary>
        public static string GetNote(string errorId)
        {
            // A null or empty id returns null without a lookup, because ResourceManager.GetString
            // throws on a null name.
            return string.IsNullOrEmpty(errorId) ? null : ResourceManager.GetString(errorId);
        }


        /// <summary>
        /// The key is name and value joined by a dot, so name "Mode" with value 3 looks up
        /// "Mode.3". A null value looks up name alone, and a null name always returns null.
        /// </summary>
        public static string GetHint(string name, object value, CultureInfo culture)
        {
            string message = null;

            // The value part comes from ToString, so a number that formats differently per culture
            // produces a different key.
            if (name != null && value != null)
                message = ResourceManager.GetString((name + "." + (value != null ? value.ToString() : null)), culture);
            else if (name != null)
                message = ResourceManager.GetString(name, culture);

            return message;
        }
    }
}
