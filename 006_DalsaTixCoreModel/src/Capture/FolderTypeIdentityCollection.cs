/*
 * Holds folder type identities and adds a new one only when no stored identity has the same Id,
 * either singly through AddUnique or from another collection through AddUniqueData.
 */
using System.Runtime.Serialization;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Interfaces.Services;
using Agility.Common.Validation;

namespace DalsaTix.Core.Model.Capture
{
     [CollectionDataContract]
    public class FolderTypeIdentityCollection : BaseCollection<FolderTypeIdentity>
    {
        public void AddUnique(FolderTypeIdentity folderTypeIdentity)
        {
            // An existing identity with a matching Id leaves the collection unchanged, so the
            // first one stored for an Id is kept.
            FolderTypeIdentity tempFolderTypeIdentity = this.Find(x => x.Id == folderTypeIdentity.Id);
            if (tempFolderTypeIdentity == null)
            {
                this.Add(folderTypeIdentity);
            }
        }   

        public void AddUniqueData (FolderTypeIdentityCollection folderTypeIdentityCollection)
        {
            // A null source is rejected by the validator. Each incoming identity is checked
            // against the items already added, so duplicates within the source keep only their
            // first occurrence.
            ArgumentValidator.ValidateForNotNull("folderTypeIdentityCollection", folderTypeIdentityCollection);
            foreach (FolderTypeIdentity identity in folderTypeIdentityCollection)
            {
                FolderTypeIdentity tempFolderTypeIdentity = this.Find(ep => ep.Id == identity.Id);
                if (tempFolderTypeIdentity == null)
                {
                    this.Add(identity);
                }
            }
        }
    }
}
