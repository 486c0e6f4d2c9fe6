namespace Galtarix.Recognizer.Properties
{
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class RecogProfileSettings_lng
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal RecogProfileSettings_lng()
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
                    resourceMan = new global::System.Resources.ResourceManager("Galtarix.Recognizer.Properties.RecogProfileSettings_lng", typeof(RecogProfileSettings_lng).Assembly);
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
        ///   Looks up a localized string similar to An instance of {0} could not be created.
        /// </summary>
        internal static string CreateInstanceFailed
        {
            get
            {
                return ResourceManager.GetString("CreateInstanceFailed", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The type {0} could not be found.
        /// </summary>
        internal static string GetTypeFailed
        {
            get
            {
                return ResourceManager.GetString("GetTypeFailed", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The assembly {0} could not be loaded.
        /// </summary>
        internal static string LoadFailed
        {
            get
            {
                return ResourceManager.GetString("LoadFailed", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to (none).
        /// </summary>
        internal static string NoFallbackProfile
        {
            get
            {
                return ResourceManager.GetString("NoFallbackProfile", resourceCulture);
            }
        }
    }
}
