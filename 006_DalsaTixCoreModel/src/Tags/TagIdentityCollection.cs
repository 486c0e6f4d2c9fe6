/*
 * Collection of tag identities whose AddUniqueData merges another collection, adding each tag
 * whose Name is not already present. The check also sees tags added earlier in the same loop, so a
 * name repeated inside the input is added once. Names are compared case-sensitively.
 */
#region namespaces

using System.Linq;
using System.Runtime.Serialization;
using Agility.Common.Validation;

#endregion

namespace DalsaTix.Core.Model.Tags
{
    [CollectionDataContract]
    public class TagIdentityCollection : BaseCollection<TagIdentity>
    {
        public void AddUniqueData(TagIdentityCollection tagIdentityCollection)
        {
            ArgumentValidator.ValidateForNotNull("tagIdentityCollection", tagIdentityCollection);
            foreach (TagIdentity tagIdentity in tagIdentityCollection)
            {
                if (!this.Any(item => item.Name == tagIdentity.Name))
                {
                    Add(tagIdentity);
                }
            }
        }
    }
}
