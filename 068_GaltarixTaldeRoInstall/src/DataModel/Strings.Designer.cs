namespace Galtarix.TaldeRo.Install.DataModel {
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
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
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Galtarix.TaldeRo.Install.DataModel.Strings", typeof(Strings).Assembly);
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
        
        /// <summary>
        ///   Looks up a localized string similar to Version.
        /// </summary>
        internal static string VERSION {
            get {
                return ResourceManager.GetString("VERSION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fix pack uninstall.
        /// </summary>
        internal static string SERVICEPACK_UNINSTALL {
            get {
                return ResourceManager.GetString("SERVICEPACK_UNINSTALL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The hotfix is not compatible with the installed version..
        /// </summary>
        internal static string NOT_COMPATIBLE_HOTFIX {
            get {
                return ResourceManager.GetString("NOT_COMPATIBLE_HOTFIX", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error copying the create licence script for the upgrade: .
        /// </summary>
        internal static string ERROR_COPYING_CREATE_LICENSE_SCRIPT_UPGRADE {
            get {
                return ResourceManager.GetString("ERROR_COPYING_CREATE_LICENSE_SCRIPT_UPGRADE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Number of users: .
        /// </summary>
        internal static string NO_OF_USERS {
            get {
                return ResourceManager.GetString("NO_OF_USERS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Validity period: .
        /// </summary>
        internal static string VALIDITY_PERIOD {
            get {
                return ResourceManager.GetString("VALIDITY_PERIOD", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Never expires.
        /// </summary>
        internal static string NEVER_EXPIRES {
            get {
                return ResourceManager.GetString("NEVER_EXPIRES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Unlimited users.
        /// </summary>
        internal static string UNLIMITED_USERS {
            get {
                return ResourceManager.GetString("UNLIMITED_USERS", resourceCulture);
            }
        }
    }
}
