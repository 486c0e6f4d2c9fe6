namespace Agility.Sdk.Model.Capture
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Capture.SimpleField"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "SimpleField", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class SimpleField : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.SimpleField>
    {
        /// <summary>
        /// Gets or sets the default value.
        /// </summary>
        [DataMember(Name = "DefaultValue", Order = 1, IsRequired = false)]
        public object DefaultValue { get; set; }

        /// <summary>
        /// Gets or sets the choice items source.
        /// </summary>
        [DataMember(Name = "ChoiceItemsSource", Order = 2, IsRequired = false)]
        public Agility.Sdk.Model.Lookups.LookupItemCollection ChoiceItemsSource { get; set; }

        /// <summary>
        /// Gets or sets the lookup.
        /// </summary>
        [DataMember(Name = "Lookup", Order = 3, IsRequired = false)]
        public Agility.Sdk.Model.Lookups.LookupIdentity Lookup { get; set; }

        /// <summary>
        /// Gets or sets the is default value overridden.
        /// </summary>
        [DataMember(Name = "IsDefaultValueOverridden", Order = 4, IsRequired = false)]
        public bool IsDefaultValueOverridden { get; set; }

        /// <summary>
        /// Gets or sets the validate value against choice values.
        /// </summary>
        [DataMember(Name = "ValidateValueAgainstChoiceValues", Order = 5, IsRequired = false)]
        public bool ValidateValueAgainstChoiceValues { get; set; }

        /// <summary>
        /// Gets or sets the identity.
        /// </summary>
        [DataMember(Name = "Identity", Order = 6, IsRequired = false)]
        public Agility.Sdk.Model.Capture.FieldIdentity Identity { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        [DataMember(Name = "Name", Order = 7, IsRequired = false)]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the display name.
        /// </summary>
        [DataMember(Name = "DisplayName", Order = 8, IsRequired = false)]
        public string DisplayName { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        [DataMember(Name = "Description", Order = 9, IsRequired = false)]
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the field type.
        /// </summary>
        [DataMember(Name = "FieldType", Order = 10, IsRequired = false)]
        public Int16 FieldType { get; set; }

        /// <summary>
        /// Gets or sets the validators.
        /// </summary>
        [DataMember(Name = "Validators", Order = 11, IsRequired = false)]
        public Agility.Sdk.Model.Capture.Validation.ValidatorIdentityCollection Validators { get; set; }

        /// <summary>
        /// Gets or sets the formatter.
        /// </summary>
        [DataMember(Name = "Formatter", Order = 12, IsRequired = false)]
        public Agility.Sdk.Model.Capture.Formatting.FormatterIdentity Formatter { get; set; }

        /// <summary>
        /// Gets or sets the verification.
        /// </summary>
        [DataMember(Name = "Verification", Order = 13, IsRequired = false)]
        public Agility.Sdk.Model.Capture.Verification.VerificationSettings Verification { get; set; }

        /// <summary>
        /// Gets or sets the is inherited.
        /// </summary>
        [DataMember(Name = "IsInherited", Order = 14, IsRequired = false)]
        public bool IsInherited { get; set; }

        /// <summary>
        /// Gets or sets the require manual field confirmation.
        /// </summary>
        [DataMember(Name = "RequireManualFieldConfirmation", Order = 15, IsRequired = false)]
        public bool RequireManualFieldConfirmation { get; set; }

        /// <summary>
        /// Gets or sets the always valid.
        /// </summary>
        [DataMember(Name = "AlwaysValid", Order = 16, IsRequired = false)]
        public bool AlwaysValid { get; set; }

        /// <summary>
        /// Gets or sets the is overridden.
        /// </summary>
        [DataMember(Name = "IsOverridden", Order = 17, IsRequired = false)]
        public bool IsOverridden { get; set; }

        /// <summary>
        /// Gets or sets the is formatter overridden.
        /// </summary>
        [DataMember(Name = "IsFormatterOverridden", Order = 18, IsRequired = false)]
        public bool IsFormatterOverridden { get; set; }

        /// <summary>
        /// Gets or sets the monitor for automatic online learning.
        /// </summary>
        [DataMember(Name = "MonitorForAutomaticOnlineLearning", Order = 19, IsRequired = false)]
        public bool MonitorForAutomaticOnlineLearning { get; set; }

        /// <summary>
        /// Gets or sets the editable.
        /// </summary>
        [DataMember(Name = "Editable", Order = 20, IsRequired = false)]
        public bool Editable { get; set; }

        /// <summary>
        /// Gets or sets the is optional.
        /// </summary>
        [DataMember(Name = "IsOptional", Order = 21, IsRequired = false)]
        public bool IsOptional { get; set; }

        /// <summary>
        /// Gets or sets the field group name.
        /// </summary>
        [DataMember(Name = "FieldGroupName", Order = 22, IsRequired = false)]
        public string FieldGroupName { get; set; }

        /// <summary>
        /// Gets or sets the field group id.
        /// </summary>
        [DataMember(Name = "FieldGroupId", Order = 23, IsRequired = false)]
        public string FieldGroupId { get; set; }

        /// <summary>
        /// Gets or sets the exclude from analytics.
        /// </summary>
        [DataMember(Name = "ExcludeFromAnalytics", Order = 24, IsRequired = false)]
        public bool ExcludeFromAnalytics { get; set; }

        /// <summary>
        /// Gets or sets the all field changes.
        /// </summary>
        [DataMember(Name = "AllFieldChanges", Order = 25, IsRequired = false)]
        public bool AllFieldChanges { get; set; }

        /// <summary>
        /// Gets or sets the mask value in analytics.
        /// </summary>
        [DataMember(Name = "MaskValueInAnalytics", Order = 26, IsRequired = false)]
        public bool MaskValueInAnalytics { get; set; }

        /// <summary>
        /// Gets or sets the mask image for hidden field.
        /// </summary>
        [DataMember(Name = "MaskImageForHiddenField", Order = 27, IsRequired = false)]
        public bool MaskImageForHiddenField { get; set; }

        /// <summary>
        /// Gets or sets the is predefined column.
        /// </summary>
        [DataMember(Name = "IsPredefinedColumn", Order = 28, IsRequired = false)]
        public bool IsPredefinedColumn { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Capture.SimpleField ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Capture.SimpleField();
            coreModelObject.DefaultValue = this.DefaultValue;
            if (this.ChoiceItemsSource != null)
            {
                coreModelObject.ChoiceItemsSource = new DalsaTix.Core.Model.Entities.ChoiceDataSourceEntityCollection();
                this.ChoiceItemsSource.ConvertCollectionToCoreModel(coreModelObject.ChoiceItemsSource);
            }
            if (this.Lookup != null)
            {
                coreModelObject.Lookup = this.Lookup.ConvertToCoreModel();
            }
            coreModelObject.IsDefaultValueOverridden = this.IsDefaultValueOverridden;
            coreModelObject.ValidateValueAgainstChoiceValues = this.ValidateValueAgainstChoiceValues;
            if (this.Identity != null)
            {
                coreModelObject.Identity = this.Identity.ConvertToCoreModel();
            }
            coreModelObject.Name = this.Name;
            coreModelObject.DisplayName = this.DisplayName;
            coreModelObject.Description = this.Description;
            coreModelObject.FieldType = (DalsaTix.Core.Model.Enumerations.CaptureFieldType)this.FieldType;
            if (this.Validators != null)
            {
                coreModelObject.Validators = new DalsaTix.Core.Model.Capture.Validation.ValidatorIdentityCollection();
                this.Validators.ConvertCollectionToCoreModel(coreModelObject.Validators);
            }
            if (this.Formatter != null)
            {
                coreModelObject.Formatter = this.Formatter.ConvertToCoreModel();
            }
            if (this.Verification != null)
            {
                coreModelObject.Verification = this.Verification.ConvertToCoreModel();
            }
            coreModelObject.IsInherited = this.IsInherited;
            coreModelObject.RequireManualFieldConfirmation = this.RequireManualFieldConfirmation;
            coreModelObject.AlwaysValid = this.AlwaysValid;
            coreModelObject.IsOverridden = this.IsOverridden;
            coreModelObject.IsFormatterOverridden = this.IsFormatterOverridden;
            coreModelObject.MonitorForAutomaticOnlineLearning = this.MonitorForAutomaticOnlineLearning;
            coreModelObject.Editable = this.Editable;
            coreModelObject.IsOptional = this.IsOptional;
            coreModelObject.FieldGroupName = this.FieldGroupName;
            coreModelObject.FieldGroupId = this.FieldGroupId;
            coreModelObject.ExcludeFromAnalytics = this.ExcludeFromAnalytics;
            coreModelObject.AllFieldChanges = this.AllFieldChanges;
            coreModelObject.MaskValueInAnalytics = this.MaskValueInAnalytics;
            coreModelObject.MaskImageForHiddenField = this.MaskImageForHiddenField;
            coreModelObject.IsPredefinedColumn = this.IsPredefinedColumn;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.SimpleField coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.DefaultValue = coreModelObject.DefaultValue;
            if (coreModelObject.ChoiceItemsSource != null)
            {
                this.ChoiceItemsSource = new Agility.Sdk.Model.Lookups.LookupItemCollection();
                this.ChoiceItemsSource.ConvertFromCoreModel(coreModelObject.ChoiceItemsSource);
            }
            if (coreModelObject.Lookup != null)
            {
                this.Lookup = new Agility.Sdk.Model.Lookups.LookupIdentity();
                this.Lookup.ConvertFromCoreModel(coreModelObject.Lookup);
            }
            this.IsDefaultValueOverridden = coreModelObject.IsDefaultValueOverridden;
            this.ValidateValueAgainstChoiceValues = coreModelObject.ValidateValueAgainstChoiceValues;
            if (coreModelObject.Identity != null)
            {
                this.Identity = new Agility.Sdk.Model.Capture.FieldIdentity();
                this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
            }
            this.Name = coreModelObject.Name;
            this.DisplayName = coreModelObject.DisplayName;
            this.Description = coreModelObject.Description;
            this.FieldType = (Int16)coreModelObject.FieldType;
            if (coreModelObject.Validators != null)
            {
                this.Validators = new Agility.Sdk.Model.Capture.Validation.ValidatorIdentityCollection();
                this.Validators.ConvertFromCoreModel(coreModelObject.Validators);
            }
            if (coreModelObject.Formatter != null)
            {
                this.Formatter = new Agility.Sdk.Model.Capture.Formatting.FormatterIdentity();
                this.Formatter.ConvertFromCoreModel(coreModelObject.Formatter);
            }
            if (coreModelObject.Verification != null)
            {
                this.Verification = new Agility.Sdk.Model.Capture.Verification.VerificationSettings();
                this.Verification.ConvertFromCoreModel(coreModelObject.Verification);
            }
            this.IsInherited = coreModelObject.IsInherited;
            this.RequireManualFieldConfirmation = coreModelObject.RequireManualFieldConfirmation;
            this.AlwaysValid = coreModelObject.AlwaysValid;
            this.IsOverridden = coreModelObject.IsOverridden;
            this.IsFormatterOverridden = coreModelObject.IsFormatterOverridden;
            this.MonitorForAutomaticOnlineLearning = coreModelObject.MonitorForAutomaticOnlineLearning;
            this.Editable = coreModelObject.Editable;
            this.IsOptional = coreModelObject.IsOptional;
            this.FieldGroupName = coreModelObject.FieldGroupName;
            this.FieldGroupId = coreModelObject.FieldGroupId;
            this.ExcludeFromAnalytics = coreModelObject.ExcludeFromAnalytics;
            this.AllFieldChanges = coreModelObject.AllFieldChanges;
            this.MaskValueInAnalytics = coreModelObject.MaskValueInAnalytics;
            this.MaskImageForHiddenField = coreModelObject.MaskImageForHiddenField;
            this.IsPredefinedColumn = coreModelObject.IsPredefinedColumn;
        }
    }
}
