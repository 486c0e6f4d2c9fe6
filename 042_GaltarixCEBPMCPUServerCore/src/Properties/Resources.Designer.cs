namespace Galtarix.CEBPM.CPUServer.Core.Properties
{
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources()
        {
        }

        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    resourceMan = new global::System.Resources.ResourceManager("Galtarix.CEBPM.CPUServer.Core.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        internal static global::System.Globalization.CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        /// <summary>
        ///   Looks up a localized string similar to Cannot delete the cache directory: {0}.
        /// </summary>
        internal static string CacheDirDeleteError
        {
            get
            {
                return ResourceManager.GetString("CacheDirDeleteError", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Cannot create the cache directory..
        /// </summary>
        internal static string CreateCacheDirError
        {
            get
            {
                return ResourceManager.GetString("CreateCacheDirError", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Cannot download and unpack the project..
        /// </summary>
        internal static string PrjUnpackError
        {
            get
            {
                return ResourceManager.GetString("PrjUnpackError", resourceCulture);
            }
        }
    }
}
