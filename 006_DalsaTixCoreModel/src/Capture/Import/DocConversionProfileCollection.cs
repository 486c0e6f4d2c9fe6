/*
 * Holds document conversion profiles and looks them up by identity. Lookup prefers the identity's
 * Id and falls back to its Name only when the Id is empty. The add methods skip any profile whose
 * Id is already present, so a merged collection keeps at most one entry per exact Id.
 */
using System;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture.Import
{
    [CollectionDataContract]
    public class DocConversionProfileCollection : BaseCollection<DocumentConversionProfile>
    {
        /// <summary>
        /// Returns the first profile whose Id matches, ignoring case, or whose Name matches when
        /// the requested Id is empty. Returns null for a null identity or when both Id and Name are
        /// empty.
        /// </summary>
        public DocumentConversionProfile Find(DocumentConversionProfileIdentity profileIdentity)
        {
            if (profileIdentity != null && !string.IsNullOrEmpty(profileIdentity.Id))
            {
                foreach (DocumentConversionProfile profile in this)
                {
                    if (profile != null && profile.Identity != null && string.Compare(profile.Identity.Id, profileIdentity.Id, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        return profile;
                    }
                }
            }
            else if (profileIdentity != null && !string.IsNullOrEmpty(profileIdentity.Name))
            {
                foreach (DocumentConversionProfile profile in this)
                {
                    if (profile != null && profile.Identity != null && string.Compare(profile.Identity.Name, profileIdentity.Name, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        return profile;
                    }
                }
            }
            return null;
        }

        public void AddUniqueProfile(DocumentConversionProfile profile)
        {
            // This predicate compares Ids with ==, which is ordinal and case-sensitive, unlike
            // Find(identity) above. Profiles with Ids "A1" and "a1" are therefore both kept.
            if (Find(tempProfile => tempProfile.Identity.Id == profile.Identity.Id) == null)
            {
                Add(profile);
            }
        }

        public void AddUniqueRange(DocConversionProfileCollection profiles)
        {
            // A null or empty source leaves this collection unchanged.
            if (profiles != null && profiles.Count > 0)
            {
                foreach (var item in profiles)
                {
                    AddUniqueProfile(item);
                }
            }
        }
    }
}
