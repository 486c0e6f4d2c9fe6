using System.Runtime.Serialization;
using DalsaTix.Core.Model.Forms;

namespace DalsaTix.Core.Model.Personas
{
    /// <summary>
    /// The landing page of a persona (PERSONA.LANDING_PAGE, stored as XML): the form it opens,
    /// or a URL where it has no form.
    /// </summary>
    [DataContract]
    public class LandingPageData
    {
        public LandingPageData()
        {
            this.Form = new FormIdentity();
        }

        /// <summary>The form the persona lands on.</summary>
        [DataMember]
        public FormIdentity Form { get; set; }

        /// <summary>The URL the persona lands on when no form is set.</summary>
        [DataMember]
        public string Url { get; set; }

        /// <summary>
        /// The form id to open, or the URL where no form is set; empty when neither is.
        /// </summary>
        public string GetTargetFormOrUrl()
        {
            if (this.Form != null && !string.IsNullOrEmpty(this.Form.Id))
            {
                return this.Form.Id;
            }

            return this.Url ?? string.Empty;
        }

        /// <summary>A landing page on a form, for callers that hold the form only.</summary>
        public static implicit operator LandingPageData(FormIdentity form)
        {
            return form == null ? null : new LandingPageData { Form = form };
        }

        /// <summary>The form of a landing page, for callers that take the form only.</summary>
        public static implicit operator FormIdentity(LandingPageData landingPage)
        {
            return landingPage == null ? null : landingPage.Form;
        }
    }
}
