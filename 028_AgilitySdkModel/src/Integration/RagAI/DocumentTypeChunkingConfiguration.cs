/*
 * Ties a document type identity to two chunking configurations, a default one and a word one, and
 * converts all three to and from the core model. Each nested member is converted by its own
 * conversion methods, with ChunkingConfiguration handling both chunking members. Each member is
 * skipped on its own when null, so any subset of them may be present.
 */
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Integration.RagAI
{
    [DataContract(Name = "DocumentTypeChunkingConfiguration", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class DocumentTypeChunkingConfiguration : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Integration.RagAI.DocumentTypeChunkingConfiguration>
    {
        #region DataMembers
        [DataMember(Name = "DocumentTypeIdentity", Order = 0, IsRequired = false)]
        public Sdk.Model.Capture.DocumentTypeIdentity DocumentTypeIdentity { get; set; }

        /// <summary>
        /// Both chunking members share the ChunkingConfiguration type and are converted the same
        /// way; only the member they are stored in tells them apart.
        /// </summary>
        [DataMember(Name = "DefaultChunkingConfiguration", Order = 1, IsRequired = false)]
        public ChunkingConfiguration DefaultChunkingConfiguration { get; set; }

        [DataMember(Name = "WordChunkingConfiguration", Order = 2, IsRequired = false)]
        public ChunkingConfiguration WordChunkingConfiguration { get; set; }

        #endregion
        #region IExtensibleDataObject Members
        public ExtensionDataObject ExtensionData { get; set; }


        #endregion

        #region ICoreModelConvertible Implementation
        public DalsaTix.Core.Model.Integration.RagAI.DocumentTypeChunkingConfiguration ConvertToCoreModel()
        {
            var docTypeChunkingSetting = new DalsaTix.Core.Model.Integration.RagAI.DocumentTypeChunkingConfiguration();

            // A null member leaves the matching core member unassigned, at whatever the core
            // constructor sets, rather than setting it explicitly.
            if (this.DocumentTypeIdentity != null)
                docTypeChunkingSetting.DocumentTypeIdentity = this.DocumentTypeIdentity.ConvertToCoreModel();
            if (this.DefaultChunkingConfiguration != null)
                docTypeChunkingSetting.DefaultChunkingConfiguration = this.DefaultChunkingConfiguration.ConvertToCoreModel();
            if (this.WordChunkingConfiguration != null)
                docTypeChunkingSetting.WordChunkingConfiguration = this.WordChunkingConfiguration.ConvertToCoreModel();

            return docTypeChunkingSetting;
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.RagAI.DocumentTypeChunkingConfiguration coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // A new SDK object is created for each non-null core member. A null core member keeps
            // this instance's previous value, so the inbound conversion never clears a property.
            if (coreModelObject.DocumentTypeIdentity != null)
            {
                this.DocumentTypeIdentity = new Sdk.Model.Capture.DocumentTypeIdentity();
                this.DocumentTypeIdentity.ConvertFromCoreModel(coreModelObject.DocumentTypeIdentity);
            }
            if (coreModelObject.DefaultChunkingConfiguration != null)
            {
                DefaultChunkingConfiguration = new ChunkingConfiguration();
                DefaultChunkingConfiguration.ConvertFromCoreModel(coreModelObject.DefaultChunkingConfiguration);
            }
            if (coreModelObject.WordChunkingConfiguration != null)
            {
                WordChunkingConfiguration = new ChunkingConfiguration();
                WordChunkingConfiguration.ConvertFromCoreModel(coreModelObject.WordChunkingConfiguration);
            }
        }
        #endregion
    }
}
