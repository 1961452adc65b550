namespace ToolResources {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
    public static class UnitStrings {
        
        private static global::System.Resources.ResourceManager resourceManager;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceManager, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ToolResources.UnitStrings", typeof(UnitStrings).Assembly);
                    resourceManager = temp;
                    resourceCulture = null;
                }
                return resourceManager;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Layout Unit.
        /// </summary>
        public static string PrintLayoutUnit {
            get {
                return ResourceManager.GetString("PrintLayoutUnit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Length.
        /// </summary>
        public static string LengthUnit {
            get {
                return ResourceManager.GetString("LengthUnit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Weight.
        /// </summary>
        public static string WeightUnit {
            get {
                return ResourceManager.GetString("WeightUnit", resourceCulture);
            }
        }

        public static string CurrentUnit {
            get {
                return ResourceManager.GetString("CurrentUnit", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Pieces.
        /// </summary>
        public static string Pieces {
            get {
                return ResourceManager.GetString("Pieces", resourceCulture);
            }
        }
        
        
        /// <summary>
        ///  Lädt einen String für die angegebene Resource-Id.
        /// </summary>
        /// <param name="resourceId">Resource-Id</param>
        /// <returns>den zugehörigen lokalisierten Eintrag aus der Ressource-Datei oder resourceId wenn nicht gefunden</returns>
        public static string GetString(string resourceId) {
            if (string.IsNullOrEmpty(resourceId)) {
                return null;
            }
            return ResourceManager.GetString(resourceId, resourceCulture) ?? resourceId;
        }
    }
}
