using System;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Resources;

namespace DalsaTix.Core.Model.Personas
{
    /// <summary>
    /// A persona: a role a user can sign in as, with the form it lands on.
    /// </summary>
    [DataContract]
    public class Persona
    {
        public Persona()
        {
            this.Identity = new PersonaIdentity();
            this.LandingPage = new LandingPageData();
        }

        [DataMember]
        public PersonaIdentity Identity { get; set; }

        [DataMember]
        public CategoryIdentity Category { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public LandingPageData LandingPage { get; set; }

        [DataMember]
        public DateTime LastModifiedDate { get; set; }

        [DataMember]
        public ResourceIdentity LastModifiedBy { get; set; }
    }
}
