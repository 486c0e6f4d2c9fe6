/*
 * Converts a user claim rule between its data-contract form and the core model, in both
 * directions. Strings are copied as they stand, while each nested identity and the group
 * collection is converted through its own conversion methods. A nested member that is null on the
 * source is skipped, so it stays null on a new target. ConvertFromCoreModel fills an existing
 * instance instead of building one, so skipped members keep whatever this object held before.
 */
namespace Agility.Sdk.Model.Authentication
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Authentication.UserClaimRule"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "UserClaimRule", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class UserClaimRule : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Authentication.UserClaimRule>
    {
        /// <summary>
        /// Gets or sets the rule name.
        /// </summary>
        [DataMember(Name = "RuleName", Order = 1, IsRequired = false)]
        public string RuleName { get; set; }

        /// <summary>
        /// Gets or sets the claim type.
        /// </summary>
        [DataMember(Name = "ClaimType", Order = 2, IsRequired = false)]
        public string ClaimType { get; set; }

        /// <summary>
        /// Gets or sets the claim value.
        /// </summary>
        [DataMember(Name = "ClaimValue", Order = 3, IsRequired = false)]
        public string ClaimValue { get; set; }

        /// <summary>
        /// Gets or sets the worker group.
        /// </summary>
        [DataMember(Name = "WorkerGroup", Order = 4, IsRequired = false)]
        public Agility.Sdk.Model.Resources.ResourceIdentity WorkerGroup { get; set; }

        /// <summary>
        /// Gets or sets the category.
        /// </summary>
        [DataMember(Name = "Category", Order = 5, IsRequired = false)]
        public Agility.Sdk.Model.Categories.CategoryIdentity Category { get; set; }

        /// <summary>
        /// Gets or sets the working category.
        /// </summary>
        [DataMember(Name = "WorkingCategory", Order = 6, IsRequired = false)]
        public Agility.Sdk.Model.Categories.CategoryIdentity WorkingCategory { get; set; }

        /// <summary>
        /// Gets or sets the groups.
        /// </summary>
        [DataMember(Name = "Groups", Order = 7, IsRequired = false)]
        public Agility.Sdk.Model.Resources.ResourceIdentityCollection Groups { get; set; }

        /// <summary>
        /// Holds data-contract members not known to this class, so they survive a deserialize and
        /// serialize round trip; neither conversion method copies it.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Authentication.UserClaimRule ConvertToCoreModel()
        {
            // Members not assigned below keep the core type's defaults.
            var coreModelObject = new DalsaTix.Core.Model.Authentication.UserClaimRule();
            coreModelObject.RuleName = this.RuleName;
            coreModelObject.ClaimType = this.ClaimType;
            coreModelObject.ClaimValue = this.ClaimValue;
            // Each nested member is converted only when set; calling ConvertToCoreModel on a null
            // member would throw a NullReferenceException, and a skipped member stays null on the
            // core object.
            if (this.WorkerGroup != null)
            {
                coreModelObject.WorkerGroup = this.WorkerGroup.ConvertToCoreModel();
            }
            if (this.Category != null)
            {
                coreModelObject.Category = this.Category.ConvertToCoreModel();
            }
            if (this.WorkingCategory != null)
            {
                coreModelObject.WorkingCategory = this.WorkingCategory.ConvertToCoreModel();
            }
            // ConvertCollectionToCoreModel writes into a collection it is handed instead of
            // returning one, so the core collection must be created first.
            if (this.Groups != null)
            {
                coreModelObject.Groups = new DalsaTix.Core.Model.Resources.ResourceIdentityCollection();
                this.Groups.ConvertCollectionToCoreModel(coreModelObject.Groups);
            }
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Authentication.UserClaimRule coreModelObject)
        {
            // The argument check runs before any member of this object is written.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.RuleName = coreModelObject.RuleName;
            this.ClaimType = coreModelObject.ClaimType;
            this.ClaimValue = coreModelObject.ClaimValue;
            // When the core member is null, this member is left untouched rather than cleared, so
            // a reused SDK object can keep an earlier value.
            if (coreModelObject.WorkerGroup != null)
            {
                // The SDK side fills objects in place, so an empty identity is made first and then
                // filled from the core member.
                this.WorkerGroup = new Agility.Sdk.Model.Resources.ResourceIdentity();
                this.WorkerGroup.ConvertFromCoreModel(coreModelObject.WorkerGroup);
            }
            if (coreModelObject.Category != null)
            {
                this.Category = new Agility.Sdk.Model.Categories.CategoryIdentity();
                this.Category.ConvertFromCoreModel(coreModelObject.Category);
            }
            if (coreModelObject.WorkingCategory != null)
            {
                this.WorkingCategory = new Agility.Sdk.Model.Categories.CategoryIdentity();
                this.WorkingCategory.ConvertFromCoreModel(coreModelObject.WorkingCategory);
            }
            // As for the single identities, a null core collection leaves this object's existing
            // Groups in place; otherwise a new collection replaces it.
            if (coreModelObject.Groups != null)
            {
                this.Groups = new Agility.Sdk.Model.Resources.ResourceIdentityCollection();
                this.Groups.ConvertFromCoreModel(coreModelObject.Groups);
            }
        }
    }
}
