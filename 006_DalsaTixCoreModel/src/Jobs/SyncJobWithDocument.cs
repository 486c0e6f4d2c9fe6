/*
 * Extends SyncJob with a document id, a folder id and one returned DocumentFields2. Its Initialize
 * makes ReturnedVariables and ReturnedDocumentField empty objects, both in the constructor and
 * before deserialization fills them.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Variables;
using System.Xml.Serialization;



namespace DalsaTix.Core.Model.Jobs
{
    /// <summary>
    /// RuntimeField2Collection is registered with both the data contract and the XML serializer, so
    /// instances of it can be serialized where a member's declared type is more general.
    /// </summary>
    [KnownType(typeof(RuntimeField2Collection))]
    [XmlInclude(typeof(RuntimeField2Collection))]
    [DataContract]
    public class SyncJobWithDocument : SyncJob
    {
        public SyncJobWithDocument()
        {
            Initialize();
        }

        [DataMember]
        public string DocumentId { get; set; }

        [DataMember]
        public string FolderId { get; set; }

        [DataMember]
        public DocumentFields2 ReturnedDocumentField { get; set; }

        private void Initialize()
        {
            ReturnedVariables = new VariableValueCollection();
            ReturnedDocumentField = new DocumentFields2(); 
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
