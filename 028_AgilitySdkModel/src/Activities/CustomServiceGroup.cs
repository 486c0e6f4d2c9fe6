namespace Agility.Sdk.Model.Activities
{
    using Agility.Sdk.Model.Categories;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using Agility.Sdk.Model.Resources;
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Class to hold properties of custom service group
    /// </summary>
    [DataContract(Name = "CustomServiceGroup", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class CustomServiceGroup : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Activities.CustomServiceGroup>
    {
        #region Public properties

        /// <summary>
        /// Gets or sets Identity property.
        /// </summary>
        [DataMember(Name = "Identity", Order = 0, IsRequired = false)]
        public CustomServiceGroupIdentity Identity { get; set; }

        /// <summary>
        /// Gets or sets DesignTimeType property.
        /// </summary>
        [DataMember(Name = "DesignTimeType", Order = 1, IsRequired = false)]
        public int DesignTimeType { get; set; }

        /// <summary>
        /// Gets or sets category property.
        /// </summary>
        [DataMember(Name = "Category", Order = 2, IsRequired = false)]
        public CategoryIdentity Category { get; set; }

        /// <summary>
        /// Gets or sets LastModifiedDate property.
        /// </summary>
        [DataMember(Name = "LastModifiedDate", Order = 3, IsRequired = false)]
        public DateTime LastModifiedDate { get; set; }

        /// <summary>
        /// Gets or sets LastModifiedBy property.
        /// </summary>
        [DataMember(Name = "LastModifiedBy", Order = 4, IsRequired = false)]
        public ResourceIdentity LastModifiedBy { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion

        #region Public methods

        /// <summary>
        /// Convert model to core model.
        /// </summary>
        /// <returns>Core model of the CustomServiceGroup.</returns>
        public DalsaTix.Core.Model.Activities.CustomServiceGroup ConvertToCoreModel()
        {
            // This type has no constructor, so every reference property starts null.
            DalsaTix.Core.Model.Activities.CustomServiceGroup coreModelObject = new DalsaTix.Core.Model.Activities.CustomServiceGroup();
            // Identity gives a null core Identity when it is null.
            // Category and LastModifiedBy may be null.
            coreModelObject.Identity = this.Identity?.ConvertToCoreModel();
            coreModelObject.LastModifiedDate = this.LastModifiedDate;
            coreModelObject.DesignTimeType = this.DesignTimeType;
            // The null-conditional operator gives a null core Category when Category is null.
            coreModelObject.Category = this.Category?.ConvertToCoreModel();

            if (LastModifiedBy != null)
            {
                coreModelObject.LastModifiedBy = LastModifiedBy.ConvertToCoreModel();
            }

            return coreModelObject;
        }

        /// <summary>
        /// Convert model from core.
        /// </summary>
        /// <param name="coreModelObject">Core model of custom service group.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Activities.CustomServiceGroup coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // Each part is rebuilt only when the core object supplies it. Otherwise the current
            // value stays, which is null on a new group.
            if (coreModelObject.Identity != null)
            {
                this.Identity = new CustomServiceGroupIdentity();
                this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
            }

            // The date and DesignTimeType are value types and are always copied.
            this.LastModifiedDate = coreModelObject.LastModifiedDate;
            this.DesignTimeType = coreModelObject.DesignTimeType;
            if (coreModelObject.Category != null)
            {
                this.Category = new CategoryIdentity();
                this.Category.ConvertFromCoreModel(coreModelObject.Category);
            }

            if (coreModelObject.LastModifiedBy != null)
            {
                LastModifiedBy = new ResourceIdentity();
                LastModifiedBy.ConvertFromCoreModel(coreModelObject.LastModifiedBy);
            }
        }
        #endregion Public methods
    }
}
