using Agility.Common.Validation;
using Agility.Sdk.Model.Jobs;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.Runtime.Serialization;
using CoreTestInputs = DalsaTix.Core.Model.Processes.Test.TestInputs;

namespace Agility.Sdk.Model.Processes.Test
{
    /// <summary>
    /// Holds the state of the Process Engine as it pauses (invoke cmd = 'NEXT') to be serialized by the Test Executor.
    /// </summary>
    [DataContract(Name = "TestInputs", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class TestInputs : IExtensibleDataObject, ICoreModelConvertible<CoreTestInputs>
    {
        /// <summary>
        /// The ID of the process engine invoke step that 'paused' the process and returned this results.
        /// </summary>
        [DataMember(Name = "ScriptStepIdentity", Order = 0, IsRequired = false)]
        public ScriptStepIdentity ScriptStepIdentity { get; set; }

        /// <summary>
        /// The 'current' job ID.
        /// </summary>
        [DataMember(Name = "CurrentJobIdentity", Order = 1, IsRequired = false)]
        public JobIdentity CurrentJobIdentity { get; set; }

        /// <summary>
        /// Information relating to the variables and state of the process/case being tested.
        /// </summary>
        [DataMember(Name = "TestInitData", Order = 2, IsRequired = false)]
        public TestInitData TestInitData { get; set; }

        /// <summary>
        /// Information relating to the script action that this input data relates to.
        /// </summary>
        [DataMember(Name = "ScriptAction", Order = 3, IsRequired = false)]
        public ScriptAction ScriptAction { get; set; }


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
        public CoreTestInputs ConvertToCoreModel()
        {
            // All members start null in this type, so each one is converted only when it has been
            // set.
            CoreTestInputs internalModelObject = new CoreTestInputs();
            if (ScriptStepIdentity != null)
            {
                internalModelObject.ScriptStepIdentity = ScriptStepIdentity.ConvertToCoreModel();
            }

            if (CurrentJobIdentity != null)
            {
                internalModelObject.CurrentJobIdentity = CurrentJobIdentity.ConvertToCoreModel();
            }

            if (TestInitData != null)
            {
                // The nested init data converts its own collections in the same null-guarded way.
                internalModelObject.TestInitData = TestInitData.ConvertToCoreModel();
            }

            if (ScriptAction != null)
            {
                internalModelObject.ScriptAction = ScriptAction.ConvertToCoreModel();
            }

            return internalModelObject;
        }

        /// <summary>
        /// This API supports the product infrastructure and is not intended to be used directly from your code. 
        /// </summary>
        public void ConvertFromCoreModel(CoreTestInputs coreModelObject)
        {
            // Local members are created only for core members that are present, and absent ones
            // keep their current local value.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            if (coreModelObject.ScriptStepIdentity != null)
            {
                ScriptStepIdentity = new ScriptStepIdentity();
                ScriptStepIdentity.ConvertFromCoreModel(coreModelObject.ScriptStepIdentity);
            }

            if (coreModelObject.CurrentJobIdentity != null)
            {
                CurrentJobIdentity = new JobIdentity();
                CurrentJobIdentity.ConvertFromCoreModel(coreModelObject.CurrentJobIdentity);
            }

            if (coreModelObject.TestInitData != null)
            {
                // A new TestInitData starts with empty collections, which its conversion then
                // fills.
                TestInitData = new TestInitData();
                TestInitData.ConvertFromCoreModel(coreModelObject.TestInitData);
            }

            if (coreModelObject.ScriptAction != null)
            {
                ScriptAction = new ScriptAction();
                ScriptAction.ConvertFromCoreModel(coreModelObject.ScriptAction);
            }
        }

        #endregion Core Model Conversion
    }
}
