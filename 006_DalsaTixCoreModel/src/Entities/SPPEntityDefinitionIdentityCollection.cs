namespace DalsaTix.Core.Model.Entities
{
    using Agility.Common.Validation;
    using DalsaTix.Common;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;

    [CollectionDataContract]
    public class SPPEntityDefinitionIdentityCollection : BaseCollection<SPPEntityDefinitionIdentity>
    {
        /// <summary>
        /// Adds each item whose ID is not already present; items are compared by ID only, not by
        /// other fields.
        /// </summary>
        public void AddUniqueRange(SPPEntityDefinitionIdentityCollection sppEntityDefinitionCollection)
        {
            ArgumentValidator.ValidateForNotNull("sppEntityDefinitionCollection", sppEntityDefinitionCollection);
            // Duplicates inside the argument are also dropped, since each added item is seen by
            // later checks.
            foreach (SPPEntityDefinitionIdentity item in sppEntityDefinitionCollection)
            {
                if (this.Find(ep => ep.ID == item.ID) == null)
                {
                    this.Add(item);
                }
            }
        }

        /// <summary>
        /// Adds the identity only when no element has the same ID; otherwise the call does nothing.
        /// </summary>
        public void AddUniqueDefinitionIdentity(SPPEntityDefinitionIdentity sppEntityDefinitionIdentity)
        {
            ArgumentValidator.ValidateForNotNull("sppEntityDefinitionIdentity", sppEntityDefinitionIdentity);
            if (this.Find(ep => ep.ID == sppEntityDefinitionIdentity.ID) == null)
            {
                this.Add(sppEntityDefinitionIdentity);
            }
        }
    }
}
