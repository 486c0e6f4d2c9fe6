namespace Agility.Sdk.Model.Variables
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Variables.JsonExpressionVariableValue"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "JsonExpressionVariableValue", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class JsonExpressionVariableValue : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Variables.JsonExpressionVariableValue>
    {
        /// <summary>
        /// Gets or sets the json expression.
        /// </summary>
        [DataMember(Name = "JsonExpression", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.Variables.JsonExpression JsonExpression { get; set; }

        /// <summary>
        /// Gets or sets the return type.
        /// </summary>
        [DataMember(Name = "ReturnType", Order = 2, IsRequired = false)]
        public Int16 ReturnType { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Variables.JsonExpressionVariableValue ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Variables.JsonExpressionVariableValue();
            if (this.JsonExpression != null)
            {
                coreModelObject.JsonExpression = this.JsonExpression.ConvertToCoreModel();
            }
            coreModelObject.ReturnType = (DalsaTix.Core.Model.Enumerations.JsonExpressionVarReturnType)this.ReturnType;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Variables.JsonExpressionVariableValue coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            if (coreModelObject.JsonExpression != null)
            {
                this.JsonExpression = new Agility.Sdk.Model.Variables.JsonExpression();
                this.JsonExpression.ConvertFromCoreModel(coreModelObject.JsonExpression);
            }
            this.ReturnType = (Int16)coreModelObject.ReturnType;
        }
    }
}
