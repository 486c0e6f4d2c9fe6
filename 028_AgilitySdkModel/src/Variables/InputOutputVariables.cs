/*
 * Bundles one list of input job variables and one list of output job variables as a serializable
 * SDK contract, and converts it to and from the matching core-model object. Both directions hand
 * the per-item work to JobVariableCollection. Going out, each list is flattened into core Variable
 * objects that are added one by one. Coming in, converted entries are appended to the lists
 * already held.
 */
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Variables
{
    using System.Diagnostics.CodeAnalysis;

    using Agility.Common.Validation;
    using CoreModel = DalsaTix.Core.Model;
    using Interface = Agility.Sdk.Model.Interfaces.CoreModelConversion;

    [DataContractAttribute(Name = "InputOutputVariables", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class InputOutputVariables : IExtensibleDataObject, Interface.ICoreModelConvertible<CoreModel.Variables.InputOutputVariables>
    {
        /// <summary>
        /// The collections are created here so the conversion methods can enumerate or append to
        /// them without null checks. DataContractSerializer does not run constructors, so an
        /// instance it produces has null for any collection absent from the payload.
        /// </summary>
        public InputOutputVariables() : base()
        {
            this.InputVariables = new JobVariableCollection();
            this.OutputVariables = new JobVariableCollection();
        }

        #region SDK Model Properties

        [DataMemberAttribute(Name = "InputVariables", Order = 0, IsRequired = false)]
        public JobVariableCollection InputVariables { get; set; }

        [DataMemberAttribute(Name = "OutputVariables", Order = 1, IsRequired = false)]
        public JobVariableCollection OutputVariables { get; set; }

        #endregion

        #region IExtensibleDataObject Members

        public ExtensionDataObject ExtensionData { get; set; }

        #endregion

        #region ICoreModelConvertible<CoreModel.Variables.InputOutputVariables> Members

        /// <summary>
        /// A new core object is built on every call. Inputs and outputs are copied independently,
        /// each in list order.
        /// </summary>
        public CoreModel.Variables.InputOutputVariables ConvertToCoreModel()
        {
            CoreModel.Variables.InputOutputVariables coreModelObject = new CoreModel.Variables.InputOutputVariables();

            foreach (CoreModel.Variables.Variable inputVariable in this.InputVariables.ConvertToVariableCoreModel())
            {
                coreModelObject.InputVariables.Add(inputVariable);
            }

            foreach (CoreModel.Variables.Variable outputVariable in this.OutputVariables.ConvertToVariableCoreModel())
            {
                coreModelObject.OutputVariables.Add(outputVariable);
            }

            return coreModelObject;
        }

        /// <summary>
        /// A null argument is rejected before either list is touched. Entries are appended, not
        /// replaced, so calling this twice on the same instance leaves each list holding both sets
        /// of converted variables.
        /// </summary>
        public void ConvertFromCoreModel(CoreModel.Variables.InputOutputVariables coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.InputVariables.ConvertFromVariableCoreModel(coreModelObject.InputVariables);
            this.OutputVariables.ConvertFromVariableCoreModel(coreModelObject.OutputVariables);
        }

        #endregion

    }
}
