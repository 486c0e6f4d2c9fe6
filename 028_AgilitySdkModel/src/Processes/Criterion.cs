namespace Agility.Sdk.Model.Processes
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Processes.Criterion"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "Criterion", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class Criterion : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Processes.Criterion>
    {
        /// <summary>
        /// Gets or sets the start parenthesis.
        /// </summary>
        [DataMember(Name = "StartParenthesis", Order = 1, IsRequired = false)]
        public string StartParenthesis { get; set; }

        /// <summary>
        /// Gets or sets the variable display name.
        /// </summary>
        [DataMember(Name = "VariableDisplayName", Order = 2, IsRequired = false)]
        public string VariableDisplayName { get; set; }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        [DataMember(Name = "Value", Order = 3, IsRequired = false)]
        public string Value { get; set; }

        /// <summary>
        /// Gets or sets the end parenthesis.
        /// </summary>
        [DataMember(Name = "EndParenthesis", Order = 4, IsRequired = false)]
        public string EndParenthesis { get; set; }

        /// <summary>
        /// Gets or sets the operator.
        /// </summary>
        [DataMember(Name = "Operator", Order = 5, IsRequired = false)]
        public string Operator { get; set; }

        /// <summary>
        /// Gets or sets the is literal.
        /// </summary>
        [DataMember(Name = "IsLiteral", Order = 6, IsRequired = false)]
        public bool IsLiteral { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Processes.Criterion ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Processes.Criterion();
            coreModelObject.StartParenthesis = this.StartParenthesis;
            coreModelObject.VariableDisplayName = this.VariableDisplayName;
            coreModelObject.Value = this.Value;
            coreModelObject.EndParenthesis = this.EndParenthesis;
            coreModelObject.Operator = this.Operator;
            coreModelObject.IsLiteral = this.IsLiteral;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Processes.Criterion coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.StartParenthesis = coreModelObject.StartParenthesis;
            this.VariableDisplayName = coreModelObject.VariableDisplayName;
            this.Value = coreModelObject.Value;
            this.EndParenthesis = coreModelObject.EndParenthesis;
            this.Operator = coreModelObject.Operator;
            this.IsLiteral = coreModelObject.IsLiteral;
        }
    }
}
