/*
 * Keeps classification group identities unique by Id, whether they are added one at a time or from
 * another collection.
 */
using System.Diagnostics.CodeAnalysis;
using Agility.Common.Validation;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture
{
    /// <summary>
    /// Represents a list of Classification Group Identity
    /// </summary>
    [CollectionDataContract]
    public class ClassificationGroupIdentityCollection : BaseCollection<ClassificationGroupIdentity>
    {
        /// <summary>
        /// Matches on Id alone. Items added earlier in the loop count as existing, so an Id
        /// repeated in the input is added once and the first occurrence wins.
        /// </summary>
        public void AddUniqueData(ClassificationGroupIdentityCollection classificationGroupIdentityCollection)
        {
            ArgumentValidator.ValidateForNotNull("classificationGroupIdentityCollection", classificationGroupIdentityCollection);

            foreach (ClassificationGroupIdentity item in classificationGroupIdentityCollection)
            {
                if (Find(delegate (ClassificationGroupIdentity ep)
                {
                    return ep.Id == item.Id;
                }) == null)
                {
                    this.Add(item);
                }
            }
        }

        /// <summary>
        /// An identity whose Id is already present is ignored, so the instance added first stays in
        /// the list.
        /// </summary>
        public void AddUnique(ClassificationGroupIdentity classificationGroupIdentity)
        {
            if (Find(delegate (ClassificationGroupIdentity x)
            {
                return x.Id == classificationGroupIdentity.Id;
            }) == null)
            {
                Add(classificationGroupIdentity);
            }
        }
    }
}
