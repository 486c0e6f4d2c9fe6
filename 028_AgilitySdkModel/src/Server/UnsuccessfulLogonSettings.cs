namespace Agility.Sdk.Model.Server
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Server.UnsuccessfulLogonSettings"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "UnsuccessfulLogonSettings", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class UnsuccessfulLogonSettings : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Server.UnsuccessfulLogonSettings>
    {
        /// <summary>
        /// Gets or sets the maximum number of logon attempts.
        /// </summary>
        [DataMember(Name = "MaximumNumberOfLogonAttempts", Order = 1, IsRequired = false)]
        public int MaximumNumberOfLogonAttempts { get; set; }

        /// <summary>
        /// Gets or sets the lock timeout in minutes.
        /// </summary>
        [DataMember(Name = "LockTimeoutInMinutes", Order = 2, IsRequired = false)]
        public int LockTimeoutInMinutes { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Server.UnsuccessfulLogonSettings ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Server.UnsuccessfulLogonSettings();
            coreModelObject.MaximumNumberOfLogonAttempts = this.MaximumNumberOfLogonAttempts;
            coreModelObject.LockTimeoutInMinutes = this.LockTimeoutInMinutes;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Server.UnsuccessfulLogonSettings coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.MaximumNumberOfLogonAttempts = coreModelObject.MaximumNumberOfLogonAttempts;
            this.LockTimeoutInMinutes = coreModelObject.LockTimeoutInMinutes;
        }
    }
}
