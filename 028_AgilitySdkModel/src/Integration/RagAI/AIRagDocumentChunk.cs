/*
 * Carries one retrieved document chunk across the service boundary as a data contract and maps it
 * to and from the core model chunk type. Seven string identifiers and a nested coordinates object
 * are copied field by field in both directions. The coordinates are converted through
 * DocumentChunkCoordinates' own conversion methods, and only when they are present. Unknown
 * elements received on the wire are kept in ExtensionData so they survive a round trip.
 */
using System.Runtime.Serialization;
using System.ServiceModel;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Integration.RagAI
{
    /// <summary>
    /// Order fixes the element sequence the DataContractSerializer writes. IsRequired = false on
    /// every member lets a message omit any of them, which leaves the property at its default (null
    /// for these strings).
    /// </summary>
    [DataContract(Name = "AIRagDocumentChunk", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class AIRagDocumentChunk : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Integration.RagAI.AIRagDocumentChunk>
    {
        #region DataMembers
        [DataMember(Name = "UniqueId", Order = 0, IsRequired = false)]
        public string UniqueId { get; set; }

        [DataMember(Name = "CaseId", Order = 1, IsRequired = false)]
        public string CaseId { get; set; }

        [DataMember(Name = "CaseRef", Order = 2, IsRequired = false)]
        public string CaseRef { get; set; }

        [DataMember(Name = "JobId", Order = 3, IsRequired = false)]
        public string JobId { get; set; }

        [DataMember(Name = "DocumentId", Order = 4, IsRequired = false)]
        public string DocumentId { get; set; }

        [DataMember(Name = "DocumentName", Order = 5, IsRequired = false)]
        public string DocumentName { get; set; }

        [DataMember(Name = "Coordinates", Order = 6, IsRequired = false)]
        public DocumentChunkCoordinates Coordinates { get; set; }

        [DataMember(Name = "DocumentReference", Order = 7, IsRequired = false)]
        public string DocumentReference { get; set; }

        #endregion
        #region IExtensibleDataObject Members
        public ExtensionDataObject ExtensionData { get; set; }
        #endregion

        public DalsaTix.Core.Model.Integration.RagAI.AIRagDocumentChunk ConvertToCoreModel()
        {
            var chunk = new DalsaTix.Core.Model.Integration.RagAI.AIRagDocumentChunk();
            chunk.UniqueId = UniqueId;
            chunk.CaseId = CaseId;
            chunk.CaseRef = CaseRef;
            chunk.JobId = JobId;
            chunk.DocumentId = DocumentId;
            chunk.DocumentName = DocumentName;
            // When Coordinates is null, the core chunk's Coordinates is not assigned, so it keeps
            // whatever the core type's constructor gives it.
            if (Coordinates != null)
                chunk.Coordinates = Coordinates.ConvertToCoreModel();
            chunk.DocumentReference = DocumentReference;
            return chunk;
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.RagAI.AIRagDocumentChunk coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            UniqueId = coreModelObject.UniqueId;
            CaseId = coreModelObject.CaseId;
            CaseRef = coreModelObject.CaseRef;
            JobId = coreModelObject.JobId;
            DocumentId = coreModelObject.DocumentId;
            DocumentName = coreModelObject.DocumentName;
            // A null core Coordinates leaves this instance's current Coordinates untouched rather
            // than clearing it, so a reused instance can carry over an earlier value.
            if (coreModelObject.Coordinates != null)
            {
                Coordinates = new DocumentChunkCoordinates();
                Coordinates.ConvertFromCoreModel(coreModelObject.Coordinates);
            }
            DocumentReference = coreModelObject.DocumentReference;
        }
    }
}
