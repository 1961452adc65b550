namespace ToolResources
{
    using System;
    using System.Globalization;
    using System.Reflection;
    using System.Resources;

    /// <summary>
    /// Provides access to localized string resources of Placeholders.resx.
    /// </summary>
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    public static class Placeholders
    {
        #region resource access

        private static ResourceManager resourceManager;
        private static CultureInfo resourceCulture;

        /// <summary>
        /// The culture is captured on the same first access that creates the manager. Lookups pass
        /// their own culture instead of this field.
        /// </summary>
        public static ResourceManager ResourceManager
        {
            get
            {
                if (resourceManager == null)
                {
                    resourceManager = new ResourceManager("ToolResources.Placeholders", typeof(Placeholders).Assembly);
                    resourceCulture = CultureInfo.CurrentUICulture;
                }
                return resourceManager;
            }
        }
        #endregion

        /// <summary>
        /// Get the localized string with the specified resourceId using the specified culture. 
        /// </summary>
        /// <param name="resourceId">resource name</param>
        /// <param name="culture">culture to use</param>
        /// <returns>localized string, the resourceId if no resource is found, or Null if resourceId is empty.</returns>
        /// <exception cref="ArgumentNullException">if resourceId is Null</exception>
        public static string GetString(string resourceId, CultureInfo culture)
        {
            // A null id is a caller error and throws, while an empty id is treated as "no text"
            // below.
            if (resourceId == null)
            {
                throw new ArgumentNullException(nameof(resourceId));
            }
            // After the null check only the empty string reaches this branch, so it returns null
            // without a lookup.
            if (string.IsNullOrEmpty(resourceId))
            {
                return null;
            }

            // A missing entry falls back to the id itself, so "Foo" with no resource returns
            // "Foo". A null culture makes the lookup use CurrentUICulture.
            return ResourceManager.GetString(resourceId, culture) ?? resourceId;
        }
    }
}
