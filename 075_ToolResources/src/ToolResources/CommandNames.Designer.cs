using System;

namespace ToolResources {
    using System.Reflection;
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
    public static class CommandNames {
        
        private static global::System.Resources.ResourceManager resourceManager;

        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceManager, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ToolResources.MenuStrings", typeof(CommandNames).Assembly);
                    resourceManager = temp;
                }
                return resourceManager;
            }
        }

        /// <summary>
        ///   Lädt einen String für die angegebene Resource-Id.
        /// </summary>
        /// <param name="resourceId">Resource-Id</param>
        /// <returns>den zugehörigen lokalisierten Eintrag aus der Ressource-Datei oder resourceId wenn nicht gefunden</returns>
        public static string GetString(string resourceId) {
            return ResourceManager.GetString(resourceId) ?? resourceId;
        }

        /// <summary>
        ///   Lädt und formatiert einen String für die angegebene Resource-Id.
        /// </summary>
        /// <param name="resourceId">Resource-Id</param>
        /// <param name="args">Argumente</param>
        /// <returns>den nach den angegebenen args formatierten, zugehörigen lokalisierten Eintrag aus der Ressource-Datei oder resourceId wenn nicht gefunden</returns>
        public static string GetString(string resourceId, params object[] args) {
            return string.Format(global::System.Globalization.CultureInfo.CurrentUICulture, ResourceManager.GetString(resourceId) ?? resourceId, args);
        }

        /// <summary>
        ///   Lädt einen String für die angegebene Resource-Id in der angegebenen Kultur.
        /// </summary>
        /// <param name="resourceId">Resource-Id</param>
        /// <param name="culture">Kultur, der der gewünschte Resource-String zugrunde liegt</param>
        /// <returns>den lokalisierten Eintrag aus der Ressource-Datei für die angegebene Kultur wenn vorhanden;  ansonsten resourceId</returns>
        public static string GetString(string resourceId, global::System.Globalization.CultureInfo culture) {
            return ResourceManager.GetString(resourceId, culture) ?? resourceId;
        }
    }
}
