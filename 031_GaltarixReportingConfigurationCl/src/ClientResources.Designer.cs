namespace Galtarix.Reporting.Configuration.Client {
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class ClientResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal ClientResources() {
        }
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Galtarix.Reporting.Configuration.Client.ClientResources", typeof(ClientResources).Assembly);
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
        ///   Looks up a localized string similar to Reporting Client Configuration.
        /// </summary>
        internal static string AppCaption {
            get {
                return ResourceManager.GetString("AppCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The configuration {0} was deleted.
        /// </summary>
        internal static string ConfigurationDeleted {
            get {
                return ResourceManager.GetString("ConfigurationDeleted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The configuration {0} does not exist in {1}.
        /// </summary>
        internal static string ConfigurationNotExists {
            get {
                return ResourceManager.GetString("ConfigurationNotExists", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The directory {0} does not exist.
        /// </summary>
        internal static string DirectoryNotExists {
            get {
                return ResourceManager.GetString("DirectoryNotExists", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The file {0} does not exist.
        /// </summary>
        internal static string FileNotExists {
            get {
                return ResourceManager.GetString("FileNotExists", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invalid argument: {0}.
        /// </summary>
        internal static string InvalidArgument {
            get {
                return ResourceManager.GetString("InvalidArgument", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invalid value for the argument {0}.
        /// </summary>
        internal static string InvalidArgumentValue {
            get {
                return ResourceManager.GetString("InvalidArgumentValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The DELETE switch takes no value.
        /// </summary>
        internal static string InvalidDeleteSwitch {
            get {
                return ResourceManager.GetString("InvalidDeleteSwitch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invalid value for {0} in the INI file.
        /// </summary>
        internal static string InvalidINIValue {
            get {
                return ResourceManager.GetString("InvalidINIValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The SILENT switch takes no value.
        /// </summary>
        internal static string InvalidSilentSwitch {
            get {
                return ResourceManager.GetString("InvalidSilentSwitch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invalid combination of arguments.
        /// </summary>
        internal static string IvalidArgumentCombinations {
            get {
                return ResourceManager.GetString("IvalidArgumentCombinations", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The configuration in {0} was written by a newer version.
        /// </summary>
        internal static string NewerXMLVersion {
            get {
                return ResourceManager.GetString("NewerXMLVersion", resourceCulture);
            }
        }
    }
}
