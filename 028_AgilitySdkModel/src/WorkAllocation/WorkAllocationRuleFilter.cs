namespace Agility.Sdk.Model.WorkAllocation
{
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Categories;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// Selects the work allocation rules of a category; the SDK form of
    /// <see cref="DalsaTix.Core.Model.WorkAllocation.WorkAllocationRuleFilter"/>.
    /// </summary>
    [DataContract(Name = "WorkAllocationRuleFilter", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class WorkAllocationRuleFilter : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.WorkAllocation.WorkAllocationRuleFilter>
    {
        /// <summary>
        /// Gets or sets the category whose rules are listed.
        /// </summary>
        [DataMember(Name = "CategoryIdentity", Order = 1, IsRequired = false)]
        public CategoryIdentity CategoryIdentity { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.WorkAllocation.WorkAllocationRuleFilter ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.WorkAllocation.WorkAllocationRuleFilter();
            if (this.CategoryIdentity != null)
            {
                coreModelObject.CategoryIdentity = this.CategoryIdentity.ConvertToCoreModel();
            }

            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.WorkAllocation.WorkAllocationRuleFilter coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            if (coreModelObject.CategoryIdentity != null)
            {
                this.CategoryIdentity = new CategoryIdentity();
                this.CategoryIdentity.ConvertFromCoreModel(coreModelObject.CategoryIdentity);
            }
        }
    }
}
