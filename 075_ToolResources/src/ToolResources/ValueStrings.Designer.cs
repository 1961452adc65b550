namespace ToolResources {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
    public static class ValueStrings {
        
        private static global::System.Resources.ResourceManager resourceManager;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceManager, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ToolResources.ValueStrings", typeof(ValueStrings).Assembly);
                    resourceManager = temp;
                    resourceCulture = null;
                }
                return resourceManager;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to dont care.
        /// </summary>
        public static string DontCare {
            get {
                return ResourceManager.GetString("DontCare");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ∞.
        /// </summary>
        public static string PositiveInfinity {
            get {
                return ResourceManager.GetString("PositiveInfinity");
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ∞.
        /// </summary>
        public static string NegativeInfinity {
            get {
                return ResourceManager.GetString("NegativeInfinity");
            }
        }

        /// <summary>
        ///   Lädt einen String für den angegebenen Wert, abhängig von der aktuellen Ui-Culture.
        ///   Sollte kein Eintrag in der Ressource-Datei für den übergebenen Wert gefunden werden, 
        ///   dann wird der übergebene Default-Wert zurück geliefert.
        /// </summary>
        /// <param name="value">Key, nach dem in der Ressource-Datei gesucht wird  wird</param>
        /// <param name="defaultValue">Defaultwert, falls kein Eintrag in der Ressource-Datei zu finden ist</param>
        /// <returns>den zu value in der Ressource-Datei, für die abhängige Ui-Culture hinterlegten Text oder defaultValue falls kein Eintrag gefunden</returns>
        public static string GetString(object value, string defaultValue) {
            if (value is null) {
                return null;
            }
            return GetString(value.ToString(), defaultValue);
        }

        /// <summary>
        ///   Lädt einen String für den angegebenen Wert, abhängig von der aktuellen Ui-Culture.
        ///   Sollte kein Eintrag in der Ressource-Datei für den übergebenen Wert gefunden werden, 
        ///   dann wird value, also ohne Übersetzung zurück geliefert.
        /// </summary>
        /// <param name="value">Key, nach dem in der Ressource-Datei gesucht wird  wird</param>
        /// <returns>den zu value in der Ressource-Datei, für die abhängige Ui-Culture hinterlegten Text, oder value bzw. string.Empty (wenn value == null)</returns>
        public static string GetString(object value) {
            if (value is null) {
                return string.Empty;
            }
            return GetString(value.ToString());
        }

        /// <summary>
        ///   Lädt einen String für den angegebenen Wert, in der angegebene Kultur.
        ///   Sollte kein Eintrag in der Ressource-Datei für den übergebenen Wert gefunden werden, 
        ///   dann wird value, also ohne Übersetzung zurück geliefert.
        /// </summary>
        /// <param name="value">Key, nach dem in der Ressource-Datei gesucht wird  wird</param>
        /// <param name="culture">Kultur, der der gewünschte Resource-String zugrunde liegt</param>
        /// <returns>den zu value in der Ressource-Datei, für der gegebenen Kultur hinterlegten Text oder value bzw. null (wenn value == null)</returns>
        public static string GetString(object value, global::System.Globalization.CultureInfo culture) {
            if (value is null) {
                return null;
            }
            return GetString(value.ToString(), culture);
        }

        /// <summary>
        ///   Lädt einen String für die angegebene Resource-Id.
        /// </summary>
        /// <param name="resourceId">Resource-Id</param>
        /// <returns>den zugehörigen lokalisierten Eintrag aus der Ressource-Datei oder resourceId wenn nicht gefunden</returns>
        public static string GetString(string resourceId) {
            if (string.IsNullOrEmpty(resourceId)) {
                return resourceId;
            }
            return ResourceManager.GetString(resourceId) ?? resourceId;
        }

        /// <summary>
        ///   Lädt einen String für den angegebenen Wert in der angegebenen Kultur.
        ///   Sollte kein Eintrag in der Ressource-Datei für den übergebenen Wert gefunden werden, 
        ///   dann wird value, also ohne Übersetzung zurück geliefert.
        /// </summary>
        /// <param name="resourceId">Key, nach dem in der Ressource-Datei gesucht wird  wird</param>
        /// <param name="culture">Kultur, der der gewünschte Resource-String zugrunde liegt</param>
        /// <returns>den zu value in der Ressource-Datei, für der gegebenen Kultur hinterlegten Text, oder value bzw. null (wenn value == null oder empty)</returns>
        public static string GetString(string resourceId, global::System.Globalization.CultureInfo culture) {
            if (string.IsNullOrWhiteSpace(resourceId)) {
                return resourceId;
            }
            return ResourceManager.GetString(resourceId, culture) ?? resourceId;
        }

        /// <summary>
        ///   Lädt einen String für die angegebene Resource-Id.
        ///   Sollte kein Eintrag in der Ressource-Datei für die übergebenen Resource-Id gefunden werden, 
        ///   dann wird der übergebene Default-Wert zurück geliefert.
        /// </summary>
        /// <param name="resourceId">Key, nach dem in der Ressource-Datei gesucht wird  wird</param>
        /// <param name="defaultValue">Defaultwert, falls kein Eintrag in der Ressource-Datei zu finden ist</param>
        /// <returns>den zu resourceId in der Ressource-Datei zugehörigen Eintrag oder defaultValue falls kein Eintrag gefunden</returns>
        public static string GetString(string resourceId, string defaultValue) {
            if (string.IsNullOrWhiteSpace(resourceId)) {
                return defaultValue;
            }
            return ResourceManager.GetString(resourceId, resourceCulture) ?? defaultValue;
        }

        /// <summary>
        ///   Lädt einen String für den angegebenen Wert in der angegebenen Kultur.
        ///   Sollte kein Eintrag in der Ressource-Datei für den übergebenen Wert ind er geg. Kultur gefunden werden, 
        ///   dann wird der übergebene Default-Wert zurück geliefert.
        /// </summary>
        /// <param name="resourceId">Key, nach dem in der Ressource-Datei gesucht wird</param>
        /// <param name="defaultValue">Defaultwert, falls kein Eintrag in der Ressource-Datei zu finden ist</param>
        /// <param name="culture">Kultur, der der gewünschte Resource-String zugrunde liegt</param>
        /// <returns>den zu value in der Ressource-Datei, für der gegebenen Kultur hinterlegten Text oder der übergebenen Defaultwert</returns>
        public static string GetString(string resourceId, string defaultValue, global::System.Globalization.CultureInfo culture) {
            if (string.IsNullOrWhiteSpace(resourceId)) {
                return defaultValue;
            }
            return ResourceManager.GetString(resourceId, culture) ?? defaultValue;
        }

        /// <summary>
        ///   Lädt einen String aus der Ressource-Datei, wenn in der Ressource-Datei unter der angegebenen Id ein Eintrag vorhanden ist,
        ///   gibt es true zurück, ansonsten false.
        /// </summary>
        public static bool TryGetString(object value, global::System.Globalization.CultureInfo culture, out string text) {
            text = value != null ? ResourceManager.GetString(value.ToString(), culture) : null;
            return text != null;
        }

        /// <summary>
        ///   Lädt einen String aus der Ressource-Datei, wenn in der Ressource-Datei unter der angegebenen Id ein Eintrag vorhanden ist,
        ///   gibt es true zurück, ansonsten false.
        /// </summary>
        public static bool TryGetString(object value, out string text) {
            text = value != null ? ResourceManager.GetString(value.ToString(), resourceCulture) : null;
            return text != null;
        }
    }
}
