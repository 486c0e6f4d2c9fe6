namespace Agility.Sdk.Model.Capture.Import
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Capture.Import.PassiveImportSourceSettings"/>, converted to and from it member by member.
    /// </summary>
    [KnownType(typeof(FileSourceSettings))]
    [KnownType(typeof(CloudFileImportSourceSettings))]
    [DataContract(Name = "PassiveImportSourceSettings", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class PassiveImportSourceSettings : ImportSourceSettings, IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.Import.ImportSourceSettings>
    {
        /// <summary>
        /// Raised when a property changes.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged for the property named.
        /// </summary>
        /// <param name="propertyName">The property changed.</param>
        protected void OnPropertyChanged(string propertyName)
        {
            System.ComponentModel.PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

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
        /// Converts this object to the core model.
        /// </summary>
        public override DalsaTix.Core.Model.Capture.Import.ImportSourceSettings ConvertToCoreModel()
        {
            return this.ConvertToCoreModel(new DalsaTix.Core.Model.Capture.Import.PassiveImportSourceSettings());
        }

        /// <summary>
        /// Fills the members held here into the core settings given, which a source has made of
        /// itself.
        /// </summary>
        public DalsaTix.Core.Model.Capture.Import.ImportSourceSettings ConvertToCoreModel(DalsaTix.Core.Model.Capture.Import.ImportSourceSettings coreSettings)
        {
            ArgumentValidator.ValidateForNotNull("coreSettings", coreSettings);
            var coreModelObject = (DalsaTix.Core.Model.Capture.Import.PassiveImportSourceSettings)coreSettings;
            coreModelObject.NormalizeImages = this.NormalizeImages;
            coreModelObject.MaxConcurrentPollSize = this.MaxConcurrentPollSize;
            coreModelObject.PollCycleInSeconds = this.PollCycleInSeconds;
            coreModelObject.UserName = this.UserName;
            coreModelObject.Password = this.Password;
            coreModelObject.UserNameSecret = this.UserNameSecret;
            coreModelObject.PasswordSecret = this.PasswordSecret;
            coreModelObject.CredentialStorageType = (DalsaTix.Core.Model.Enumerations.CredentialStorageType)this.CredentialStorageType;
            coreModelObject.PasswordChanged = this.PasswordChanged;
            coreModelObject.PassiveInputId = this.PassiveInputId;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.Import.ImportSourceSettings coreSettings)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreSettings);
            base.ConvertFromCoreModel(coreSettings);
            var coreModelObject = (DalsaTix.Core.Model.Capture.Import.PassiveImportSourceSettings)coreSettings;
            this.PollCycleInSeconds = coreModelObject.PollCycleInSeconds;
            this.UserName = coreModelObject.UserName;
            this.Password = coreModelObject.Password;
            this.UserNameSecret = coreModelObject.UserNameSecret;
            this.PasswordSecret = coreModelObject.PasswordSecret;
            this.CredentialStorageType = (Int16)coreModelObject.CredentialStorageType;
            this.PasswordChanged = coreModelObject.PasswordChanged;
            this.PassiveInputId = coreModelObject.PassiveInputId;
        }
    }
}
