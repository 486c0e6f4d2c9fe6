/*
 * Defines two output records and their collection contracts, each mapped between the serialized
 * SDK form and the core model. TestPlanOutput pairs a test case identity, that case's result and a
 * process identity. TestSuiteOutput pairs a test plan's process identity with the plan's result.
 * In both directions, a nested member is converted only when the source has it. Otherwise the
 * target member keeps whatever value it already had: null for a new core object, and the
 * constructor's defaults for TestSuiteOutput.
 */
using System.Runtime.Serialization;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Processes;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;


namespace Agility.Sdk.Model.Processes.Test
{

    /// <summary>
    /// Each of the three members is optional and may be null after deserialization, which is why
    /// both conversions check every one.
    /// </summary>
    [DataContract(Name = "TestPlanOutput", Namespace = "http://www.services.example/agility/services/sdk")]
    public class TestPlanOutput : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Processes.Test.TestPlanOutput>
    {
        [DataMember(Name = "TestCaseIdentity", Order = 0, IsRequired = false)]
        public TestCaseIdentity TestCaseIdentity { get; set; }

        [DataMember(Name = "TestCaseResult", Order = 1, IsRequired = false)]
        public TestResult TestCaseResult { get; set; }

        [DataMember(Name = "TestProcessIdentity", Order = 2, IsRequired = false)]
        public ProcessIdentity TestProcessIdentity { get; set; }


        public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }

        public DalsaTix.Core.Model.Processes.Test.TestPlanOutput ConvertToCoreModel()
        {
            // Members that are null here leave the matching core property at the default of a
            // newly constructed core object.
            var testPlanOutputResult = new DalsaTix.Core.Model.Processes.Test.TestPlanOutput();
            if (this.TestCaseIdentity != null)
            {
                testPlanOutputResult.TestCaseIdentity = this.TestCaseIdentity.ConvertToCoreModel();
            }
            if (this.TestCaseResult != null)
            {
                testPlanOutputResult.TestCaseResult = this.TestCaseResult.ConvertToCoreModel();
            }
            if (this.TestProcessIdentity != null)
            {
                testPlanOutputResult.TestProcessIdentity = this.TestProcessIdentity.ConvertToCoreModel();
            }
            return testPlanOutputResult;
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Processes.Test.TestPlanOutput coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Each present core member gets a newly created SDK object that is then filled, so
            // this instance never shares references with the core object.
            if (coreModelObject.TestCaseIdentity != null)
            {
                this.TestCaseIdentity = new TestCaseIdentity();
                this.TestCaseIdentity.ConvertFromCoreModel(coreModelObject.TestCaseIdentity);
            }
            if (coreModelObject.TestCaseResult != null)
            {
                this.TestCaseResult = new TestResult();
                this.TestCaseResult.ConvertFromCoreModel(coreModelObject.TestCaseResult);
            }
            if (coreModelObject.TestProcessIdentity != null)
            {
                this.TestProcessIdentity = new ProcessIdentity();
                this.TestProcessIdentity.ConvertFromCoreModel(coreModelObject.TestProcessIdentity);
            }
        }
    }

    /// <summary>
    /// The class body is empty; the attribute fixes the serialized collection name, and the base
    /// class fixes the SDK and core element types.
    /// </summary>
    [CollectionDataContract(Name = "TestPlanOutputCollection", Namespace = "http://www.services.example/agility/services/sdk")]
    public class TestPlanOutputCollection : BaseCollection<TestPlanOutput, DalsaTix.Core.Model.Processes.Test.TestPlanOutput>
    {
    }

    [DataContract(Name = "TestSuiteOutput", Namespace = "http://www.services.example/agility/services/sdk")]
    public class TestSuiteOutput : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Processes.Test.TestSuiteOutput>
    {
        /// <summary>
        /// Both members start non-null, so an instance built in code converts fully even if neither
        /// is assigned. DataContractSerializer does not run constructors, so a deserialized
        /// instance can still hold nulls for absent members.
        /// </summary>
        public TestSuiteOutput()
        {
            TestPlanProcessIdentity = new ProcessIdentity();
            TestPlanResult = new TestResult();
        }
        /// <summary>
        /// Gets or sets the TestPlan identity the is associated to the output results.
        /// </summary>
        [DataMember(Name = "TestPlanProcessIdentity", Order = 0, IsRequired = false)]
        public ProcessIdentity TestPlanProcessIdentity { get; set; }

        /// <summary>
        /// Gets or sets the TestSuite output that corresponds to a TestPlan entity.
        /// </summary>
        [DataMember(Name = "TestPlanResult", Order = 1, IsRequired = false)]
        public TestResult TestPlanResult { get; set; }

        public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }

        public DalsaTix.Core.Model.Processes.Test.TestSuiteOutput ConvertToCoreModel()
        {
            var testSuiteOutputResult = new DalsaTix.Core.Model.Processes.Test.TestSuiteOutput();
            // The null check covers deserialized instances whose element was missing, because the
            // constructor default does not apply to them.
            if (TestPlanProcessIdentity != null)
            {
                testSuiteOutputResult.TestPlanProcessIdentity = new DalsaTix.Core.Model.Processes.ProcessIdentity();
                testSuiteOutputResult.TestPlanProcessIdentity = this.TestPlanProcessIdentity.ConvertToCoreModel();
            }
            if (TestPlanResult != null)
            {
                testSuiteOutputResult.TestPlanResult = new DalsaTix.Core.Model.Processes.Test.TestResult();
                testSuiteOutputResult.TestPlanResult = this.TestPlanResult.ConvertToCoreModel();
            }
            return testSuiteOutputResult;
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Processes.Test.TestSuiteOutput coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // If the core member is null, this instance keeps its current value, which for a new
            // instance is the empty object from the constructor, not null.
            if (coreModelObject.TestPlanProcessIdentity != null)
            {
                TestPlanProcessIdentity = new ProcessIdentity();
                TestPlanProcessIdentity.ConvertFromCoreModel(coreModelObject.TestPlanProcessIdentity);
            }
            if (coreModelObject.TestPlanResult != null)
            {
                TestPlanResult = new TestResult();
                TestPlanResult.ConvertFromCoreModel(coreModelObject.TestPlanResult);
            }
        }
    }

    /// <summary>
    /// Like TestPlanOutputCollection, this contract only sets the serialized name and the element
    /// type pair.
    /// </summary>
    [CollectionDataContract(Name = "TestSuiteOutputCollection", Namespace = "http://www.services.example/agility/services/sdk")]
    public class TestSuiteOutputCollection : BaseCollection<TestSuiteOutput, DalsaTix.Core.Model.Processes.Test.TestSuiteOutput>
    {
    }
}
