/*
 * The result of checking a job's documents against the document set rules: validity, a comment,
 * the documents checked, each rule's result and a status text.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Jobs;

namespace DalsaTix.Core.Model.DocumentSet
{
    [DataContract]
    public class JobDocumentSetStatus
    {
        public JobDocumentSetStatus()
        {
            Initialize();
        }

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

        private void Initialize()
        {
            // The evaluation adds each rule's result to a new status's rules.
            Rules = new JobDocumentRuleCollection();
        }

        /// <summary>
        /// Runs before members are read, because the serializer skips the constructor; Rules is an
        /// empty collection when the data omits it, while JobDocuments has no default and can stay
        /// null.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
