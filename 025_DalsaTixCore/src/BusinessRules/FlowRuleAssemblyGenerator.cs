using Agility.Common.Validation;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Synchronous;

namespace DalsaTix.Core.BusinessRules
{    
    /// <summary>
    /// Generator class for BusinessRuleAssemblies
    /// </summary>
    public class FlowRuleAssemblyGenerator : SyncProcessAssemblyGenerator
    {
        /// <summary>
        /// This method generates Sync Flow work item code and assembly.
        /// </summary>
        /// <param name="businessRule">The business rule.</param>
        public void Generate(BusinessRule businessRule)
        {
            ArgumentValidator.ValidateForNotNull("businessRule", businessRule);
            ArgumentValidator.ValidateForNotNull("businessRule.ProcessIdentity", businessRule.ProcessIdentity);

            base.GenerateCode(businessRule.ProcessIdentity);
        }
    }
}
