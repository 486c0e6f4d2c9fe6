/*
 * Data contract wrapping the Azure AI Search storage and embedding settings.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration.RagAI
{
    [DataContract]
    public class RagDocumentStorageSearchSettings
    {
        #region Properties

        [DataMember]
        public AzureRagDocumentStorageSearchSettings AzureRagDocumentStorageSearchSettings { get; set; }

        #endregion
    }
}
