using System.Runtime.Serialization;
using DalsaTix.Core.Model.Jobs;

namespace DalsaTix.Core.Model.DocumentSet
{
    [DataContract]
    public class JobDocumentSetStatus
    {
        [DataMember]
        public bool Valid { get; set; }

        [DataMember]
        public string Comment { get; set; }

        [DataMember]
        public JobDocumentCollection JobDocuments { get; set; }

        [DataMember]
        public JobDocumentRuleCollection Rules { get; set; }

        [DataMember]
        public string DocumentRulesStatus { get; set; }
    }
}
