/*
 * Data contract naming a RAG configuration, a search index and a field and value that identify
 * which documents to delete.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration.RagAI
{
    [DataContract]
    public class DeleteDocsRagActivitySettings
    {
        #region Properties

        [DataMember]
        public string AIRagConfigurationId { get; set; }
        
        [DataMember]
        public string AzureAISearchIndex { get; set; }

        [DataMember]
        public string IndexFieldId { get; set; }

        /// <summary>
        /// Declared dynamic, so the field value's type is known only at run time.
        /// </summary>
        [DataMember]
        public dynamic IndexFieldValue { get; set; }

        #endregion
    }
}
