using CoreTestScriptActionOutput = DalsaTix.Core.Model.Processes.Test.TestScriptActionOutput;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Processes.Test
{
    /// <summary>
    /// Holds the state of the Process Engine at resume for the test which has been processed by a Script in the Test Executor.
    /// </summary>
    [DataContract(Name = "TestScriptActionOutput", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class TestScriptActionOutput : IExtensibleDataObject, ICoreModelConvertible<CoreTestScriptActionOutput>
    {
        /// <summary>
        /// The ID of the Process Engine invoke step whose Script was executed whose results are reflected in this object.
        /// </summary>
        [DataMember(Name = "ScriptStepIdentity", Order = 0, IsRequired = false)]
        public ScriptStepIdentity ScriptStepIdentity { get; set; }

        /// <summary>
        /// Whether or not the script execution was a success, the aggregate status of the test and any possible error text.
        /// </summary>
        [DataMember(Name = "TestResult", Order = 1, IsRequired = false)]
        public TestResult TestResult { get; set; }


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
        public CoreTestScriptActionOutput ConvertToCoreModel()
        {
            // Either part may be missing, and a missing part stays null in the core object.
            CoreTestScriptActionOutput internalModelObject = new CoreTestScriptActionOutput();
            if (ScriptStepIdentity != null)
            {
                internalModelObject.ScriptStepIdentity = ScriptStepIdentity.ConvertToCoreModel();
            }

            if (TestResult != null)
            {
                // The nested result carries the numeric status unchanged.
                internalModelObject.TestResult = TestResult.ConvertToCoreModel();
            }

            return internalModelObject;
        }

        /// <summary>
        /// This API supports the product infrastructure and is not intended to be used directly from your code. 
        /// </summary>
        public void ConvertFromCoreModel(CoreTestScriptActionOutput coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // Fresh instances are made here because this type has no constructor defaults to fill.
            if (coreModelObject.ScriptStepIdentity != null)
            {
                ScriptStepIdentity = new ScriptStepIdentity();
                ScriptStepIdentity.ConvertFromCoreModel(coreModelObject.ScriptStepIdentity);
            }

            if (coreModelObject.TestResult != null)
            {
                TestResult = new TestResult();
                TestResult.ConvertFromCoreModel(coreModelObject.TestResult);
            }
        }

        #endregion Core Model Conversion
    }
}
