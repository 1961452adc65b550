namespace Syritia.Properties {


    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Syritia.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string AddCatalogCommandDescription {
            get {
                return ResourceManager.GetString("AddCatalogCommandDescription", resourceCulture);
            }
        }
        
        internal static string AddCatalogCommandName {
            get {
                return ResourceManager.GetString("AddCatalogCommandName", resourceCulture);
            }
        }
        
        internal static string AddExemplarCommandName {
            get {
                return ResourceManager.GetString("AddExemplarCommandName", resourceCulture);
            }
        }
        
        internal static string AddingCatalogFailedProjectWithThisNameAlreadyExists {
            get {
                return ResourceManager.GetString("AddingCatalogFailedProjectWithThisNameAlreadyExists", resourceCulture);
            }
        }
        
        internal static string AddLexiconCommandDescription {
            get {
                return ResourceManager.GetString("AddLexiconCommandDescription", resourceCulture);
            }
        }
        
        internal static string AddLexiconCommandName {
            get {
                return ResourceManager.GetString("AddLexiconCommandName", resourceCulture);
            }
        }
        
        internal static string CreateCatalogCommandDescription {
            get {
                return ResourceManager.GetString("CreateCatalogCommandDescription", resourceCulture);
            }
        }
        
        internal static string CreateCatalogCommandName {
            get {
                return ResourceManager.GetString("CreateCatalogCommandName", resourceCulture);
            }
        }
        
        internal static global::System.Drawing.Icon Error {
            get {
                object obj = ResourceManager.GetObject("Error", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }
        
        internal static global::System.Drawing.Icon Information {
            get {
                object obj = ResourceManager.GetObject("Information", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }
        
        internal static string PreviousSolutionStateRestored {
            get {
                return ResourceManager.GetString("PreviousSolutionStateRestored", resourceCulture);
            }
        }
        
        internal static string ProjectOrCatalogNameAlreadyExists {
            get {
                return ResourceManager.GetString("ProjectOrCatalogNameAlreadyExists", resourceCulture);
            }
        }
        
        internal static string RemoveCatalogCommandName {
            get {
                return ResourceManager.GetString("RemoveCatalogCommandName", resourceCulture);
            }
        }
        
        internal static string SetCompositionCommandDescription {
            get {
                return ResourceManager.GetString("SetCompositionCommandDescription", resourceCulture);
            }
        }
        
        internal static string SetCompositionCommandName {
            get {
                return ResourceManager.GetString("SetCompositionCommandName", resourceCulture);
            }
        }
        
        internal static string SetPropertyCommandDescription {
            get {
                return ResourceManager.GetString("SetPropertyCommandDescription", resourceCulture);
            }
        }
        
        internal static string SetPropertyCommandName {
            get {
                return ResourceManager.GetString("SetPropertyCommandName", resourceCulture);
            }
        }
        
        internal static string SetSupplierCommandDescription {
            get {
                return ResourceManager.GetString("SetSupplierCommandDescription", resourceCulture);
            }
        }
        
        internal static string SetSupplierCommandName {
            get {
                return ResourceManager.GetString("SetSupplierCommandName", resourceCulture);
            }
        }
        
        internal static string SolutionCloseCommandName {
            get {
                return ResourceManager.GetString("SolutionCloseCommandName", resourceCulture);
            }
        }
        
        internal static string SolutionDeployCommandName {
            get {
                return ResourceManager.GetString("SolutionDeployCommandName", resourceCulture);
            }
        }
        
        internal static string SolutionOpenCommandDescription {
            get {
                return ResourceManager.GetString("SolutionOpenCommandDescription", resourceCulture);
            }
        }
        
        internal static string SolutionOpenCommandName {
            get {
                return ResourceManager.GetString("SolutionOpenCommandName", resourceCulture);
            }
        }
        
        internal static string SolutionSaveAsCommandName {
            get {
                return ResourceManager.GetString("SolutionSaveAsCommandName", resourceCulture);
            }
        }
        
        internal static string SolutionSaveCommandName {
            get {
                return ResourceManager.GetString("SolutionSaveCommandName", resourceCulture);
            }
        }
        
        internal static string UpdateCentralDirectory {
            get {
                return ResourceManager.GetString("UpdateCentralDirectory", resourceCulture);
            }
        }
        
        internal static string UpdateExemplarCommandName {
            get {
                return ResourceManager.GetString("UpdateExemplarCommandName", resourceCulture);
            }
        }
        
        internal static string UpdateZipFile {
            get {
                return ResourceManager.GetString("UpdateZipFile", resourceCulture);
            }
        }
        
        internal static global::System.Drawing.Icon Warning {
            get {
                object obj = ResourceManager.GetObject("Warning", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }
    }
}
