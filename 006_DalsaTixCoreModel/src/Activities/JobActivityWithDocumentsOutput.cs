/*
 * Job activity output that carries a document collection, which starts empty after construction
 * and also before deserialization fills in the members.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Capture;

namespace DalsaTix.Core.Model.Activities
{
    [DataContract]
    public class JobActivityWithDocumentsOutput : JobActivityOutput
    {
        public JobActivityWithDocumentsOutput()
        {
            Initialize();
        }

        /// <summary>
        /// Collection of output documents
        /// </summary>
        [DataMember]
        public RuntimeDocumentCollection Documents { get; set; }

        private void Initialize()
        {
            Documents = new RuntimeDocumentCollection();
        }

        /// <summary>
        /// The serializer does not run constructors, so this hook is where the empty Documents
        /// collection is created.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
