using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Activities
{
    /// <summary>
    /// DataContract class for CustomServiceGroupIdentityCollection
    /// </summary>
    [CollectionDataContract]
    public class CustomServiceGroupIdentityCollection : BaseCollection<CustomServiceGroupIdentity>
    {
        /// <summary>
        /// Adds a unique CustomServiceGroupIdentity to the collection
        /// </summary>
        /// <param name="customServiceGroupIdentity">The CustomServiceGroup to be added</param>
        public void AddUnique(CustomServiceGroupIdentity customServiceGroupIdentity)
        {
            // check if CustomServiceGroupIdentity already exists based on id
            CustomServiceGroupIdentity existing = Find((x) => x.Id == customServiceGroupIdentity.Id);
            // Uniqueness is by Id only; an identity whose Id is already present is skipped without
            // notice, and two null Ids count as the same.
            if (existing == null)
            {
                // does not exist, so add it in
                this.Add(customServiceGroupIdentity);
            }
        }

        /// <summary>
        /// Adds a set of unique CustomServiceGroupIdentities to the collection
        /// </summary>
        /// <param name="customServiceGroupIdentityCollection">The CustomServiceGroupIdentity set to be added</param>
        public void AddUniqueRange(CustomServiceGroupIdentityCollection customServiceGroupIdentityCollection)
        {
            // A null or empty source is ignored; items in it are added one by one in order.
            if (customServiceGroupIdentityCollection != null && customServiceGroupIdentityCollection.Count > 0)
            {
                foreach (CustomServiceGroupIdentity customServiceIdentity in customServiceGroupIdentityCollection)
                {
                    AddUnique(customServiceIdentity);
                }
            }
        }
    }
}
