namespace ToolResources {
    using System;
    using System.Globalization;
    using System.Linq;
    using System.Reflection;

    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    public static class PropertyNames {
        
        private static global::System.Resources.ResourceManager resourceManager;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceManager, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ToolResources.PropertyNames", typeof(PropertyNames).Assembly);
                    resourceManager = temp;
                    resourceCulture = null;
                }
                return resourceManager;
            }
        }
                
        public static string CurrentConsumptionIO {
            get {
                return ResourceManager.GetString("CurrentConsumptionIO", resourceCulture);
            }
        }
        
        public static string CurrentConsumptionLogic {
            get {
                return ResourceManager.GetString("CurrentConsumptionLogic", resourceCulture);
            }
        }
        
        public static string Price {
            get {
                return ResourceManager.GetString("Price", resourceCulture);
            }
        }
                
        public static string Width {
            get {
                return ResourceManager.GetString("Width", resourceCulture);
            }
        }
        
        public static string Weight {
            get {
                return ResourceManager.GetString("Weight", resourceCulture);
            }
        }
        
        public static string Icon {
            get {
                return ResourceManager.GetString("Icon", resourceCulture);
            }
        }
                
        public static string SignalGroupIdentifier_ToolTip {
            get {
                return ResourceManager.GetString("SignalGroupIdentifier_ToolTip", resourceCulture);
            }
        }

        /// <summary>
        /// Returns a property name string.
        /// </summary>
        /// <param name="property">A <see cref="PropertyInfo"/> to obtain the
        /// <see cref="PropertyInfo.Name"/> from.</param>
        /// <returns>A string containing the property name or <see langword="null"/>.
        /// </returns>
        /// <remarks>
        /// This method uses the <see cref="CultureInfo.CurrentUICulture"/> property value
        /// to determine the current culture in which the resource was loaded.
        /// </remarks>
        public static string GetPropertyName(System.Reflection.PropertyInfo property)
            => GetPropertyName(property, resourceCulture);

        public static System.Collections.Generic.IEnumerable<(System.Globalization.CultureInfo culture, string value)> GetLocalizableName(System.Reflection.PropertyInfo property)
            => SupportedCultures.Cultures.Select(maybeCulture => (culture: maybeCulture, value: GetPropertyName(property, maybeCulture)));

        /// <summary>
        /// Returns a property name string for the specified culture.
        /// </summary>
        /// <param name="property">A <see cref="PropertyInfo"/> to obtain the
        /// <see cref="PropertyInfo.Name"/> from.</param>
        /// <param name="culture">The <see cref="CultureInfo"/> to use
        /// for the resource lookup.</param>
        /// <returns>A string containing the property name or <see langword="null"/>.
        /// </returns>
        /// <remarks>
        /// This method uses the culture passed in.
        /// </remarks>
        public static string GetPropertyName(System.Reflection.PropertyInfo property, System.Globalization.CultureInfo culture)
        {
            if (property is null)
            {
                throw new ArgumentNullException(nameof(property));
            }

            var displayNameAttribute = property.GetCustomAttribute<System.ComponentModel.DisplayNameAttribute>();
            var displayName = displayNameAttribute == null ? property.Name : displayNameAttribute.DisplayName.Split('@')[0];
            return string.IsNullOrEmpty(displayName)
                ? null
                : ResourceManager.GetString(displayName, culture) ?? displayName;
        }

        /// <summary>
        /// Returns a property name string.
        /// </summary>
        /// <param name="name">A property name.</param>
        /// <returns>A string containing the property name or <see langword="null"/>.
        /// </returns>
        /// <remarks>
        /// This method uses the <see cref="CultureInfo.CurrentUICulture"/> property value
        /// to determine the current culture in which the resource was loaded.
        /// </remarks>
        public static string GetPropertyName(string name)
            => GetPropertyName(name, resourceCulture);

        /// <summary>
        /// Returns a property name string for the specified culture.
        /// </summary>
        /// <param name="name">A property name.</param>
        /// <param name="culture">The <see cref="CultureInfo"/> to use
        /// for the resource lookup.</param>
        /// <returns>A string containing the property name or <see langword="null"/>.
        /// </returns>
        /// <remarks>
        /// This method uses the culture passed in.
        /// </remarks>
        public static string GetPropertyName(string name, System.Globalization.CultureInfo culture)
        {
            if (name is null)
            {
                throw new ArgumentNullException(nameof(name));
            }

                var displayName = name.Split('@')[0];

                return string.IsNullOrEmpty(displayName)
                             ? null
                             : ResourceManager.GetString(displayName, culture) ?? displayName;
        }

        public static bool TryGetPropertyToolTip(string resourceId, out string toolTip)
        {
            toolTip = ResourceManager.GetString(resourceId + "_ToolTip", resourceCulture);
            return toolTip != null;
        }
    }
}
