namespace DalsaTix.Core.Model.Resources
{
    using System;
    using System.Globalization;
    using System.Runtime.Serialization;
    using DalsaTix.Core.Model.Categories;

    /// <summary>
    /// The ResourcesIdentity class represents the ResourcesIdentity for ResourceSettings Class
    /// </summary>
    [DataContract]
    public class ResourcesIdentity
    {
        /// <summary>
        /// Gets or sets the CategoryIdentity of the ResourceSettings.
        /// </summary>
        [DataMember]
        public CategoryIdentity CategoryIdentity { get; set; }

        /// <summary>
        /// Gets or sets the ResourcesType of the ResourceSettings.
        /// </summary>
        [DataMember]
        public short ResourcesType { get; set; }

        /// <summary>
        /// Returns string representation of Resource Identity.
        /// </summary>
        /// <returns>The string representation of this object.</returns>
        public override string ToString()
        {
            // Convert.ToString returns an empty string for a null CategoryIdentity, so this never
            // throws when the category is unset; invariant culture keeps the number format the
            // same on every server.
            return string.Format(
                CultureInfo.InvariantCulture,
                "CategoryIdentity:{0}, ResourcesType:{1}",
                Convert.ToString(CategoryIdentity, CultureInfo.InvariantCulture),
                this.ResourcesType);
        }
    }
}
