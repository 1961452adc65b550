namespace Syritia.ObjectStore.Properties {
    using System;
    using System.Drawing;

    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources() {
        }

        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Syritia.ObjectStore.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static string FileTypeProject { get { return ResourceManager.GetString("FileTypeProject", resourceCulture); } }
        internal static string FileTypeCatalog { get { return ResourceManager.GetString("FileTypeCatalog", resourceCulture); } }
        internal static string FileTypeLexicon { get { return ResourceManager.GetString("FileTypeLexicon", resourceCulture); } }
        internal static string FileTypeDeployedProject { get { return ResourceManager.GetString("FileTypeDeployedProject", resourceCulture); } }
        internal static string FileTypeDeployedCatalog { get { return ResourceManager.GetString("FileTypeDeployedCatalog", resourceCulture); } }
        internal static string FileTypeDeployedLexicon { get { return ResourceManager.GetString("FileTypeDeployedLexicon", resourceCulture); } }
        internal static string FilterAllTypes { get { return ResourceManager.GetString("FilterAllTypes", resourceCulture); } }
        internal static string FilterAllTypesCatalog { get { return ResourceManager.GetString("FilterAllTypesCatalog", resourceCulture); } }
        internal static string FilterAllTypesLexicon { get { return ResourceManager.GetString("FilterAllTypesLexicon", resourceCulture); } }
        internal static string FilterAllTypesCatalogLexicon { get { return ResourceManager.GetString("FilterAllTypesCatalogLexicon", resourceCulture); } }
        internal static string FilterAllTypesProject { get { return ResourceManager.GetString("FilterAllTypesProject", resourceCulture); } }
        internal static string Filter { get { return ResourceManager.GetString("Filter", resourceCulture); } }
        internal static string FilterCatalog { get { return ResourceManager.GetString("FilterCatalog", resourceCulture); } }
        internal static string FilterLexicon { get { return ResourceManager.GetString("FilterLexicon", resourceCulture); } }
        internal static string FilterCatalogLexicon { get { return ResourceManager.GetString("FilterCatalogLexicon", resourceCulture); } }
        internal static string FilterProject { get { return ResourceManager.GetString("FilterProject", resourceCulture); } }
        internal static string ImageFileNotFound { get { return ResourceManager.GetString("ImageFileNotFound", resourceCulture); } }
        internal static string SolutionVersionException { get { return ResourceManager.GetString("SolutionVersionException", resourceCulture); } }

        /// <summary>
        ///   The image of an object type that has none of its own: a blank placeholder.
        /// </summary>
        internal static Bitmap Unknown {
            get { return ResourceManager.GetObject("Unknown", resourceCulture) as Bitmap ?? new Bitmap(16, 16); }
        }
    }
}
