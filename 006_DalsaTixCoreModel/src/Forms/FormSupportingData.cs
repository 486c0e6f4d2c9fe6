/*
 * Data-contract carrier of the reference data a form needs alongside its definition: a base image
 * URL, currency codes, regular expressions, security tokens, layout, control settings, default
 * desktop and touch themes, and global session variables. The constructor is empty and no property
 * has an initializer, so each property starts as null or default.
 */
namespace DalsaTix.Core.Model.Forms
{
    using global::System.Diagnostics.CodeAnalysis;
    using global::System.Runtime.Serialization;
    using CurrencyCodes;
    using Enumerations;
    using Server;
    using Security;
    using Capture;
    using Variables;

    [DataContract]
    public class FormSupportingData
    {
        public FormSupportingData()
        {
        }

        /// <summary>
        /// Kept as a string rather than a Uri, with the CA1056 analysis warning suppressed.
        /// </summary>
        [DataMember]
        [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings", Justification = "Not Required")]
        public string BaseImageUrl { get; set; }

        [DataMember]
        public CurrencyCodeCollection CurrencyCodes { get; set; }

        [DataMember]
        public RegularExpressionCollection RegularExpressions { get; set; }

        [DataMember]
        public SecurityTokenCollection SecurityTokens { get; set; }

        [DataMember]
        public FormLayout FormLayout { get; set; }

        /// <summary>
        /// Declared optional explicitly, which is also the default for the other members; if the
        /// element is absent, the property stays null.
        /// </summary>
        [DataMember(IsRequired = false)]
        public FormControlSettings FormControlSettings { get; set; }

        [DataMember]
        public DesktopTheme DefaultDesktopTheme { get; set; }

        [DataMember]
        public TouchTheme DefaultTouchTheme { get; set; }

        [DataMember]
        public SessionVariableCollection GlobalVariables { get; set; }
    }
}
