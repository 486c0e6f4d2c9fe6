using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Variables;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;

namespace Agility.Sdk.Model.BusinessRules
{
    /// <summary>
    /// Data contract for decision table settings. HitPolicyType and CollectPolicyOperator travel as
    /// shorts and map to core enums.
    /// </summary>
    [DataContract(Name = "DecisionTableData", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DecisionTableData : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.BusinessRules.DecisionTableData>
    {
        /// <summary>
        /// Initializes a new instance of the DecisionTableData class.
        /// </summary>
        public DecisionTableData()
        {
            // The list is created so ConvertToCoreModel can fill from it. Deserialization skips
            // this constructor, so an omitted list stays null.
            this.ShowOnTableVariables = new VariableIdentityCollection();
        }

        /// <summary>
        /// Gets or sets the HitPolicyType.
        /// </summary>
        [DataMember(Name = "HitPolicyType", Order = 1, IsRequired = false)]
        public short HitPolicyType { get; set; }

        /// <summary>
        /// Gets or sets the list of variables to show on the table editor.
        /// </summary>
        [DataMember(Name = "ShowOnTableVariables", Order = 2, IsRequired = false)]
        public VariableIdentityCollection ShowOnTableVariables { get; set; }

        /// <summary>
        /// Gets or sets the operator used for collecting outputs for DecisionTable with HitPolicy=2
        /// </summary>
        [DataMember(Name = "CollectPolicyOperator", Order = 3, IsRequired = false)]
        public short CollectPolicyOperator { get; set; }

        /// <summary>
        /// Gets or sets the extended data
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #region Interface Implementation

        /// <summary>
        /// Converts a Agility.Sdk.Model.BusinessRules.DecisionTableData to a DalsaTix.Core.Model.BusinessRules.DecisionTableData
        /// </summary>
        /// <returns>Returns an instance DalsaTix.Core.Model.BusinessRules.DecisionTableData</returns>
        public DalsaTix.Core.Model.BusinessRules.DecisionTableData ConvertToCoreModel()
        {
            var ret = new DalsaTix.Core.Model.BusinessRules.DecisionTableData();

            // Both casts have no range check, so undefined numbers pass through.
            // CollectPolicyOperator is copied whatever the hit policy is.
            ret.CollectPolicyOperator = (DalsaTix.Common.CollectPolicyOperator)this.CollectPolicyOperator;
            ret.HitPolicyType = (HitPolicyType)this.HitPolicyType;
            // The variables are written into the collection the new core object already holds.
            if (this.ShowOnTableVariables != null)
            {
                this.ShowOnTableVariables.ConvertCollectionToCoreModel(ret.ShowOnTableVariables);
            }

            return ret;
        }

        /// <summary>
        /// Converts the current CoreModel to an SDKModel
        /// </summary>
        /// <param name="coreModelObject">Core Model to be converted</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.BusinessRules.DecisionTableData coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.CollectPolicyOperator = (short)coreModelObject.CollectPolicyOperator;
            this.HitPolicyType = (short)coreModelObject.HitPolicyType;

            // A null core list leaves this instance's current list untouched.
            if (coreModelObject.ShowOnTableVariables != null)
            {
                this.ShowOnTableVariables.ConvertFromCoreModel(coreModelObject.ShowOnTableVariables);
            }
        }

        #endregion Interface Implementation
    }
}
