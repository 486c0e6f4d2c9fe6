/*
 * Pairs a digital assistant rule with its maintenance access permission for the SDK contract.
 * ConvertToCoreModel converts the rule and casts the short permission to the core PermissionType
 * enum. ConvertFromCoreModel writes the core rule into the rule instance this object already
 * holds, then casts the permission back to short.
 */
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.BusinessRules
{
    [DataContract(Name = "DigitalAssistantRuleWithData", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DigitalAssistantRuleWithData : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.BusinessRules.DigitalAssistantRuleWithData>
    {
        public DigitalAssistantRuleWithData()
        {
            DigitalAssistantRule = new DigitalAssistantRule();
        }

        [DataMember(Name = "DigitalAssistantRule", Order = 0, IsRequired = false)]
        public DigitalAssistantRule DigitalAssistantRule { get; set; }

        [DataMember(Name = "MaintenanceAccessPermission", Order = 1, IsRequired = false)]
        public short MaintenanceAccessPermission { get; set; }

        /// <summary>
        /// Gets or sets the extended data
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #region Interface Implementation

        public DalsaTix.Core.Model.BusinessRules.DigitalAssistantRuleWithData ConvertToCoreModel()
        {
            var ret = new DalsaTix.Core.Model.BusinessRules.DigitalAssistantRuleWithData
            {
                DigitalAssistantRule = (DigitalAssistantRule ?? new DigitalAssistantRule()).ConvertToCoreModel(),
                MaintenanceAccessPermission = (DalsaTix.Core.Model.Enumerations.PermissionType)this.MaintenanceAccessPermission
            };
            return ret;
        }

        /// <summary>
        /// Converts the current CoreModel to an SDKModel
        /// </summary>
        /// <param name="coreModelObject">Core Model to be converted</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.BusinessRules.DigitalAssistantRuleWithData coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Unlike ConvertToCoreModel there is no fallback here: the DigitalAssistantRule set by
            // the constructor must still be present.
            DigitalAssistantRule.ConvertFromCoreModel(coreModelObject.DigitalAssistantRule);
            MaintenanceAccessPermission = (short)coreModelObject.MaintenanceAccessPermission;
        }

        #endregion Interface Implementation
    }
}
