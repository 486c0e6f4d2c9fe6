/*
 * Identifies a work allocation rule by id and name and copies both to and from the core rule
 * identity. ConvertToCoreModel returns a new core object each time. ConvertFromCoreModel
 * overwrites this instance after rejecting a null source. WorkAllocationRule and
 * WorkAllocationRuleSummary hold this type as their Identity and call these two methods to convert
 * it.
 */
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.WorkAllocation
{
    [DataContract(Name = "WorkAllocationRuleIdentity", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class WorkAllocationRuleIdentity : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.WorkAllocation.WorkAllocationRuleIdentity>
    {
        #region Properties

        [Identity]
        [DataMember(Name = "Id", Order = 1, IsRequired = false)]
        public string Id { get; set; }

        [DataMember(Name = "Name", Order = 2, IsRequired = false)]
        public string Name { get; set; }
        
        #endregion
        
        #region ICoreModelConvertible implementation
        public ExtensionDataObject ExtensionData { get; set; }

        public DalsaTix.Core.Model.WorkAllocation.WorkAllocationRuleIdentity ConvertToCoreModel()
        {
            var workAllocationRuleIdentity = new DalsaTix.Core.Model.WorkAllocation.WorkAllocationRuleIdentity
            {
                Id = Id,
                Name = Name,
            };

            return workAllocationRuleIdentity;
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.WorkAllocation.WorkAllocationRuleIdentity coreModelObject)
        {

            // Validation comes first, so a null source fails before either property is touched.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Id = coreModelObject.Id;
            this.Name = coreModelObject.Name;
        }
        #endregion
    }
}
