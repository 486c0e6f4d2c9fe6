using System;
using System.Runtime.Serialization;
using CepmVariant = Galtarix.CEBPM.ThinClient.DocumentServices.VariantInfo;

namespace Galtarix.TaldeRo.DocumentServices.Api.Structures
{
    /// <summary>
    /// Variant identifier. Unique classification id for documents and folders.
    /// </summary>
    public class VariantInfo
    {
        /// <summary>
        /// Name of the variant
        /// </summary>
        [DataMember]
        public String Name { get; set; }

        /// <summary>
        /// Version of the variant
        /// </summary>
        [DataMember]
        public Double Version { get; set; }

        /// <summary>
        /// ID of the variant
        /// </summary>
        [DataMember]
        public String Id { get; set; }

        #region Overrides

        /// <summary>
        /// Checks if the given object is equal to the current variant object.
        /// </summary>
        /// <param name="obj"> The object to compare with </param>
        /// <returns> True if the given object is equal to the current variant object, False otherwise </returns>
        public override bool Equals(Object obj)
        {
            // A variant equals another variant or a data layer variant with the same name, id and
            // version; the comparison is not symmetric, as the other type's Equals is not shown.
            VariantInfo vInfoToCompare = obj as VariantInfo;
            if (vInfoToCompare != null)
            {
                // Version is a Double compared with ==, so versions must match exactly.
                return Name == vInfoToCompare.Name && Id == vInfoToCompare.Id && Version == vInfoToCompare.Version;
            }

            CepmVariant cepmVariant = obj as CepmVariant;
            return cepmVariant != null && Name == cepmVariant.Name && Id == cepmVariant.Id && Version == cepmVariant.Version;
        }

        /// <summary>
        /// Returns a unique hash code that is to be used when adding any instance of VariantInfo to
        /// a list of possible values or a hash table.
        /// </summary>
        public override int GetHashCode()
        {
            // XOR of the parts, with null parts skipped, stays consistent with Equals because
            // equal variants have equal name, id and version.
            int hash = 0;
            if (Name != null)
            {
                // Name and id are combined with XOR, so swapping equal strings between them gives
                // the same hash.
                hash ^= Name.GetHashCode();
            }
            if (Id != null)
            {
                hash ^= Id.GetHashCode();               
            }
            hash ^= Version.GetHashCode();
            return hash;
        }

        #endregion
    }
}
