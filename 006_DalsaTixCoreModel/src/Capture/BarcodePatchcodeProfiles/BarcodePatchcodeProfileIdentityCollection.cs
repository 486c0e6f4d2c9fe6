/*
 * Merges profile identities into this collection while keeping their Id values distinct, using
 * exact, case-sensitive string equality. AddUniqueData does this for a whole source collection;
 * AddUnique does it for one identity and also rejects a null or empty Id.
 */
namespace DalsaTix.Core.Model.Capture.BarcodePatchcodeProfiles
{
    using System.Runtime.Serialization;
    using Agility.Common.Validation;

    /// <summary>
    /// This represents Barcode/Patchcode Profile Identity Collection
    /// </summary>
    [CollectionDataContract]
    public class BarcodePatchcodeProfileIdentityCollection : BaseCollection<BarcodePatchcodeProfileIdentity>
    {
        /// <summary>
        /// Adding the Profiles into the collection
        /// </summary>
        /// <param name="barcodePatchcodeProfileIdentityCollection">Collection</param>
        public void AddUniqueData(BarcodePatchcodeProfileIdentityCollection barcodePatchcodeProfileIdentityCollection)
        {
            ArgumentValidator.ValidateForNotNull("barcodePatchcodeProfileIdentityCollection", barcodePatchcodeProfileIdentityCollection);

            foreach (BarcodePatchcodeProfileIdentity identity in barcodePatchcodeProfileIdentityCollection)
            {
                // This collection grows inside the loop, so duplicates within the source are
                // dropped too: source Ids "A", "A", "B" add only the first "A" and then "B".
                if (this.Find(ep => ep.Id == identity.Id) == null)
                {
                    this.Add(identity);
                }
            }
        }

        /// <summary>
        /// Add Unique Barcodepatchcode profile identity to collection 
        /// </summary>
        /// <param name="barcodePatchcodeProfileIdentity">barcodePatchcodeProfileIdentity</param>
        public void AddUnique(BarcodePatchcodeProfileIdentity barcodePatchcodeProfileIdentity)
        {
            // The Id check runs first, so empty-Id identities are never added here, unlike
            // AddUniqueData.
            if (!string.IsNullOrEmpty(barcodePatchcodeProfileIdentity.Id) &&
                this.Find(delegate (BarcodePatchcodeProfileIdentity x) { return x.Id == barcodePatchcodeProfileIdentity.Id; }) == null)
            {
                this.Add(barcodePatchcodeProfileIdentity);
            }
        }
    }
}
