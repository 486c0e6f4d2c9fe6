using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System;
using System.Runtime.Serialization;
using CoreTestSuiteIdentity = DalsaTix.Core.Model.Processes.Test.TestSuiteIdentity;

namespace Agility.Sdk.Model.Processes.Test
{
    /// <summary>
    /// Provides unique identification information for a TestSuite object.
    /// </summary>
    [DataContract(Name = "TestSuiteIdentity", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class TestSuiteIdentity : IExtensibleDataObject, ICoreModelConvertible<CoreTestSuiteIdentity>
    {
        /// <summary>
        /// The TestSuite Id.
        /// </summary>
        [DataMember(Name = "Id", Order = 0, IsRequired = false)]
        public string Id { get; set; }

        /// <summary>
        /// The version number of the TestSuite object. This is not used at this time.
        /// </summary>
        [DataMember(Name = "Version", Order = 1, IsRequired = false)]
        public double Version { get; set; }

        /// <summary>
        /// The name of the TestSuite object.
        /// </summary>
        [DataMember(Name = "Name", Order = 2, IsRequired = false)]
        public string Name { get; set; }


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
        public CoreTestSuiteIdentity ConvertToCoreModel()
        {
            // All three fields are copied directly, and Version is included even though it is not
            // used yet.
            CoreTestSuiteIdentity internalModelObject = new CoreTestSuiteIdentity();
            internalModelObject.Id = Id;
            internalModelObject.Version = Version;
            internalModelObject.Name = Name;
            return internalModelObject;
        }

        /// <summary>
        /// This API supports the product infrastructure and is not intended to be used directly from your code. 
        /// </summary>
        public void ConvertFromCoreModel(CoreTestSuiteIdentity coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // Version is a double, so an absent value becomes 0 after conversion.
            Id = coreModelObject.Id;
            Version = coreModelObject.Version;
            Name = coreModelObject.Name;
        }

        #endregion Core Model Conversion
    }
}
