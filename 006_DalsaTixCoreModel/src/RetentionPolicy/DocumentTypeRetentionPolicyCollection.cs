using System;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.RetentionPolicy
{
    /// <summary>
    ///     DocumentTypeRetentionPolicyCollection
    /// </summary>
    [CollectionDataContract]
    public class DocumentTypeRetentionPolicyCollection : BaseCollection<DocumentTypeRetentionPolicy>
    {
        /// <summary>
        /// Add a Unique Item to the Collection, If DocumentTypeId already exists in the Collection do not add again
        /// </summary>
        /// <param name="documentTypeRetentionPolicy"></param>
        public void AddUnique(DocumentTypeRetentionPolicy documentTypeRetentionPolicy)
        {
            // A policy counts as a duplicate only when its DocumentTypeId matches, and a null id
            // matches another null id. The first entry added for an id wins and later ones are
            // dropped. A null argument throws.
            if(Find(x => x.DocumentTypeId == documentTypeRetentionPolicy.DocumentTypeId) == null)
            {
                Add(documentTypeRetentionPolicy);
            }
        }

        /// <summary>
        /// Add a Unique Range of Items to the Collection
        /// </summary>
        /// <param name="documentTypeRetentionPolicyCollection"></param>
        public void AddUniqueRange(DocumentTypeRetentionPolicyCollection documentTypeRetentionPolicyCollection)
        {
            // A null or empty source adds nothing. Duplicates inside the source are also dropped,
            // because each AddUnique check sees the items added before it.
            if(documentTypeRetentionPolicyCollection != null && documentTypeRetentionPolicyCollection.Count > 0)
            {
                foreach(var documentTypeRetentionPolicy in documentTypeRetentionPolicyCollection)                
                {
                    AddUnique(documentTypeRetentionPolicy);
                }
            }
        }
    }
}
