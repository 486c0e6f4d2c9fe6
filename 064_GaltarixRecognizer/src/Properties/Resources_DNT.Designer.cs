namespace Galtarix.Recognizer.Properties
{
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    internal class Resources_DNT
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources_DNT()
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
                    resourceMan = new global::System.Resources.ResourceManager("Galtarix.Recognizer.Properties.Resources_DNT", typeof(Resources_DNT).Assembly);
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
        ///   Looks up a localized string similar to {0} does not support the page recognizer interface.
        /// </summary>
        internal static string PageRecognizerInterfaceNotSupported
        {
            get
            {
                return ResourceManager.GetString("PageRecognizerInterfaceNotSupported", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to {0} does not support the zone recognizer interface.
        /// </summary>
        internal static string ZoneRecognizerInterfaceNotSupported
        {
            get
            {
                return ResourceManager.GetString("ZoneRecognizerInterfaceNotSupported", resourceCulture);
            }
        }
    }
}
