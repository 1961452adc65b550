namespace Syritia.Views {
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Strings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Strings() {
        }
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Syritia.Views.Strings", typeof(Strings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string AllFiles {
            get {
                return ResourceManager.GetString("AllFiles", resourceCulture);
            }
        }
        
        internal static string CSVFiles {
            get {
                return ResourceManager.GetString("CSVFiles", resourceCulture);
            }
        }
        
        internal static string JumpTargetNotFound {
            get {
                return ResourceManager.GetString("JumpTargetNotFound", resourceCulture);
            }
        }
        
        internal static string NoMessageTextAvailable {
            get {
                return ResourceManager.GetString("NoMessageTextAvailable", resourceCulture);
            }
        }
        
        internal static string SeverityError {
            get {
                return ResourceManager.GetString("SeverityError", resourceCulture);
            }
        }
        
        internal static string SeverityInformation {
            get {
                return ResourceManager.GetString("SeverityInformation", resourceCulture);
            }
        }
        
        internal static string SeverityWarning {
            get {
                return ResourceManager.GetString("SeverityWarning", resourceCulture);
            }
        }
        
        internal static string WrongFileExtension {
            get {
                return ResourceManager.GetString("WrongFileExtension", resourceCulture);
            }
        }
    }
}
