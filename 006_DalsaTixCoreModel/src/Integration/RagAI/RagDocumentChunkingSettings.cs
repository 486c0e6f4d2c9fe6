/*
 * Data contract wrapping the Azure Document Intelligence chunking settings.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration.RagAI
{
    [DataContract]
    public class RagDocumentChunkingSettings
    {
        #region Properties

        [DataMember]
        public AzureRagDocumentChunkingSettings AzureRagDocumentChunkingSettings { get; set; }

        #endregion
    }
}
