namespace Galtarix.CEBPM.DataLayer.Imaging.Properties {
    using System;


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
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Galtarix.CEBPM.DataLayer.Imaging.Properties.Resources", typeof(Resources).Assembly);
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
        ///   Looks up a localized string similar to Image operation error..
        /// </summary>
        internal static string ImageOperationError {
            get {
                return ResourceManager.GetString("ImageOperationError", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The input stream should be seekable..
        /// </summary>
        internal static string InputStreamShouldBeSeekable {
            get {
                return ResourceManager.GetString("InputStreamShouldBeSeekable", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The compression settings do not fit the image format..
        /// </summary>
        internal static string InvalidCompressionSettings {
            get {
                return ResourceManager.GetString("InvalidCompressionSettings", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Invalid image dimensions..
        /// </summary>
        internal static string InvalidImageDimensions {
            get {
                return ResourceManager.GetString("InvalidImageDimensions", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The stream does not hold a valid image..
        /// </summary>
        internal static string InvalidImageStream {
            get {
                return ResourceManager.GetString("InvalidImageStream", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The JPEG quality must be between 0 and 100..
        /// </summary>
        internal static string InvalidJpegQuality {
            get {
                return ResourceManager.GetString("InvalidJpegQuality", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Invalid TIFF compression..
        /// </summary>
        internal static string InvalidTiffCompression {
            get {
                return ResourceManager.GetString("InvalidTiffCompression", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to JPEG quality can be set only for JPEG compression..
        /// </summary>
        internal static string JpegQualityIsIncompatibleWithCompression {
            get {
                return ResourceManager.GetString("JpegQualityIsIncompatibleWithCompression", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The multipage file has no pages..
        /// </summary>
        internal static string MultipageFileHaveNoPages {
            get {
                return ResourceManager.GetString("MultipageFileHaveNoPages", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The object is disposed..
        /// </summary>
        internal static string ObjectDisposedExceptionMessage {
            get {
                return ResourceManager.GetString("ObjectDisposedExceptionMessage", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Unsupported image format..
        /// </summary>
        internal static string UnsupportedImageFormat {
            get {
                return ResourceManager.GetString("UnsupportedImageFormat", resourceCulture);
            }
        }
    }
}
