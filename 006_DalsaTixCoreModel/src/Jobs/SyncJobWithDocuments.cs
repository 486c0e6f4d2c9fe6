/*
 * Subclass of SyncJobWithDocument that also holds a collection of returned document field sets and
 * can be turned back into the single-document form.
 */
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Variables;



namespace DalsaTix.Core.Model.Jobs
{
    [DataContract]
    public class SyncJobWithDocuments : SyncJobWithDocument
    {
        public SyncJobWithDocuments()
        {
            Initialize();
        }

        [DataMember]
        public DocumentFields2Collection ReturnedDocumentFields { get; set; }

        /// <summary>
        /// Builds a SyncJobWithDocument from the listed members only. ReturnedDocumentFields is not
        /// carried over, and any other SyncJob members keep the new object's defaults.
        /// </summary>
        public SyncJobWithDocument ConvertToSyncJobWithDocument()
        {
            return new SyncJobWithDocument()
            {
                DocumentId = this.DocumentId,
                FolderId = this.FolderId,
                JobIdentity = this.JobIdentity,
                ReturnedVariables = this.ReturnedVariables,
                ReturnedDocumentField = this.ReturnedDocumentField
            };
        }

        /// <summary>
        /// Separate from the base class's private Initialize, which the base constructor and base
        /// OnDeserializing run first. ReturnedDocumentField therefore keeps the base's empty
        /// instance, while this method adds the empty collection.
        /// </summary>
        private void Initialize()
        {
            ReturnedVariables = new VariableValueCollection();
            ReturnedDocumentFields = new DocumentFields2Collection();
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
