/*
 * A serializable list of AzureAISearchIndex entries, marked as a collection data contract so it
 * serializes as a plain list.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Integration.RagAI
{
    [CollectionDataContract]
    public class AzureAISearchIndexCollection : List<AzureAISearchIndex>
    {
        #region Constructors

        public AzureAISearchIndexCollection() : base() { }

        #endregion
    }
}
