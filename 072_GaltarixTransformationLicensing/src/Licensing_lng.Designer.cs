namespace Galtarix.Transformation.Licensing
{
    using System.Reflection;

    /// <summary>
    ///   Eine stark typisierte Ressourcenklasse zum Nachschlagen von lokalisierten Zeichenfolgen usw.
    /// </summary>
    // Diese Klasse wurde von der StronglyTypedResourceBuilder automatisch generiert
    // -Klasse über ein Tool wie ResGen oder Visual Studio automatisch generiert.
    // Um einen Member hinzuzufügen oder zu entfernen, bearbeiten Sie die .ResX-Datei und führen dann ResGen
    // mit der Option /str erneut aus, oder Sie erstellen Ihr VS-Projekt neu.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCode()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Licensing_lng
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Licensing_lng()
        {
        }

        /// <summary>
        ///   Gibt die zwischengespeicherte ResourceManager-Instanz zurück, die von dieser Klasse verwendet wird.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if ((resourceMan == null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Galtarix.Transformation.Licensing.Licensing_lng", typeof(Licensing_lng).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        /// <summary>
        ///   Überschreibt die CurrentUICulture-Eigenschaft für alle
        ///   Ressourcenzuordnungen mit dieser stark typisierten Ressourcenklasse.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Color Processing license missing.Color Processing functions like deskewing, removing of lines and specs will get invalid output. ähnelt.
        /// </summary>
        internal static string ErrorColorProcLic
        {
            get
            {
                return ResourceManager.GetString("ErrorColorProcLic", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Virtual-Module - FineReader license missing.Virtual-Module-FineReaderadapter classes will get invalid output. ähnelt.
        /// </summary>
        internal static string ErrorFRLic
        {
            get
            {
                return ResourceManager.GetString("ErrorFRLic", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Image license missing.Image RePro functions will get an invalid output. ähnelt.
        /// </summary>
        internal static string ErrorImageLic
        {
            get
            {
                return ResourceManager.GetString("ErrorImageLic", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Page-Recognition license missing.Page-Based OCR/Cursive/Form Colon/Form Brick calls will get invalid output. ähnelt.
        /// </summary>
        internal static string ErrorPageRecogLic
        {
            get
            {
                return ResourceManager.GetString("ErrorPageRecogLic", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Document-Separation license missing.SetDocumentSeparationPage() will get invalid output. ähnelt.
        /// </summary>
        internal static string ErrorProjectLic
        {
            get
            {
                return ResourceManager.GetString("ErrorProjectLic", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die XDocuments license missing.XDoc functions will get an invalid output. ähnelt.
        /// </summary>
        internal static string ErrorRecSearchLic
        {
            get
            {
                return ResourceManager.GetString("ErrorRecSearchLic", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Data-Extraction license missing.Data extraction functions will get an invalid output. ähnelt.
        /// </summary>
        internal static string ErrorXDocLic
        {
            get
            {
                return ResourceManager.GetString("ErrorXDocLic", resourceCulture);
            }
        }

        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Zone-Recognition license missing.Zone-Based OCR/Cursive/Handprint calls will get invalid output. ähnelt.
        /// </summary>
        internal static string ErrorZoneRecogLic
        {
            get
            {
                return ResourceManager.GetString("ErrorZoneRecogLic", resourceCulture);
            }
        }
    }
}
