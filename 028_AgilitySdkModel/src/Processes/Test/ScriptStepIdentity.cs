using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.Runtime.Serialization;
using CoreScriptStepIdentity = DalsaTix.Core.Model.Processes.Test.ScriptStepIdentity;

namespace Agility.Sdk.Model.Processes.Test
{
    /// <summary>
    /// The map ID of the script step.
    /// </summary>
    /// <remarks>
    /// <para>
    /// The Id which uniquely identifies the script step within the process. If Id is unassigned, then the instance ID (ProcessMetaModelData.InvokeStepToScriptStepMap)is used (back compatibility).
    /// </para>
    /// <para>
    /// Unlike the instance identifier, map identifiers are serialized with the process assembly and are retained when the process assembly is unserialized. The SDK Test Executor uses map identifiers to associate test data (script step identifiers) with steps in the process assembly.
    /// </para>
    /// <para>
    /// Null is returned, if the script step identifier cannot be determined. This occurs if the process type was not drafted with the Workbench prior to version 10.69.
    /// </para>
    /// </remarks>
    [DataContract(Name = "ScriptStepIdentity", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ScriptStepIdentity : IExtensibleDataObject, ICoreModelConvertible<CoreScriptStepIdentity>
    {
        /// <summary>
        /// The value uniquely identifying the step.
        /// </summary>
        [DataMember(Name = "Id", Order = 0, IsRequired = false)]
        public string Id { get; set; }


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
        public CoreScriptStepIdentity ConvertToCoreModel()
        {
            // A null or unassigned Id passes through unchanged, and the core side falls back to
            // the instance ID in that case.
            CoreScriptStepIdentity internalModelObject = new CoreScriptStepIdentity();
            internalModelObject.Id = Id;
            return internalModelObject;
        }

        /// <summary>
        /// This API supports the product infrastructure and is not intended to be used directly from your code. 
        /// </summary>
        public void ConvertFromCoreModel(CoreScriptStepIdentity coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // Id is copied as is, including null when the step identifier cannot be determined.
            Id = coreModelObject.Id;
        }

        #endregion Core Model Conversion
    }
}
