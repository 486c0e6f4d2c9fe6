using CoreTestScriptActionResult = DalsaTix.Core.Model.Processes.Test.TestScriptActionResult;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Processes.Test
{
    /// <summary>
    /// Holds the state of the Process Engine at resume for the test which has been processed by a Script in the Test Executor, along with the results of executing the Script.
    /// </summary>
    [DataContract(Name = "TestScriptActionResult", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class TestScriptActionResult : IExtensibleDataObject, ICoreModelConvertible<CoreTestScriptActionResult>
    {
        /// <summary>
        /// All of the variables available at resume.
        /// </summary>
        [DataMember(Name = "ProcessViewerData", Order = 0, IsRequired = false)]
        public ProcessViewerData ProcessViewerData { get; set; }

        /// <summary>
        /// Holds the state of the Process Engine at resume for the test which has been processed by a Script in the Test Executor.
        /// </summary>
        [DataMember(Name = "TestScriptActionOutput", Order = 1, IsRequired = false)]
        public TestScriptActionOutput TestScriptActionOutput { get; set; }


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
        public CoreTestScriptActionResult ConvertToCoreModel()
        {
            // ProcessViewerData and the script output convert independently, and a null on either
            // side is carried over as absent.
            CoreTestScriptActionResult internalModelObject = new CoreTestScriptActionResult();
            if (ProcessViewerData != null)
            {
                internalModelObject.ProcessViewerData = ProcessViewerData.ConvertToCoreModel();
            }

            if (TestScriptActionOutput != null)
            {
                internalModelObject.TestScriptActionOutput = TestScriptActionOutput.ConvertToCoreModel();
            }

            return internalModelObject;
        }

        /// <summary>
        /// This API supports the product infrastructure and is not intended to be used directly from your code. 
        /// </summary>
        public void ConvertFromCoreModel(CoreTestScriptActionResult coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // When a core member is null, the local member keeps its previous value instead of
            // being cleared.
            if (coreModelObject.ProcessViewerData != null)
            {
                ProcessViewerData = new ProcessViewerData();
                ProcessViewerData.ConvertFromCoreModel(coreModelObject.ProcessViewerData);
            }

            if (coreModelObject.TestScriptActionOutput != null)
            {
                TestScriptActionOutput = new TestScriptActionOutput();
                TestScriptActionOutput.ConvertFromCoreModel(coreModelObject.TestScriptActionOutput);
            }
        }

        #endregion Core Model Conversion
    }
}
