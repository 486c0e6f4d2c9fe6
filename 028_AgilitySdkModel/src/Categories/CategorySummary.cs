/*
 * Maps a category summary between its serializable SDK form and the core model, in both
 * directions. ConvertToCoreModel builds a new core object, while ConvertFromCoreModel writes into
 * this instance. Nested identities and the child list are converted by their own types. A null
 * nested member is skipped rather than turned into an empty object. The child list holds
 * CategorySummary items, so each level of a category tree passes through this same type.
 */
namespace Agility.Sdk.Model.Categories
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Categories.CategorySummary"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "CategorySummary", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CategorySummary : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Categories.CategorySummary>
    {
        /// <summary>
        /// Gets or sets the identity.
        /// </summary>
        [DataMember(Name = "Identity", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.Categories.CategoryIdentity Identity { get; set; }

        /// <summary>
        /// Gets or sets the has children.
        /// </summary>
        [DataMember(Name = "HasChildren", Order = 2, IsRequired = false)]
        public bool HasChildren { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        [DataMember(Name = "Description", Order = 3, IsRequired = false)]
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the parent category.
        /// </summary>
        [DataMember(Name = "ParentCategory", Order = 4, IsRequired = false)]
        public Agility.Sdk.Model.Categories.CategoryIdentity ParentCategory { get; set; }

        /// <summary>
        /// Gets or sets the child categories.
        /// </summary>
        [DataMember(Name = "ChildCategories", Order = 5, IsRequired = false)]
        public Agility.Sdk.Model.Categories.CategorySummaryCollection ChildCategories { get; set; }

        /// <summary>
        /// Holds data-contract members this type does not declare, so the DataContractSerializer
        /// can carry them through when an object is read and written back.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Categories.CategorySummary ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Categories.CategorySummary();
            // When Identity is null, the core Identity keeps whatever value the core constructor
            // gave it; no empty identity is created.
            if (this.Identity != null)
            {
                coreModelObject.Identity = this.Identity.ConvertToCoreModel();
            }
            // HasChildren is copied as it is and is not derived from ChildCategories, so the flag
            // and the list can disagree, for example HasChildren true with a null ChildCategories.
            coreModelObject.HasChildren = this.HasChildren;
            coreModelObject.Description = this.Description;
            if (this.ParentCategory != null)
            {
                coreModelObject.ParentCategory = this.ParentCategory.ConvertToCoreModel();
            }
            if (this.ChildCategories != null)
            {
                // The target collection is created here and passed to ConvertCollectionToCoreModel
                // to be filled. A null ChildCategories leaves the core list unset, while an empty
                // SDK list still produces a newly created core collection.
                coreModelObject.ChildCategories = new DalsaTix.Core.Model.Categories.CategorySummaryCollection();
                this.ChildCategories.ConvertCollectionToCoreModel(coreModelObject.ChildCategories);
            }
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Categories.CategorySummary coreModelObject)
        {
            // The argument is checked before any of its members is read.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // Each null nested member in the core object is skipped without an assignment. On an
            // instance that was filled before, the earlier Identity, ParentCategory or
            // ChildCategories therefore stays in place instead of becoming null.
            if (coreModelObject.Identity != null)
            {
                this.Identity = new Agility.Sdk.Model.Categories.CategoryIdentity();
                this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
            }
            this.HasChildren = coreModelObject.HasChildren;
            this.Description = coreModelObject.Description;
            if (coreModelObject.ParentCategory != null)
            {
                this.ParentCategory = new Agility.Sdk.Model.Categories.CategoryIdentity();
                this.ParentCategory.ConvertFromCoreModel(coreModelObject.ParentCategory);
            }
            if (coreModelObject.ChildCategories != null)
            {
                this.ChildCategories = new Agility.Sdk.Model.Categories.CategorySummaryCollection();
                this.ChildCategories.ConvertFromCoreModel(coreModelObject.ChildCategories);
            }
        }
    }
}
