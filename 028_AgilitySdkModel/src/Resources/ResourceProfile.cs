/*
 * Carries a resource's profile details over the SDK data contract and turns them into a core
 * ResourceProfile. Conversion runs in one direction only. Nested identities and settings are
 * converted through their own ConvertToCoreModel, and only when present; plain values are copied
 * as they are.
 */
namespace Agility.Sdk.Model.Resources
{
    using System.Runtime.Serialization;

    /// <summary>
    /// The SDK form of the profile details of <see cref="DalsaTix.Core.Model.Resources.ResourceProfile"/>, as
    /// sent in the profile header; the picture and the session travel separately.
    /// </summary>
    [DataContract(Name = "ResourceProfile", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ResourceProfile : IExtensibleDataObject
    {
        /// <summary>
        /// Order fixes the element order on the wire. IsRequired false lets a message omit any
        /// member, which then keeps its default: null, or false for UseRecentList.
        /// </summary>
        [DataMember(Name = "Identity", Order = 1, IsRequired = false)]
        public ResourceIdentity Identity { get; set; }

        [DataMember(Name = "WorkingCategory", Order = 2, IsRequired = false)]
        public Agility.Sdk.Model.Categories.CategoryIdentity WorkingCategory { get; set; }

        [DataMember(Name = "DisplayName", Order = 3, IsRequired = false)]
        public string DisplayName { get; set; }

        [DataMember(Name = "ProfilePictureName", Order = 4, IsRequired = false)]
        public string ProfilePictureName { get; set; }

        [DataMember(Name = "UseRecentList", Order = 5, IsRequired = false)]
        public bool UseRecentList { get; set; }

        [DataMember(Name = "GitUserSettings", Order = 6, IsRequired = false)]
        public Agility.Sdk.Model.Server.GITUserSettings GitUserSettings { get; set; }

        /// <summary>
        /// The data contract serializer fills this on read, so members this contract does not know
        /// are written back out unchanged.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Builds the core profile; members left null here keep the core defaults.
        /// </summary>
        public DalsaTix.Core.Model.Resources.ResourceProfile ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Resources.ResourceProfile();
            // Each nested member is checked before converting, since calling ConvertToCoreModel on
            // a null member would throw.
            if (this.Identity != null)
            {
                coreModelObject.Identity = this.Identity.ConvertToCoreModel();
            }

            if (this.WorkingCategory != null)
            {
                coreModelObject.WorkingCategory = this.WorkingCategory.ConvertToCoreModel();
            }

            if (this.GitUserSettings != null)
            {
                coreModelObject.GitUserSettings = this.GitUserSettings.ConvertToCoreModel();
            }

            // The strings and the flag are copied directly, so null names stay null in the core
            // object.
            coreModelObject.DisplayName = this.DisplayName;
            coreModelObject.ProfilePictureName = this.ProfilePictureName;
            coreModelObject.UseRecentList = this.UseRecentList;
            return coreModelObject;
        }
    }
}
