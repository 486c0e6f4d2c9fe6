namespace Agility.Sdk.Model.Processes.Test
{
    using System.Runtime.Serialization;

    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// Represents Test suite import error warning information.
    /// </summary>
    [DataContract(Name = "TestSuiteImportErrorWarning", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class TestSuiteImportErrorWarning : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Processes.Test.TestSuiteImportErrorWarning>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TestSuiteImportErrorWarning"/> class.
        /// </summary>
        public TestSuiteImportErrorWarning()
        {
            // The collections start empty. Deserialization does not run this constructor, so a
            // member the message leaves out stays null, which ConvertToCoreModel skips.
            this.TestSuiteIdentity = new TestSuiteIdentity();
            this.Errors = new ImportErrorsInfoCollection();
            this.Warnings = new ImportWarningsInfoCollection();
        }

        /// <summary>
        /// Gets or sets the TestSuite identity
        /// </summary>
        [DataMember(Name = "TestSuiteIdentity", Order = 0, IsRequired = false)]
        public TestSuiteIdentity TestSuiteIdentity { get; set; }

        /// <summary>
        /// Gets the warnings in collection of <see cref="Model.Processes.ImportWarningsInfo"/> objects. 
        /// </summary>
        [DataMember(Name = "Warnings", Order = 1, IsRequired = false)]
        public ImportWarningsInfoCollection Warnings { get; set; }

        /// <summary>
        /// Gets the errors in collection of <see cref="Model.Processes.ImportErrorsInfo"/> objects.
        /// </summary>
        [DataMember(Name = "Errors", Order = 2, IsRequired = false)]
        public ImportErrorsInfoCollection Errors { get; set; }

        /// <summary>
        /// Gets or sets the extension data that can be set by service
        /// extensions.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts the custom object to core model object
        /// </summary>
        /// <returns>The converted core model object.</returns>
        public DalsaTix.Core.Model.Processes.Test.TestSuiteImportErrorWarning ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Processes.Test.TestSuiteImportErrorWarning coreModelObject = new DalsaTix.Core.Model.Processes.Test.TestSuiteImportErrorWarning();

            // A null identity leaves the core TestSuite at whatever the core constructor set,
            // rather than failing.
            if (this.TestSuiteIdentity != null)
            {
                coreModelObject.TestSuite = this.TestSuiteIdentity.ConvertToCoreModel();
            }

            // Like the identity, a null Errors or Warnings leaves the core collection as the core
            // constructor set it.
            if (this.Errors != null)
            {
                this.Errors.ConvertCollectionToCoreModel(coreModelObject.Errors);
            }

            if (this.Warnings != null)
            {
                this.Warnings.ConvertCollectionToCoreModel(coreModelObject.Warnings);
            }

            return coreModelObject;
        }

        /// <summary>
        /// Converts the core model object to custom object
        /// </summary>
        /// <param name="coreModelObject">The core model object</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Processes.Test.TestSuiteImportErrorWarning coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // A null core member leaves the current value in place, so an object reused across
            // conversions can keep an identity from an earlier call.
            if (coreModelObject.TestSuite != null)
            {
                this.TestSuiteIdentity = new TestSuiteIdentity();
                this.TestSuiteIdentity.ConvertFromCoreModel(coreModelObject.TestSuite);
            }

            if (coreModelObject.Errors != null)
            {
                // A fresh collection is made each time, so items from an earlier conversion are
                // not appended to.
                this.Errors = new ImportErrorsInfoCollection();
                this.Errors.ConvertFromCoreModel(coreModelObject.Errors);
            }

            if (coreModelObject.Warnings != null)
            {
                this.Warnings = new ImportWarningsInfoCollection();
                this.Warnings.ConvertFromCoreModel(coreModelObject.Warnings);
            }
        }
    }
}
