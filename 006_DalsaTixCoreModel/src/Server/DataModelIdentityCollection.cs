/*
 * Keeps data model identities unique by Id: AddUnique adds one item and AddUniqueData merges
 * another collection, each skipping any item whose Id is already present.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Server
{
    [CollectionDataContract]
    public class DataModelIdentityCollection : BaseCollection<DataModelIdentity>
    {
       
        public void AddUniqueData(DataModelIdentityCollection dataModelIdentityCollection)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("dataModelIdentityCollection", dataModelIdentityCollection);

            foreach (var item in dataModelIdentityCollection)
            {
                // Items added earlier in this loop count too, so repeats inside the source keep
                // only their first.
                if (this.Find(ep => ep.Id == item.Id) == null)
                {
                    this.Add(item);
                }
            }
        }

        public void AddUnique(DataModelIdentity dataModelIdentity)
        {
            if (this.Find(x => x.Id == dataModelIdentity.Id) == null)
            {
                this.Add(dataModelIdentity);
            }
        }
    }
}
