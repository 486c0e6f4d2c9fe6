namespace Agility.Sdk.Model.Processes.Test
{
    using System.Runtime.Serialization;

    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using SDKConstants = Constants;
    using Resource = Agility.Sdk.Model.Resources.ResourceIdentity;

    /// <summary>
    /// Provides the extended attributes for the test suite version.
    /// </summary>
    [DataContract(Name = "TestSuiteVersion", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class TestSuiteVersion : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Processes.Test.TestSuiteVersion>
    {
        /// <summary>
        /// Gets or sets the test suite identity.
        /// </summary>
        [DataMember(Name = "TestSuiteIdentity", Order = 0, IsRequired = false)]
        public TestSuiteIdentity TestSuiteIdentity { get; set; }

        /// <summary>
        /// Gets or sets the last modified date.
        /// </summary>
        [DataMember(Name = "LastModifiedDate", Order = 1, IsRequired = false)]
        public System.DateTime LastModifiedDate { get; set; }

        /// <summary>
        /// Gets or sets the lastmodofied by user information.
        /// </summary>
        [DataMember(Name = "LastModifiedBy", Order = 2, IsRequired = false)]
        public Resource LastModifiedBy { get; set; }

        /// <summary>
        /// Gets or sets the extension data that can be set by service
        /// extensions.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts the custom object to core model object.
        /// </summary>
        /// <returns>The converted core model object.</returns>
        public DalsaTix.Core.Model.Processes.Test.TestSuiteVersion ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Processes.Test.TestSuiteVersion coreModelObject = new DalsaTix.Core.Model.Processes.Test.TestSuiteVersion();

            // Only the reference members are guarded; a missing identity or user leaves the core
            // default.
            if (this.TestSuiteIdentity != null)
            {
                coreModelObject.TestSuiteIdentity = this.TestSuiteIdentity.ConvertToCoreModel();
            }

            if (this.LastModifiedBy != null)
            {
                coreModelObject.LastModifiedBy = this.LastModifiedBy.ConvertToCoreModel();
            }

            // The date is always copied, including DateTime.MinValue when never set.
            coreModelObject.LastModifiedDate = this.LastModifiedDate;

            return coreModelObject;
        }

        /// <summary>
        /// Converts the core model object to custom object
        /// </summary>
        /// <param name="coreModelObject">The core model object</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Processes.Test.TestSuiteVersion coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // A null core member leaves the existing value here untouched rather than clearing it.
            if (coreModelObject.TestSuiteIdentity != null)
            {
                this.TestSuiteIdentity = new TestSuiteIdentity();
                this.TestSuiteIdentity.ConvertFromCoreModel(coreModelObject.TestSuiteIdentity);
            }

            if (coreModelObject.LastModifiedBy != null)
            {
                this.LastModifiedBy = new Resources.ResourceIdentity();
                this.LastModifiedBy.ConvertFromCoreModel(coreModelObject.LastModifiedBy);
            }

            // Copied without a check, as DateTime cannot be null.
            this.LastModifiedDate = coreModelObject.LastModifiedDate;
        }
    }
}
