namespace Agility.Sdk.Model.Tenants
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Tenants.AccountSettings"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "AccountSettings", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class AccountSettings : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Tenants.AccountSettings>
    {
        /// <summary>
        /// Gets or sets the maximum number of log on attempts.
        /// </summary>
        [DataMember(Name = "MaximumNumberOfLogOnAttempts", Order = 1, IsRequired = false)]
        public short MaximumNumberOfLogOnAttempts { get; set; }

        /// <summary>
        /// Gets or sets the lock timeout in minutes.
        /// </summary>
        [DataMember(Name = "LockTimeoutInMinutes", Order = 2, IsRequired = false)]
        public short LockTimeoutInMinutes { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Tenants.AccountSettings ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Tenants.AccountSettings();
            coreModelObject.MaximumNumberOfLogOnAttempts = this.MaximumNumberOfLogOnAttempts;
            coreModelObject.LockTimeoutInMinutes = this.LockTimeoutInMinutes;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Tenants.AccountSettings coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.MaximumNumberOfLogOnAttempts = coreModelObject.MaximumNumberOfLogOnAttempts;
            this.LockTimeoutInMinutes = coreModelObject.LockTimeoutInMinutes;
        }
    }
}
