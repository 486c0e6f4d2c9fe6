/*
 * Carries three boolean retrieval flags between the serialized SDK contract and the core-model
 * test case options. ConvertToCoreModel returns a fresh core object with each flag copied
 * one-to-one. ConvertFromCoreModel overwrites all three flags on this instance from a given core
 * object, with no conditions.
 */
using System;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Processes.Test
{
    [DataContract(Name = "TestCaseOptions", Namespace = "http://www.services.example/agility/services/sdk")]
    public class TestCaseOptions : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Processes.Test.TestCaseOptions>
    {
        /// <summary>
        /// The flag is optional on the wire, so a missing element deserializes as false.
        /// </summary>
        [DataMember(Name = "GetScriptSteps", Order = 0, IsRequired = false)]
        public Boolean GetScriptSteps { get; set; }

        [DataMember(Name = "GetActivityConfiguration", Order = 1, IsRequired = false)]
        public Boolean GetActivityConfiguration { get; set; }

        [DataMember(Name = "GetInitializationData", Order = 2, IsRequired = false)]
        public Boolean GetInitializationData { get; set; }


        /// <summary>
        /// Keeps undeclared serialized members so a round trip does not drop them.
        /// </summary>
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts the class instance to a core model.
        /// </summary>
        public DalsaTix.Core.Model.Processes.Test.TestCaseOptions ConvertToCoreModel()
        {
            // A new core object is built on every call, so changing it later does not affect this
            // instance.
            return new DalsaTix.Core.Model.Processes.Test.TestCaseOptions()
            {
                GetActivityConfiguration = GetActivityConfiguration,
                GetInitializationData = GetInitializationData,
                GetScriptSteps = GetScriptSteps
            };
        }

        /// <summary>
        /// Converts from a core model to this class instance.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Processes.Test.TestCaseOptions coreModelObject)
        {
            // All three flags are overwritten, so an existing value is never kept.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.GetActivityConfiguration = coreModelObject.GetActivityConfiguration;
            this.GetInitializationData = coreModelObject.GetInitializationData;
            this.GetScriptSteps = coreModelObject.GetScriptSteps;
        }


    }
}
