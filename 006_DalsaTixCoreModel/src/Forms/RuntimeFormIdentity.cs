/*
 * Pairs a form with the site it runs under, plus default-site and debug flags, as a data contract
 * with a culture-invariant text form.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Forms
{
    [DataContract]
    public class RuntimeFormIdentity
    {
        public RuntimeFormIdentity()
        {
            Initialize();
        }

        [DataMember]
        public SiteIdentity  SiteIdentity { get; set; }
            
        [DataMember]
        public FormIdentity FormIdentity { get; set; }

        [DataMember]
        public bool IsDefaultSite { get; set; }

        [DataMember]
        public bool IsDebug { get; set; }

        /// <summary>
        /// Formats with the invariant culture, and Convert.ToString yields an empty string for a
        /// null identity. IsDebug is left out, giving for example "FormIdentity:&lt;form&gt;,
        /// SiteIdentity:&lt;site&gt;, IsDefaultSite:True".
        /// </summary>
        public override string ToString()
        {
            return String.Format(CultureInfo.InvariantCulture, "FormIdentity:{0}, SiteIdentity:{1}, IsDefaultSite:{2}",
                Convert.ToString(FormIdentity, CultureInfo.InvariantCulture), Convert.ToString(SiteIdentity, CultureInfo.InvariantCulture), IsDefaultSite);
        }

        private void Initialize()
        {
            SiteIdentity = new SiteIdentity();
            FormIdentity = new FormIdentity();
            // IsDefaultSite starts true, and it stays true after deserializing a payload that
            // omits it.
            IsDefaultSite = true;
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
