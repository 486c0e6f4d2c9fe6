using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Activities
{
    /// <summary>
    /// DataContract class for CustomServiceIdentityCollection
    /// </summary>
    [CollectionDataContract]
    public class CustomServiceIdentityCollection : BaseCollection<CustomServiceIdentity>
    {
        /// <summary>
        /// Adds a unique custom service to the collection
        /// </summary>
        /// <param name="customServiceIdentity">The CustomService to be added</param>
        public void AddUnique(CustomServiceIdentity customServiceIdentity)
        {
            // check if customService already exists based on id
            CustomServiceIdentity existing = Find((x) => x.Id == customServiceIdentity.Id);
            // Uniqueness is by Id only; a duplicate keeps the first entry, and null Ids match each
            // other.
            if (existing == null)
            {
                // does not exist, so add it in
                this.Add(customServiceIdentity);
            }
        }

        /// <summary>
        /// Adds a set of unique CustomServices to the collection
        /// </summary>
        /// <param name="customServiceIdentityCollection">The CutomService set to be added</param>
        public void AddUniqueRange(CustomServiceIdentityCollection customServiceIdentityCollection)
        {
            // A null or empty source is ignored rather than rejected.
            if (customServiceIdentityCollection != null && customServiceIdentityCollection.Count > 0)
            {
                foreach (CustomServiceIdentity customServiceIdentity in customServiceIdentityCollection)
                {
                    AddUnique(customServiceIdentity);
                }
            }
        }
    }
}
