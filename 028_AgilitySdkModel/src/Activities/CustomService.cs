/*
 * Holds a custom service as a data contract made of an identity, a category, a data part, a
 * last-modified date and the resource that last modified it, and converts it to and from the core
 * model type. ConvertToCoreModel builds a new core object and converts each nested part through
 * its own ConvertToCoreModel. ConvertFromCoreModel works the other way and writes into the nested
 * objects this instance already holds. For that reason it relies on the constructor having created
 * those objects first.
 */
namespace Agility.Sdk.Model.Activities
{
    using Agility.Sdk.Model.Categories;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using Agility.Sdk.Model.Resources;
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Class to hold information of custom service
    /// </summary>
    [DataContract(Name = "CustomService", Namespace = "http://www.vendor.example/agility/services/sdk")]
    public class CustomService : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Activities.CustomService>
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public CustomService()
        {
            // The constructor gives all four reference parts empty objects. ConvertFromCoreModel
            // fills these same instances in place, so setting one of them to null before that call
            // makes it fail on that property.
            Identity = new CustomServiceIdentity();
            Category = new CategoryIdentity();
            Data = new CustomServiceData();
            LastModifiedBy = new ResourceIdentity();
        }

        #region Public properties

        /// <summary>
        /// Gets or sets Identity property.
        /// </summary>
        [DataMember(IsRequired = false, Name = "Identity", Order = 0)]
        public CustomServiceIdentity Identity { get; set; }

        /// <summary>
        /// Gets or sets category property.
        /// </summary>
        [DataMember(IsRequired = false, Name = "Category", Order = 1)]
        public CategoryIdentity Category { get; set; }

        /// <summary>
        /// Gets or sets data property.
        /// </summary>
        [DataMember(IsRequired = false, Name = "Data", Order = 2)]
        public CustomServiceData Data { get; set; }

        /// <summary>
        /// Gets or sets LastModifiedDate property.
        /// </summary>
        [DataMember(IsRequired = false, Name = "LastModifiedDate", Order = 3)]
        public DateTime LastModifiedDate { get; set; }

        /// <summary>
        /// Gets or sets LastModifiedBy property.
        /// </summary>
        [DataMember(IsRequired = false, Name = "LastModifiedBy", Order = 4)]
        public ResourceIdentity LastModifiedBy { get; set; }

        /// <summary>
        /// Keeps members that DataContractSerializer reads but this contract does not declare, so
        /// they are written back out when the object is serialized again.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion

        #region Public methods

        /// <summary>
        /// Convert model to core model.
        /// </summary>
        /// <returns>Core model of the CustomService.</returns>
        public DalsaTix.Core.Model.Activities.CustomService ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Activities.CustomService coreCustomService = new DalsaTix.Core.Model.Activities.CustomService();

            // A nested part is converted only when it is present. A null part leaves that core
            // property as the new core object sets it.
            if (Category != null)
            {
                coreCustomService.Category = Category.ConvertToCoreModel();
            }

            if (Data != null)
            {
                coreCustomService.Data = Data.ConvertToCoreModel();
            }

            if (Identity != null)
            {
                coreCustomService.Identity = Identity.ConvertToCoreModel();
            }

            if (LastModifiedBy != null)
            {
                coreCustomService.LastModifiedBy = LastModifiedBy.ConvertToCoreModel();
            }

            // LastModifiedDate is a value type, so it is always copied. If it was never set, it
            // carries DateTime.MinValue.
            coreCustomService.LastModifiedDate = LastModifiedDate;

            return coreCustomService;
        }

        /// <summary>
        /// Converts from core model.
        /// </summary>
        /// <param name="coreModelObject">Core model of custom service.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Activities.CustomService coreModelObject)
        {
            // The argument is validated before any of its properties are read.
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            if (coreModelObject.Category != null)
            {
                // These calls fill the existing instances instead of allocating new ones, unlike
                // most sibling conversions. When a core part is null, the SDK part keeps whatever
                // it held before.
                Category.ConvertFromCoreModel(coreModelObject.Category);
            }

            if (coreModelObject.Data != null)
            {
                Data.ConvertFromCoreModel(coreModelObject.Data);
            }

            if (coreModelObject.Identity != null)
            {
                Identity.ConvertFromCoreModel(coreModelObject.Identity);
            }

            if (coreModelObject.LastModifiedBy != null)
            {
                LastModifiedBy.ConvertFromCoreModel(coreModelObject.LastModifiedBy);
            }

            LastModifiedDate = coreModelObject.LastModifiedDate;
        }

        #endregion Public methods
    }
}
