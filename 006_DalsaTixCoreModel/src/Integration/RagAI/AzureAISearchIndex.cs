/*
 * Describes a search index by its name, vector dimension count and field list, for both
 * data-contract and [Serializable] serialization.
 */
using System;
using System.Runtime.Serialization;
namespace DalsaTix.Core.Model.Integration.RagAI
{
    #region AzureAISearchIndex

    [DataContract]
    [Serializable]
    public class AzureAISearchIndex
    {
        #region Constructors
        public AzureAISearchIndex()
        {
            // A new instance starts with an empty, non-null IndexFields collection. The
            // data-contract serializer skips constructors, so after deserialization the field list
            // is whatever the payload supplied.
            this.Initialize();
        }
        #endregion

        #region Public Properties
        [DataMember] public string Name { get; set; }
        [DataMember] public IndexFieldCollection IndexFields { get; set; }
        [DataMember] public int Dimensions { get; set; }
        #endregion

        #region Private Methods
        private void Initialize()
        {
            this.IndexFields = new IndexFieldCollection();
        }
        #endregion  
    }
    #endregion //AzureAISearchIndex
}
