namespace Agility.Sdk.Model.Capture.Formatting
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Capture.Formatting.FieldFormatter"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "FieldFormatter", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class FieldFormatter : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.Formatting.FieldFormatter>
    {
        /// <summary>
        /// Creates an empty field formatter.
        /// </summary>
        public FieldFormatter()
        {
        }

        /// <summary>
        /// Creates a field formatter of the given formatter type.
        /// </summary>
        public FieldFormatter(short formatterType)
        {
            this.FormatterType = formatterType;
        }

        /// <summary>
        /// Gets or sets the identity.
        /// </summary>
        [DataMember(Name = "Identity", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.Capture.Formatting.FormatterIdentity Identity { get; set; }

        /// <summary>
        /// Gets or sets the formatter.
        /// </summary>
        [DataMember(Name = "Formatter", Order = 2, IsRequired = false)]
        public Agility.Sdk.Model.Capture.Formatting.Formatter Formatter { get; set; }

        /// <summary>
        /// Gets or sets the category.
        /// </summary>
        [DataMember(Name = "Category", Order = 3, IsRequired = false)]
        public Agility.Sdk.Model.Categories.CategoryIdentity Category { get; set; }

        /// <summary>
        /// Gets or sets the last modified date.
        /// </summary>
        [DataMember(Name = "LastModifiedDate", Order = 4, IsRequired = false)]
        public System.DateTime LastModifiedDate { get; set; }

        /// <summary>
        /// Gets or sets the last modified user.
        /// </summary>
        [DataMember(Name = "LastModifiedUser", Order = 5, IsRequired = false)]
        public Agility.Sdk.Model.Resources.ResourceIdentity LastModifiedUser { get; set; }

        /// <summary>
        /// Gets or sets the formatter type.
        /// </summary>
        [DataMember(Name = "FormatterType", Order = 6, IsRequired = false)]
        public Int16 FormatterType { get; set; }

        /// <summary>
        /// Keeps members from a newer contract across a round trip.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Capture.Formatting.FieldFormatter ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Capture.Formatting.FieldFormatter();
            if (this.Identity != null)
            {
                coreModelObject.Identity = this.Identity.ConvertToCoreModel();
            }
            if (this.Formatter != null)
            {
                coreModelObject.Formatter = this.Formatter.ConvertToCoreModel();
            }
            if (this.Category != null)
            {
                coreModelObject.Category = this.Category.ConvertToCoreModel();
            }
            coreModelObject.LastModifiedDate = this.LastModifiedDate;
            if (this.LastModifiedUser != null)
            {
                coreModelObject.LastModifiedUser = this.LastModifiedUser.ConvertToCoreModel();
            }
            coreModelObject.FormatterType = (DalsaTix.Core.Model.Enumerations.FieldFormatterType)this.FormatterType;
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.Formatting.FieldFormatter coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            if (coreModelObject.Identity != null)
            {
                this.Identity = new Agility.Sdk.Model.Capture.Formatting.FormatterIdentity();
                this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
            }
            if (coreModelObject.Formatter != null)
            {
                // The SDK formatter of the core one's kind, so that its own conversion runs (as GlobalFieldValidator picks its validator).
                switch (coreModelObject.FormatterType)
                {
                    case DalsaTix.Core.Model.Enumerations.FieldFormatterType.Date:
                        this.Formatter = new DateFormatter();
                        break;
                    case DalsaTix.Core.Model.Enumerations.FieldFormatterType.Amount:
                        this.Formatter = new AmountFormatter();
                        break;
                    case DalsaTix.Core.Model.Enumerations.FieldFormatterType.Percentage:
                        this.Formatter = new PercentageFormatter();
                        break;
                    case DalsaTix.Core.Model.Enumerations.FieldFormatterType.BusinessRule:
                        this.Formatter = new BusinessRuleFormatter();
                        break;
                    default:
                        this.Formatter = new Agility.Sdk.Model.Capture.Formatting.Formatter();
                        break;
                }

                this.Formatter.ConvertFromCoreModel(coreModelObject.Formatter);
            }
            if (coreModelObject.Category != null)
            {
                this.Category = new Agility.Sdk.Model.Categories.CategoryIdentity();
                this.Category.ConvertFromCoreModel(coreModelObject.Category);
            }
            this.LastModifiedDate = coreModelObject.LastModifiedDate;
            if (coreModelObject.LastModifiedUser != null)
            {
                this.LastModifiedUser = new Agility.Sdk.Model.Resources.ResourceIdentity();
                this.LastModifiedUser.ConvertFromCoreModel(coreModelObject.LastModifiedUser);
            }
            this.FormatterType = (Int16)coreModelObject.FormatterType;
        }
    }
}
