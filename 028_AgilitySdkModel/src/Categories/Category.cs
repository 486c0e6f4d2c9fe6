namespace Agility.Sdk.Model.Categories
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Categories.Category"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "Category", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class Category : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Categories.Category>
    {
        /// <summary>
        /// Gets or sets the identity.
        /// </summary>
        [DataMember(Name = "Identity", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.Categories.CategoryIdentity Identity { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        [DataMember(Name = "Description", Order = 2, IsRequired = false)]
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the resource access list.
        /// </summary>
        [DataMember(Name = "ResourceAccessList", Order = 3, IsRequired = false)]
        public Agility.Sdk.Model.Resources.ResourceAccessCollection ResourceAccessList { get; set; }

        /// <summary>
        /// Gets or sets the parent category.
        /// </summary>
        [DataMember(Name = "ParentCategory", Order = 4, IsRequired = false)]
        public Agility.Sdk.Model.Categories.CategoryIdentity ParentCategory { get; set; }

        /// <summary>
        /// Gets or sets the last modified date.
        /// </summary>
        [DataMember(Name = "LastModifiedDate", Order = 5, IsRequired = false)]
        public System.DateTime LastModifiedDate { get; set; }

        /// <summary>
        /// Gets or sets the last modified user.
        /// </summary>
        [DataMember(Name = "LastModifiedUser", Order = 6, IsRequired = false)]
        public string LastModifiedUser { get; set; }

        /// <summary>
        /// Gets or sets the last modified user name.
        /// </summary>
        [DataMember(Name = "LastModifiedUserName", Order = 7, IsRequired = false)]
        public string LastModifiedUserName { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Categories.Category ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Categories.Category();
            if (this.Identity != null)
            {
                coreModelObject.Identity = this.Identity.ConvertToCoreModel();
            }
            coreModelObject.Description = this.Description;
            if (this.ResourceAccessList != null)
            {
                coreModelObject.ResourceAccessList = new DalsaTix.Core.Model.Resources.ResourceAccessCollection();
                this.ResourceAccessList.ConvertCollectionToCoreModel(coreModelObject.ResourceAccessList);
            }
            if (this.ParentCategory != null)
            {
                coreModelObject.ParentCategory = this.ParentCategory.ConvertToCoreModel();
            }
            coreModelObject.LastModifiedDate = this.LastModifiedDate;
            coreModelObject.LastModifiedUser = this.LastModifiedUser;
            coreModelObject.LastModifiedUserName = this.LastModifiedUserName;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Categories.Category coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            if (coreModelObject.Identity != null)
            {
                this.Identity = new Agility.Sdk.Model.Categories.CategoryIdentity();
                this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
            }
            this.Description = coreModelObject.Description;
            if (coreModelObject.ResourceAccessList != null)
            {
                this.ResourceAccessList = new Agility.Sdk.Model.Resources.ResourceAccessCollection();
                this.ResourceAccessList.ConvertFromCoreModel(coreModelObject.ResourceAccessList);
            }
            if (coreModelObject.ParentCategory != null)
            {
                this.ParentCategory = new Agility.Sdk.Model.Categories.CategoryIdentity();
                this.ParentCategory.ConvertFromCoreModel(coreModelObject.ParentCategory);
            }
            this.LastModifiedDate = coreModelObject.LastModifiedDate;
            this.LastModifiedUser = coreModelObject.LastModifiedUser;
            this.LastModifiedUserName = coreModelObject.LastModifiedUserName;
        }
    }
}
