namespace Agility.Sdk.Model.Processes.Test
{
    using System.Runtime.Serialization;

    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using SDKConstants = Constants;
    using Resource = Agility.Sdk.Model.Resources.ResourceIdentity;

    /// <summary>
    /// Provides additional information on the test suite.
    /// </summary>
    [DataContract(Name = "TestSuiteSummary", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class TestSuiteSummary : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Processes.Test.TestSuiteSummary>
    {
        /// <summary>
        /// Gets or sets the test suite identity.
        /// </summary>
        [DataMember(Name = "TestSuiteIdentity", Order = 0, IsRequired = false)]
        public TestSuiteIdentity TestSuiteIdentity { get; set; }

        /// <summary>
        /// Gets or sets the lastmodifiedbyuser information.
        /// </summary>
        [DataMember(Name = "LastModifiedByUser", Order = 1, IsRequired = false)]
        public Resource LastModifiedByUser { get; set; }

        /// <summary>
        /// Gets or sets the lock information.
        /// </summary>
        [DataMember(Name = "LockedBy", Order = 2, IsRequired = false)]
        public Resource LockedBy { get; set; }

        /// <summary>
        /// Gets or sets the last modified date.
        /// </summary>
        [DataMember(Name = "LastModifiedByDate", Order = 3, IsRequired = false)]
        public System.DateTime LastModifiedByDate { get; set; }

        /// <summary>
        /// Gets or sets the extension data that can be set by service
        /// extensions.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts the custom object to core model object.
        /// </summary>
        /// <returns>The converted core model object.</returns>
        public DalsaTix.Core.Model.Processes.Test.TestSuiteSummary ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Processes.Test.TestSuiteSummary coreModelObject = new DalsaTix.Core.Model.Processes.Test.TestSuiteSummary();

            // Each reference member is converted only when set; a null one leaves the core
            // default.
            if (this.TestSuiteIdentity != null)
            {
                coreModelObject.TestSuiteIdentity = this.TestSuiteIdentity.ConvertToCoreModel();
            }

            if (this.LastModifiedByUser != null)
            {
                coreModelObject.LastModifiedByUser = this.LastModifiedByUser.ConvertToCoreModel();
            }

            if (this.LockedBy != null)
            {
                coreModelObject.LockedBy = this.LockedBy.ConvertToCoreModel();
            }

            // The date is a value type and is always copied; an unset date travels as
            // DateTime.MinValue, not as absent.
            coreModelObject.LastModifiedByDate = this.LastModifiedByDate;

            return coreModelObject;
        }

        /// <summary>
        /// Converts the core model object to custom object
        /// </summary>
        /// <param name="coreModelObject">The core model object</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Processes.Test.TestSuiteSummary coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Null core members are skipped, so a previously set value on this object survives the
            // call.
            if (coreModelObject.TestSuiteIdentity != null)
            {
                this.TestSuiteIdentity = new TestSuiteIdentity();
                this.TestSuiteIdentity.ConvertFromCoreModel(coreModelObject.TestSuiteIdentity);
            }

            if (coreModelObject.LastModifiedByUser != null)
            {
                // A new identity is made before filling, so LastModifiedByUser and LockedBy never
                // share one instance.
                this.LastModifiedByUser = new Resources.ResourceIdentity();
                this.LastModifiedByUser.ConvertFromCoreModel(coreModelObject.LastModifiedByUser);
            }

            if (coreModelObject.LockedBy != null)
            {
                this.LockedBy = new Resources.ResourceIdentity();
                this.LockedBy.ConvertFromCoreModel(coreModelObject.LockedBy);
            }

            // Copied unconditionally, so a core default date overwrites any date already held
            // here.
            this.LastModifiedByDate = coreModelObject.LastModifiedByDate;
        }
    }
}
