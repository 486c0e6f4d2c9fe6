namespace Agility.Sdk.Model.WorkAllocation
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.WorkAllocation.WorkAllocationRuleImportError"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "WorkAllocationRuleImportError", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class WorkAllocationRuleImportError : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.WorkAllocation.WorkAllocationRuleImportError>
    {
        /// <summary>
        /// Gets or sets the error.
        /// </summary>
        [DataMember(Name = "Error", Order = 1, IsRequired = false)]
        public string Error { get; set; }

        /// <summary>
        /// Gets or sets the work allocation rule identity.
        /// </summary>
        [DataMember(Name = "WorkAllocationRuleIdentity", Order = 2, IsRequired = false)]
        public Agility.Sdk.Model.WorkAllocation.WorkAllocationRuleIdentity WorkAllocationRuleIdentity { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.WorkAllocation.WorkAllocationRuleImportError ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.WorkAllocation.WorkAllocationRuleImportError();
            coreModelObject.Error = this.Error;
            if (this.WorkAllocationRuleIdentity != null)
            {
                coreModelObject.WorkAllocationRuleIdentity = this.WorkAllocationRuleIdentity.ConvertToCoreModel();
            }
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.WorkAllocation.WorkAllocationRuleImportError coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Error = coreModelObject.Error;
            if (coreModelObject.WorkAllocationRuleIdentity != null)
            {
                this.WorkAllocationRuleIdentity = new Agility.Sdk.Model.WorkAllocation.WorkAllocationRuleIdentity();
                this.WorkAllocationRuleIdentity.ConvertFromCoreModel(coreModelObject.WorkAllocationRuleIdentity);
            }
        }
    }
}
