/*
 * Serializable model of an embedded page form control. It holds display text, border, font, a URL
 * with a separate URL type string, and a mapped insight name and type. It has no logic beyond
 * choosing the control type at construction.
 */
using DalsaTix.Core.Model.Enumerations;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms.Controls
{
    [DataContract()]
    public class EmbeddedPageControl : FormControl
    {
        #region constructors
        public EmbeddedPageControl()
        {
            Initialize();
        }

        /// <summary>
        /// Only this path passes FormControlType.EmbeddedPage to the base, and it does not call
        /// Initialize.
        /// </summary>
        public EmbeddedPageControl(FormIdentity formIdentity)
            : base(formIdentity, FormControlType.EmbeddedPage)
        {
        }
        #endregion

        #region public properties

        [DataMember()]
        public string Text { get; set; }

        [DataMember()]
        public BorderStyle Border { get; set; }

        [DataMember()]
        public FontInfo Font { get; set; }

        [DataMember()]
        [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings", Justification = "We require this property")]
        public string Url { get; set; }

        [DataMember()]
        [SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings", Justification = "We require this property")]
        public string UrlType { get; set; }

        [DataMember()]
        public string MappedInsightName { get; set; }

        [DataMember()]
        public InsightItemType MappedInsightType { get; set; }

        #endregion


        #region methods
        #region deserialization
        private void Initialize()
        {
        }

        /// <summary>
        /// Runs before member values are assigned during data-contract deserialization, because
        /// constructors are not run on that path.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }
        #endregion
        #endregion
    }
}
