namespace Agility.Sdk.Model.Capture.Import
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Capture.Import.PassiveImportSourceSettings"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "PassiveImportSourceSettings", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class PassiveImportSourceSettings : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.Import.PassiveImportSourceSettings>
    {
        /// <summary>
        /// Gets or sets the poll cycle in seconds.
        /// </summary>
        [DataMember(Name = "PollCycleInSeconds", Order = 1, IsRequired = false)]
        public int PollCycleInSeconds { get; set; }

        /// <summary>
        /// Gets or sets the user name.
        /// </summary>
        [DataMember(Name = "UserName", Order = 2, IsRequired = false)]
        public string UserName { get; set; }

        /// <summary>
        /// Gets or sets the password.
        /// </summary>
        [DataMember(Name = "Password", Order = 3, IsRequired = false)]
        public string Password { get; set; }

        /// <summary>
        /// Gets or sets the user name secret.
        /// </summary>
        [DataMember(Name = "UserNameSecret", Order = 4, IsRequired = false)]
        public string UserNameSecret { get; set; }

        /// <summary>
        /// Gets or sets the password secret.
        /// </summary>
        [DataMember(Name = "PasswordSecret", Order = 5, IsRequired = false)]
        public string PasswordSecret { get; set; }

        /// <summary>
        /// Gets or sets the credential storage type.
        /// </summary>
        [DataMember(Name = "CredentialStorageType", Order = 6, IsRequired = false)]
        public Int16 CredentialStorageType { get; set; }

        /// <summary>
        /// Gets or sets the password changed.
        /// </summary>
        [DataMember(Name = "PasswordChanged", Order = 7, IsRequired = false)]
        public bool PasswordChanged { get; set; }

        /// <summary>
        /// Gets or sets the passive input id.
        /// </summary>
        [DataMember(Name = "PassiveInputId", Order = 8, IsRequired = false)]
        public string PassiveInputId { get; set; }

        /// <summary>
        /// Gets or sets the normalize images.
        /// </summary>
        [DataMember(Name = "NormalizeImages", Order = 9, IsRequired = false)]
        public bool NormalizeImages { get; set; }

        /// <summary>
        /// Gets or sets the max concurrent poll size.
        /// </summary>
        [DataMember(Name = "MaxConcurrentPollSize", Order = 10, IsRequired = false)]
        public short MaxConcurrentPollSize { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Capture.Import.PassiveImportSourceSettings ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Capture.Import.PassiveImportSourceSettings();
            coreModelObject.PollCycleInSeconds = this.PollCycleInSeconds;
            coreModelObject.UserName = this.UserName;
            coreModelObject.Password = this.Password;
            coreModelObject.UserNameSecret = this.UserNameSecret;
            coreModelObject.PasswordSecret = this.PasswordSecret;
            coreModelObject.CredentialStorageType = (DalsaTix.Core.Model.Enumerations.CredentialStorageType)this.CredentialStorageType;
            coreModelObject.PasswordChanged = this.PasswordChanged;
            coreModelObject.PassiveInputId = this.PassiveInputId;
            coreModelObject.NormalizeImages = this.NormalizeImages;
            coreModelObject.MaxConcurrentPollSize = this.MaxConcurrentPollSize;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.Import.PassiveImportSourceSettings coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.PollCycleInSeconds = coreModelObject.PollCycleInSeconds;
            this.UserName = coreModelObject.UserName;
            this.Password = coreModelObject.Password;
            this.UserNameSecret = coreModelObject.UserNameSecret;
            this.PasswordSecret = coreModelObject.PasswordSecret;
            this.CredentialStorageType = (Int16)coreModelObject.CredentialStorageType;
            this.PasswordChanged = coreModelObject.PasswordChanged;
            this.PassiveInputId = coreModelObject.PassiveInputId;
            this.NormalizeImages = coreModelObject.NormalizeImages;
            this.MaxConcurrentPollSize = coreModelObject.MaxConcurrentPollSize;
        }
    }
}
