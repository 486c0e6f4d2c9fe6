/*
 * Holds SDK variables as a serializable list and offers a reduced conversion to core variables
 * that keeps only the identity and type of each item. The result has one core variable per item,
 * in the same order. Values, entity, display properties and all other members are not carried
 * over.
 */
namespace Agility.Sdk.Model.Variables
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;

    using CoreModel = DalsaTix.Core.Model;

    using Server = Agility.Sdk.Model.Server;

    [CollectionDataContractAttribute(Name = "VariableCollection", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class VariableCollection : BaseCollection<Variable, CoreModel.Variables.Variable>
    {
        #region Public Methods

        /// <summary>
        /// Each item's Identity must be non-null, because its Id and Name are read without a check.
        /// A new core collection is returned on every call.
        /// </summary>
        public DalsaTix.Core.Model.Variables.VariableCollection ConvertActivityInputOutputVariableToVariableCoreModel()
        {
            CoreModel.Variables.VariableCollection coreModelObject = new CoreModel.Variables.VariableCollection();

            foreach (Variable variable in this)
            {
                CoreModel.Variables.Variable newVariable = new CoreModel.Variables.Variable();

                newVariable.Identity = new CoreModel.Variables.VariableIdentity();
                newVariable.Identity.Id = variable.Identity.Id;
                newVariable.Identity.Name = variable.Identity.Name;

                newVariable.VariableType = (CoreModel.Enumerations.VariableType)variable.VariableType;

                coreModelObject.Add(newVariable);
            }

            return coreModelObject;
        }

        #endregion
    }
}
