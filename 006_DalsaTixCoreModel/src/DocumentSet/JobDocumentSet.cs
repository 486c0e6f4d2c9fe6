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

        /// <summary>
        /// The job's documents grouped by document set document type.
        /// </summary>
        [DataMember]
        public JobDocumentSetDocTypeCollection JobDocuments { get; set; }

        [DataMember]
        public JobDocumentSetStatus DocumentRulesStatus { get; set; }

        /// <summary>
        /// Whether the documents may be edited: false for an archived job.
        /// </summary>
        [DataMember]
        public bool isEditable { get; set; }
    }
}
