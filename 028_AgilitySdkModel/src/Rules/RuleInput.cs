namespace Agility.Sdk.Model.Rules
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using Newtonsoft.Json;
    using Core = DalsaTix.Core.Model.Rules;
    using System.Xml.Serialization;
    using CoreConstants = DalsaTix.Core.Model.Enumerations;

    /// <summary>
    /// The business rule input contract that wraps the core model business rule input.
    /// </summary>
    [DataContract(
        Namespace = "http://www.agility-services.example/agility/services/sdk",
        Name = "RuleInput")]
    public class RuleInput : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Rules.RuleInput>
    {
        /// <summary> 
        /// Initializes a new instance of the <see cref="RuleInput"/> class. 
        /// </summary>
        public RuleInput()
        {
        }

        /// <summary>
        /// Gets or sets the id of the rule input. 
        /// </summary>
        [DataMember(
            Name = "Id",
            IsRequired = false,
            Order = 0)]
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the scope of the rule input.
        /// </summary>
        [DataMember(
            Name = "Scope",
            IsRequired = false,
            Order = 1)]
        public short Scope { get; set; }

        /// <summary>
        /// Gets or sets the type of the rule input.
        /// </summary>
        [DataMember(
            Name = "RuleInputType",
            IsRequired = false,
            Order = 2)]
        public short RuleInputType { get; set; }

        /// <summary> 
        /// Gets or sets the extension data object, which is a surrogate for any properties that are not available.
        /// </summary> 
        public ExtensionDataObject ExtensionData { get; set; }

        /// <inheritdoc />
        public DalsaTix.Core.Model.Rules.RuleInput ConvertToCoreModel()
        {
            // Scope and RuleInputType are cast unchecked. An unknown number arrives as an
            // undefined SourceControlType or VariableType value, not as an error. Note that the
            // contract name RuleInputType maps to the core name VariableType.
            return
                new DalsaTix.Core.Model.Rules.RuleInput
                {
                    Id = Id,
                    Scope = (CoreConstants.SourceControlType)Scope,
                    VariableType = (CoreConstants.VariableType)RuleInputType
                };
        }

        /// <inheritdoc />
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Rules.RuleInput coreModelObject)
        {
            // The check comes before any assignment, so a null source leaves this input unchanged.
            ArgumentValidator.ValidateForNotNull(nameof(coreModelObject), coreModelObject);

            Id = coreModelObject.Id;
            // Both enums are narrowed to short. A round trip keeps a value only while the core
            // enum numbers fit in a short.
            Scope = (short)coreModelObject.Scope;
            RuleInputType = (short)coreModelObject.VariableType;
        }
    }
}
