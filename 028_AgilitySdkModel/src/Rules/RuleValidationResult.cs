namespace Agility.Sdk.Model.Rules
{
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using Newtonsoft.Json;
    using Core = DalsaTix.Core.Model.Rules;
    using System.Xml.Serialization;
    using CoreConstants = DalsaTix.Core.Model.Enumerations;
    using System.ComponentModel.DataAnnotations;

    /// <summary>
    /// The business rule validation result contract that wraps the core model rule validation result.
    /// </summary>
    [DataContract(
        Namespace = "http://www.agility-services.example/agility/services/sdk",
        Name = "RuleValidationResult")]
    public class RuleValidationResult : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Variables.ConditionValidationResult>
    {
        /// <summary>
        /// Gets or sets a value to denote whether the rule was validated correctly.
        /// </summary>
        [DataMember(
            Name = "IsValid",
            IsRequired = false,
            Order = 0)]
        public bool IsValid { get; set; }

        /// <summary>
        /// Gets or sets the error message received from the script validation.
        /// </summary>
        [DataMember(
            Name = "ErrorMessage",
            IsRequired = false,
            Order = 1)]
        public string ErrorMessage { get; set; }

        /// <summary>
        /// Gets or sets the extension data object, which is a surrogate for any properties that are not available.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <inheritdoc />
        public DalsaTix.Core.Model.Variables.ConditionValidationResult ConvertToCoreModel()
        {
            // Both members are copied as they are, so an invalid result with a null ErrorMessage
            // stays that way in the core result, and a valid result can still carry a message.
            return
                new DalsaTix.Core.Model.Variables.ConditionValidationResult
                    {
                        IsValid = IsValid,
                        ErrorMessage = ErrorMessage
                    };
        }

        /// <inheritdoc />
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Variables.ConditionValidationResult coreModelObject)
        {
            // The check comes before any assignment, so a null source never leaves this result
            // half overwritten. Both members are then replaced and nothing is merged.
            ArgumentValidator.ValidateForNotNull(nameof(coreModelObject), coreModelObject);
            IsValid = coreModelObject.IsValid;
            ErrorMessage = coreModelObject.ErrorMessage;
        }
    }
}
