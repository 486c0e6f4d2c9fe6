namespace Agility.Sdk.Model.Capture.Import
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Capture.Import.ImportVariableMapping"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "ImportVariableMapping", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ImportVariableMapping : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.Import.ImportVariableMapping>
    {
        /// <summary>
        /// Gets or sets the import source filed.
        /// </summary>
        [DataMember(Name = "ImportSourceFiled", Order = 1, IsRequired = false)]
        public string ImportSourceFiled { get; set; }

        /// <summary>
        /// Gets or sets the import source XSLexpression.
        /// </summary>
        [DataMember(Name = "ImportSourceXSLExpression", Order = 2, IsRequired = false)]
        public string ImportSourceXSLExpression { get; set; }

        /// <summary>
        /// Gets or sets the target variable.
        /// </summary>
        [DataMember(Name = "TargetVariable", Order = 3, IsRequired = false)]
        public Agility.Sdk.Model.Variables.VariableSummary TargetVariable { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Capture.Import.ImportVariableMapping ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Capture.Import.ImportVariableMapping();
            coreModelObject.ImportSourceFiled = this.ImportSourceFiled;
            coreModelObject.ImportSourceXSLExpression = this.ImportSourceXSLExpression;
            if (this.TargetVariable != null)
            {
                coreModelObject.TargetVariable = this.TargetVariable.ConvertToCoreModel();
            }
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.Import.ImportVariableMapping coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.ImportSourceFiled = coreModelObject.ImportSourceFiled;
            this.ImportSourceXSLExpression = coreModelObject.ImportSourceXSLExpression;
            if (coreModelObject.TargetVariable != null)
            {
                this.TargetVariable = new Agility.Sdk.Model.Variables.VariableSummary();
                this.TargetVariable.ConvertFromCoreModel(coreModelObject.TargetVariable);
            }
        }
    }
}
