namespace Agility.Sdk.Model.Devices
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Devices.DeviceOverridableSettings"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "DeviceOverridableSettings", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DeviceOverridableSettings : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Devices.DeviceOverridableSettings>
    {
        /// <summary>
        /// Gets or sets the is allow upload.
        /// </summary>
        [DataMember(Name = "IsAllowUpload", Order = 1, IsRequired = false)]
        public bool IsAllowUpload { get; set; }

        /// <summary>
        /// Gets or sets the is obscured.
        /// </summary>
        [DataMember(Name = "IsObscured", Order = 2, IsRequired = false)]
        public bool IsObscured { get; set; }

        /// <summary>
        /// Gets or sets the is overridable.
        /// </summary>
        [DataMember(Name = "IsOverridable", Order = 3, IsRequired = false)]
        public bool IsOverridable { get; set; }

        /// <summary>
        /// Gets or sets the is previewable.
        /// </summary>
        [DataMember(Name = "IsPreviewable", Order = 4, IsRequired = false)]
        public bool IsPreviewable { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        [DataMember(Name = "Name", Order = 5, IsRequired = false)]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the namespace.
        /// </summary>
        [DataMember(Name = "Namespace", Order = 6, IsRequired = false)]
        public string Namespace { get; set; }

        /// <summary>
        /// Gets or sets the upload file extension.
        /// </summary>
        [DataMember(Name = "UploadFileExtension", Order = 7, IsRequired = false)]
        public string UploadFileExtension { get; set; }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        [DataMember(Name = "Value", Order = 8, IsRequired = false)]
        public string Value { get; set; }

        /// <summary>
        /// Gets or sets the password changed.
        /// </summary>
        [DataMember(Name = "PasswordChanged", Order = 9, IsRequired = false)]
        public bool PasswordChanged { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Devices.DeviceOverridableSettings ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Devices.DeviceOverridableSettings();
            coreModelObject.IsAllowUpload = this.IsAllowUpload;
            coreModelObject.IsObscured = this.IsObscured;
            coreModelObject.IsOverridable = this.IsOverridable;
            coreModelObject.IsPreviewable = this.IsPreviewable;
            coreModelObject.Name = this.Name;
            coreModelObject.Namespace = this.Namespace;
            coreModelObject.UploadFileExtension = this.UploadFileExtension;
            coreModelObject.Value = this.Value;
            coreModelObject.PasswordChanged = this.PasswordChanged;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Devices.DeviceOverridableSettings coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.IsAllowUpload = coreModelObject.IsAllowUpload;
            this.IsObscured = coreModelObject.IsObscured;
            this.IsOverridable = coreModelObject.IsOverridable;
            this.IsPreviewable = coreModelObject.IsPreviewable;
            this.Name = coreModelObject.Name;
            this.Namespace = coreModelObject.Namespace;
            this.UploadFileExtension = coreModelObject.UploadFileExtension;
            this.Value = coreModelObject.Value;
            this.PasswordChanged = coreModelObject.PasswordChanged;
        }
    }
}
