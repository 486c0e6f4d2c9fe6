using Agility.Common.Validation;
using Agility.Sdk.Model.Categories;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.Runtime.Serialization;
using CoreProcessIdentity = DalsaTix.Core.Model.Processes.ProcessIdentity;
using CoreTestSuite = DalsaTix.Core.Model.Processes.Test.TestSuite;

namespace Agility.Sdk.Model.Processes.Test
{
    /// <summary>
    /// Contains a collection of processes that will be tested using the Test Suite Executor.
    /// </summary>
    [DataContract(Name = "TestSuite", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class TestSuite : IExtensibleDataObject, ICoreModelConvertible<CoreTestSuite>
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public TestSuite()
        {
            // Processes must stay non-null, because ConvertFromCoreModel fills it in place with no
            // null check.
            TestSuiteIdentity = new TestSuiteIdentity();
            CategoryIdentity = new CategoryIdentity();
            Processes = new ProcessIdentityCollection();
        }

        /// <summary>
        /// The identity of the test suite.
        /// </summary>
        [DataMember(Name = "TestSuiteIdentity", Order = 0, IsRequired = false)]
        public TestSuiteIdentity TestSuiteIdentity { get; set; }

        /// <summary>
        /// The identity of the category that contains the test suite.
        /// </summary>
        [DataMember(Name = "CategoryIdentity", Order = 1, IsRequired = false)]
        public CategoryIdentity CategoryIdentity { get; set; }

        /// <summary>
        /// An array of process identifiers comprising the test suite.
        /// </summary>
        [DataMember(Name = "Processes", Order = 2, IsRequired = false)]
        public ProcessIdentityCollection Processes { get; set; }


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
        public CoreTestSuite ConvertToCoreModel()
        {
            // Identities and Processes are converted only when present.
            CoreTestSuite internalModelObject = new CoreTestSuite();
            if (TestSuiteIdentity != null)
            {
                internalModelObject.TestSuiteIdentity = TestSuiteIdentity.ConvertToCoreModel();
            }
            if (CategoryIdentity != null)
            {
                internalModelObject.CategoryIdentity = CategoryIdentity.ConvertToCoreModel();
            }

            // A Processes value set to null is skipped, like the guarded members above.
            if (Processes != null)
            {
                foreach (CoreProcessIdentity x in Processes.ConvertToCoreModel())
                {
                    // Items are appended, so the core collection is assumed to already exist and start
                    // empty.
                    internalModelObject.Processes.Add(x);
                }
            }

            return internalModelObject;
        }

        /// <summary>
        /// This API supports the product infrastructure and is not intended to be used directly from your code. 
        /// </summary>
        public void ConvertFromCoreModel(CoreTestSuite coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            if (coreModelObject.TestSuiteIdentity != null)
            {
                // Fresh instances replace the constructor defaults, so no stale identity data
                // survives.
                TestSuiteIdentity = new TestSuiteIdentity();
                TestSuiteIdentity.ConvertFromCoreModel(coreModelObject.TestSuiteIdentity);
            }
            if (coreModelObject.CategoryIdentity != null)
            {
                CategoryIdentity = new CategoryIdentity();
                CategoryIdentity.ConvertFromCoreModel(coreModelObject.CategoryIdentity);
            }
            if (coreModelObject.Processes != null)
            {
                // Processes is filled in place, so this relies on the constructor default and
                // throws if it was set to null.
                Processes.ConvertFromCoreModel(coreModelObject.Processes);
            }
        }

        #endregion Core Model Conversion
    }
}
