using System.Runtime.Serialization;
using DalsaTix.Core.Model.Forms;

namespace DalsaTix.Core.Model.Server
{
    [DataContract]
    public class MappedForm
    {
        [DataMember]
        public FormIdentity TargetForm { get; set; }

        [DataMember]
        public string TargetUrl { get; set; }
    }
}
