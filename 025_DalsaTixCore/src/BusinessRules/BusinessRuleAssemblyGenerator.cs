using System.Xml.Serialization;
using System.ServiceModel;
using Agility.Common.Validation;
using DalsaTix.Common.ErrorHandling;
using ErrorCodes = DalsaTix.Common.ErrorHandling.ErrorCode;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Common;
using DalsaTix.Common.Utilities;

namespace DalsaTix.Core.BusinessRules
{    
    /// <summary>
    /// Generator class for BusinessRuleAssemblies
    /// </summary>
    public class BusinessRuleAssemblyGenerator
    {
        /// <summary>
        /// The folder name.
        /// </summary>
        public const string BusinessRulesAssemblyFolderName = "Business Rules";

        /// <summary>
        /// The assembly name suffix
        /// </summary>
        public const string BusinessRulesAssemblyNameSuffix = "BusRules";

        /// <summary>
        /// Generates the code, get the schema and generates the assembly
        /// </summary>
        /// <param name="businessRule">The business rule.</param>
        public void Generate(BusinessRule businessRule)
        {
            ArgumentValidator.ValidateForNotNull("businessRule", businessRule);

            if (businessRule.RuleType == RuleType.WebService)
            {
                throw ExceptionHandler.CreateUserException((ErrorCode)ErrorCodes.WebServiceBusinessRulesNotSupported, null);
            }

            LogicRuleAssemblyGenerator logicRuleAssemblyGenerator = new LogicRuleAssemblyGenerator();
            logicRuleAssemblyGenerator.Generate(businessRule);
        }

        /// <summary>
        /// Gets the business rules assembly folder path.
        /// </summary>
        /// <value>The business rules assembly folder path.</value>
        public static string BusinessRulesAssemblyFolderPath
        {
            get
            {
                return FileAccessor.GetOutputFolder + @"Generated Assemblies\" + BusinessRulesAssemblyFolderName + @"\";
            }
        }
    }
}
