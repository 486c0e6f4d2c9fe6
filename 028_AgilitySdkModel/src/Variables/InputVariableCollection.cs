#region using statements

using System.Runtime.Serialization; // Used for the DataContract, DataMember, and EnumMember attributes

using Agility.Common.Validation; // Used by the ConvertFromCoreModel method... for parameter validation.

using DalsaTix.Core.Model.Variables;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

#endregion using statements

namespace Agility.Sdk.Model.Variables
{
    /// <summary>
    /// The <c>InputVariableCollection</c> part defines a collection type for input variables.
    /// </summary>
    [CollectionDataContract(Name = "InputVariableCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class InputVariableCollection : BaseCollection<InputVariable, DalsaTix.Core.Model.Variables.JobVariable>
    {
        /// <summary>
        /// Initializes a new instance of the <c>InputVariableCollection</c> class.
        /// </summary>
        public InputVariableCollection()
        {
        }

        /// <summary>
        /// Convert the Object model INputVariableCollection to CoreModel VariableCollection
        /// </summary>
        /// <returns>The Core Model variable collection.</returns>
        public DalsaTix.Core.Model.Variables.VariableCollection ConvertToVariableCoreModel()
        {
            DalsaTix.Core.Model.Variables.VariableCollection variables = new DalsaTix.Core.Model.Variables.VariableCollection();

            // Each item becomes a Variable with a new identity and the type Simple. Values are
            // copied by reference, without the wrapper conversion that
            // InputVariable.ConvertToCoreModel applies. An empty collection yields an empty core
            // collection.
            foreach (InputVariable vars in this)
            {
                DalsaTix.Core.Model.Variables.Variable vc = new DalsaTix.Core.Model.Variables.Variable();
                vc.Identity = new DalsaTix.Core.Model.Variables.VariableIdentity();
                vc.Identity.Id = vars.Id;
                vc.Value = vars.Value;
                vc.VariableType = DalsaTix.Core.Model.Enumerations.VariableType.Simple;
                variables.Add(vc);
            }

            return variables;
        }

        /// <summary>
        /// Convert the VariableCollection coreModel to object model InputVariableCollection
        /// </summary>
        /// <param name="coreModelObject">The Core Model variable collection to be converted.</param>
        public void ConvertFromVariableCoreModel(DalsaTix.Core.Model.Variables.VariableCollection coreModelObject)
        {
            // This string is the parameter name reported in the ArgumentNullException.
            ArgumentValidator.ValidateForNotNull("Core Model VariableCollection", coreModelObject);

            // Items are appended and existing entries are kept, so converting the same core
            // collection twice repeats every entry.
            foreach (DalsaTix.Core.Model.Variables.Variable coreVariable in coreModelObject)
            {
                InputVariable objSdkVariable = new InputVariable();
                // A variable with no identity keeps the empty Id that the InputVariable
                // constructor sets.
                if (coreVariable.Identity != null)
                {
                    objSdkVariable.Id = coreVariable.Identity.Id;
                }
                objSdkVariable.Value = coreVariable.Value;
                this.Add(objSdkVariable);
            }
        }
    }
}
