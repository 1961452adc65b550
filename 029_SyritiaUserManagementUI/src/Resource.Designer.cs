namespace Syritia.UserManagementUI {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resource {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resource() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Syritia.UserManagementUI.Resource", typeof(Resource).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The user &apos;{0}&apos; could not be created..
        /// </summary>
        internal static string ER_CreateUser {
            get {
                return ResourceManager.GetString("ER_CreateUser", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The file paths could not be saved in the configuration..
        /// </summary>
        internal static string ER_SavePaths {
            get {
                return ResourceManager.GetString("ER_SavePaths", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The expression of the right &apos;{0}&apos; could not be set: {1}.
        /// </summary>
        internal static string ER_SetRight {
            get {
                return ResourceManager.GetString("ER_SetRight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The user interface is locked by &apos;{0}&apos;. Enter the password to unlock it..
        /// </summary>
        internal static string MSG_Locked {
            get {
                return ResourceManager.GetString("MSG_Locked", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Change password.
        /// </summary>
        internal static string MSG_Title_ChangePW {
            get {
                return ResourceManager.GetString("MSG_Title_ChangePW", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to User interface locked.
        /// </summary>
        internal static string MSG_Title_Lock {
            get {
                return ResourceManager.GetString("MSG_Title_Lock", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Login.
        /// </summary>
        internal static string MSG_Title_Login {
            get {
                return ResourceManager.GetString("MSG_Title_Login", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New user.
        /// </summary>
        internal static string MSG_Title_NewUser {
            get {
                return ResourceManager.GetString("MSG_Title_NewUser", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Path administration.
        /// </summary>
        internal static string MSG_Title_PathAdministration {
            get {
                return ResourceManager.GetString("MSG_Title_PathAdministration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rights administration.
        /// </summary>
        internal static string MSG_Title_RightAdministration {
            get {
                return ResourceManager.GetString("MSG_Title_RightAdministration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to User properties.
        /// </summary>
        internal static string MSG_Title_UserProperties {
            get {
                return ResourceManager.GetString("MSG_Title_UserProperties", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Create user.
        /// </summary>
        internal static string MSG_TitleCreate {
            get {
                return ResourceManager.GetString("MSG_TitleCreate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove user.
        /// </summary>
        internal static string MSG_Ttile_Remove {
            get {
                return ResourceManager.GetString("MSG_Ttile_Remove", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The user name or the password is not correct..
        /// </summary>
        internal static string WA_LoginFailed {
            get {
                return ResourceManager.GetString("WA_LoginFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The old password is not correct..
        /// </summary>
        internal static string WA_PasswordVerification {
            get {
                return ResourceManager.GetString("WA_PasswordVerification", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Do you really want to remove the user &apos;{0}&apos;?.
        /// </summary>
        internal static string WA_Remove {
            get {
                return ResourceManager.GetString("WA_Remove", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Do you really want to remove the selected users?.
        /// </summary>
        internal static string WA_Removes {
            get {
                return ResourceManager.GetString("WA_Removes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The right &apos;{0}&apos; must be granted to at least one role; its expression stays unchanged..
        /// </summary>
        internal static string WA_RightWithoutRole {
            get {
                return ResourceManager.GetString("WA_RightWithoutRole", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The user &apos;{0}&apos; already exists..
        /// </summary>
        internal static string WA_UserExists {
            get {
                return ResourceManager.GetString("WA_UserExists", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enter a user name; it must not contain the character &apos;|&apos;..
        /// </summary>
        internal static string WA_UserNameInvalid {
            get {
                return ResourceManager.GetString("WA_UserNameInvalid", resourceCulture);
            }
        }
    }
}
