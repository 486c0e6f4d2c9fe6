/*
 * Pairs a document set document type with the job documents filed under it.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Jobs;

namespace DalsaTix.Core.Model.DocumentSet
{
    [DataContract]
    public class JobDocumentSetDocType
    {
        public JobDocumentSetDocType()
        {
            Initialize();
        }

        [DataMember]
        public DocumentSetDocType DocumentSetDocType { get; set; }

        [DataMember]
        public JobDocumentCollection Documents { get; set; }

        private void Initialize()
        {
            // The repository adds each document it reads to a new type's documents.
            Documents = new JobDocumentCollection();
        }

        /// <summary>
        /// DataContractSerializer does not run constructors, so this callback calls Initialize
        /// before members are read; Documents is then non-null even when the data leaves it out.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
