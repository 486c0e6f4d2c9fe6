using System.Runtime.Serialization;
using DalsaTix.Core.Model.Jobs;

namespace DalsaTix.Core.Model.DocumentSet
{
    [DataContract]
    public class JobDocumentSet
    {
        [DataMember]
        public bool Valid { get; set; }

        [DataMember]
        public string Comment { get; set; }

        [DataMember]
        public JobDocumentCollection JobDocuments { get; set; }

        [DataMember]
        public string DocumentRulesStatus { get; set; }
    }
}
