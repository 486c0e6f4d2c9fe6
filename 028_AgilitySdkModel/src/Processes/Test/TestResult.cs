using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.Runtime.Serialization;
using CoreTestResult = DalsaTix.Core.Model.Processes.Test.TestResult;

namespace Agility.Sdk.Model.Processes.Test
{
    /// <summary>
    /// Contains information about the result of the test.
    /// </summary>
    [DataContract(Name = "TestResult", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class TestResult : IExtensibleDataObject, ICoreModelConvertible<CoreTestResult>
    {
        /// <summary>
        /// The result status of the overall test.
        /// </summary>
        [DataMember(Name = "Status", Order = 0, IsRequired = false)]
        public short Status { get; set; }

        /// <summary>
        /// The error text (if any) encountered during the test execution.
        /// </summary>
        [DataMember(Name = "ErrorText", Order = 1, IsRequired = false)]
        public string ErrorText { get; set; }


        #region Extension Data

        /// <summary>
        /// This API supports the product infrastructure and is not intended to be used directly from your code. 
        /// </summary>
        // Galtarix SDK Extension Points
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion Extension Data

        #region Core Model Conversion

        /// <summary>
        /// This API supports the product infrastructure and is not intended to be used directly from your code. 
        /// </summary>
        public CoreTestResult ConvertToCoreModel()
        {
            // Status goes through a short on the wire, so this cast accepts any short value even
            // if no enum member matches it.
            CoreTestResult internalModelObject = new CoreTestResult();
            // The numbers must match the core ProcessTestResultStatus values one to one, for
            // example 2 stays 2 in both directions.
            internalModelObject.Status = (DalsaTix.Core.Model.Enumerations.ProcessTestResultStatus)Status;
            internalModelObject.ErrorText = ErrorText;
            return internalModelObject;
        }

        /// <summary>
        /// This API supports the product infrastructure and is not intended to be used directly from your code. 
        /// </summary>
        public void ConvertFromCoreModel(CoreTestResult coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // Narrowing to short assumes the core enum values fit in 16 bits.
            Status = (short)coreModelObject.Status;
            ErrorText = coreModelObject.ErrorText;
        }

        #endregion Core Model Conversion
    }
}
