using System.Runtime.Serialization;
using DalsaTix.Core.Model.Jobs;

namespace DalsaTix.Core.Model.DocumentSet
{
    [DataContract]
    public class JobDocumentSetDocType
    {
        [DataMember]
        public DocumentSetDocType DocumentSetDocType { get; set; }

        [DataMember]
        public JobDocumentCollection Documents { get; set; }
    }
}
