namespace Agility.Sdk.Model.Categories
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Categories.CategoryFilter"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "CategoryFilter", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CategoryFilter : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Categories.CategoryFilter>
    {
        /// <summary>
        /// Gets or sets the category level.
        /// </summary>
        [DataMember(Name = "CategoryLevel", Order = 1, IsRequired = false)]
        public Int16 CategoryLevel { get; set; }

        /// <summary>
        /// Gets or sets the parent category.
        /// </summary>
        [DataMember(Name = "ParentCategory", Order = 2, IsRequired = false)]
        public Agility.Sdk.Model.Categories.CategoryIdentity ParentCategory { get; set; }

        /// <summary>
        /// Gets or sets the check access.
        /// </summary>
        [DataMember(Name = "CheckAccess", Order = 3, IsRequired = false)]
        public bool CheckAccess { get; set; }

        /// <summary>
        /// Gets or sets the search text.
        /// </summary>
        [DataMember(Name = "SearchText", Order = 4, IsRequired = false)]
        public string SearchText { get; set; }

        /// <summary>
        /// Gets or sets the check children.
        /// </summary>
        [DataMember(Name = "CheckChildren", Order = 5, IsRequired = false)]
        public bool CheckChildren { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Categories.CategoryFilter ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Categories.CategoryFilter();
            coreModelObject.CategoryLevel = (DalsaTix.Core.Model.Enumerations.CategoryLevel)this.CategoryLevel;
            if (this.ParentCategory != null)
            {
                coreModelObject.ParentCategory = this.ParentCategory.ConvertToCoreModel();
            }
            coreModelObject.CheckAccess = this.CheckAccess;
            coreModelObject.SearchText = this.SearchText;
            coreModelObject.CheckChildren = this.CheckChildren;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Categories.CategoryFilter coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.CategoryLevel = (Int16)coreModelObject.CategoryLevel;
            if (coreModelObject.ParentCategory != null)
            {
                this.ParentCategory = new Agility.Sdk.Model.Categories.CategoryIdentity();
                this.ParentCategory.ConvertFromCoreModel(coreModelObject.ParentCategory);
            }
            this.CheckAccess = coreModelObject.CheckAccess;
            this.SearchText = coreModelObject.SearchText;
            this.CheckChildren = coreModelObject.CheckChildren;
        }
    }
}
