/*
 * Pairs a form's XML text with its FormIdentity for data-contract transfer. The constructor sets
 * both to non-null values, which ExportedFormCollection relies on when it compares
 * FormIdentity.Id.
 */
using System.Runtime.Serialization;

using System.ServiceModel;
using Agility.Common.Validation;

namespace DalsaTix.Core.Model.Forms
{
    [DataContract]
    public class ExportedForm
    {
        public ExportedForm()
        {
            this.Xml = string.Empty;
            this.FormIdentity = new FormIdentity();
        }
       
        [DataMember]
        public string Xml
        {
            get;
            set;
        }

        [DataMember]
        public FormIdentity FormIdentity
        {
            get;
            set;
        }
    }
}
