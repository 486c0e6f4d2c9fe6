using System.Runtime.Serialization;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Resources;

namespace Agility.Sdk.Model.BusinessRules
{
    /// <summary>
    /// Represents a Digital Assistant rule data.
    /// </summary>
    [DataContract(Name = "DigitalAssistantRuleDataConfiguration", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DigitalAssistantRuleDataConfiguration : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.BusinessRules.DigitalAssistantRuleDataConfiguration>
    {
        /// <summary>
        /// Initializes a new instance of the DigitalAssistantRuleDataConfiguration class
        /// by using default values.\
        /// </summary>
        public DigitalAssistantRuleDataConfiguration()
        {
            // Both identities must stay non-null because both conversion methods dereference them
            // with no check.
            OnBehalfOfUser = new ResourceIdentity();
            ReassignToUser = new ResourceIdentity();
        }

        /// <summary>
        /// Gets or sets the Digital Assistant rule for resource.
        /// </summary>
        [DataMember(Name = "OnBehalfOfUser", Order = 0, IsRequired = false)]
        public ResourceIdentity OnBehalfOfUser { get; set; }

        /// <summary>
        /// Gets or sets the Digital Assistant rule reassign to user.
        /// </summary>
        [DataMember(Name = "ReassignToUser", Order = 1, IsRequired = false)]
        public ResourceIdentity ReassignToUser { get; set; }

        #region IExtensibleDataObject Members

        /// <summary>
        /// Gets an extension object to pass transparently through system serialization roundtrip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
        #endregion IExtensibleDataObject Members

        #region ICoreModelConvertible Contracts

        /// <summary>
        /// Converts the current SDK model to a core model.
        /// </summary>
        /// <returns>The converted core model.</returns>
        public DalsaTix.Core.Model.BusinessRules.DigitalAssistantRuleDataConfiguration ConvertToCoreModel()
        {
            // Both users are always converted. Unlike DecisionTableCondition, there is no path
            // that skips a null member.
            return new DalsaTix.Core.Model.BusinessRules.DigitalAssistantRuleDataConfiguration
            {
                OnBehalfOfUser = OnBehalfOfUser.ConvertToCoreModel(),
                ReassignToUser = ReassignToUser.ConvertToCoreModel()
            };
        }

        /// <summary>
        /// Populates the SDK model from the specified core model.
        /// </summary>
        /// <param name="coreModelObject">The core model.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.BusinessRules.DigitalAssistantRuleDataConfiguration coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // The core users are handed on unchecked, so ResourceIdentity.ConvertFromCoreModel
            // decides what a null one does. The SDK identities are filled in place, not replaced.
            OnBehalfOfUser.ConvertFromCoreModel(coreModelObject.OnBehalfOfUser);
            ReassignToUser.ConvertFromCoreModel(coreModelObject.ReassignToUser);
        }

        #endregion ICoreModelConvertible Contracts
    }
}
