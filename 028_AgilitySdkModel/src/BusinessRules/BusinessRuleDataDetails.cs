/*
 * Carries a set of business data variables and a process summary between the SDK contract and the
 * core model. The constructor gives both members empty instances, so both conversion methods can
 * call straight into them. ConvertToCoreModel builds a new core object and fills it.
 * ConvertFromCoreModel writes into the SDK members this object already holds instead of replacing
 * them.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Variables;

namespace Agility.Sdk.Model.BusinessRules
{
    [DataContract(Name = "BusinessRuleDataDetails", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class BusinessRuleDataDetails :  IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.BusinessRules.BusinessRuleDataDetails>
    {
        public BusinessRuleDataDetails()
        {
            // Neither conversion method checks BusinessData or ProcessSummary for null, so both
            // depend on these members being set here or afterwards.
            ProcessSummary = new Agility.Sdk.Model.Processes.ProcessSummary();
            BusinessData = new Agility.Sdk.Model.Variables.BusinessDataVariableCollection();
        }
        [DataMember(Name = "BusinessData", Order = 0, IsRequired = false)]
        public Agility.Sdk.Model.Variables.BusinessDataVariableCollection BusinessData { get; set; }
        
        [DataMember(Name = "ProcessSummary", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.Processes.ProcessSummary ProcessSummary { get; set; }

        /// <summary>
        /// Gets or sets the extended data
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #region Interface Implementation

        public DalsaTix.Core.Model.BusinessRules.BusinessRuleDataDetails ConvertToCoreModel()
        {
            var ret = new DalsaTix.Core.Model.BusinessRules.BusinessRuleDataDetails();
            // The core object's own BusinessData collection is passed in as the target, so the
            // result keeps the collection instance that ret already holds rather than getting a
            // new one.
            this.BusinessData.ConvertCollectionToCoreModel(ret.BusinessData);
            ret.ProcessSummary = this.ProcessSummary.ConvertToCoreModel();

            return ret;
        }

        /// <summary>
        /// Converts the current CoreModel to an SDKModel
        /// </summary>
        /// <param name="coreModelObject">Core Model to be converted</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.BusinessRules.BusinessRuleDataDetails coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Only coreModelObject itself is validated; its BusinessData and ProcessSummary are
            // handed on as they are to the SDK members' own conversion methods.
            this.BusinessData.ConvertFromCoreModel(coreModelObject.BusinessData);
            this.ProcessSummary.ConvertFromCoreModel(coreModelObject.ProcessSummary);
        }

        #endregion Interface Implementation
    }
}
