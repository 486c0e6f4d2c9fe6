/*
 * Carries a document type definition across the SDK service contract and maps it to and from the
 * core model's DocumentType. Scalar members are copied as they are, and Status is cast between
 * Int16 and the core CaptureItemStatus enum. Each nested SDK member is converted by its own
 * ConvertToCoreModel or ConvertFromCoreModel. Null nested members are skipped in both directions,
 * except PdfSettings on the way in. PdfSettings already has the core type, so it crosses without
 * any conversion step. The Order values on the data members set the element order that the
 * serializer writes and expects.
 */
namespace Agility.Sdk.Model.Capture
{
    using System;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// The SDK form of <see cref="DalsaTix.Core.Model.Capture.DocumentType"/>, converted to and from it member by member.
    /// </summary>
    [DataContract(Name = "DocumentType", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DocumentType : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.DocumentType>
    {
        /// <summary>
        /// Gets or sets the identity.
        /// </summary>
        [DataMember(Name = "Identity", Order = 1, IsRequired = false)]
        public Agility.Sdk.Model.Capture.DocumentTypeIdentity Identity { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        [DataMember(Name = "Name", Order = 2, IsRequired = false)]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        [DataMember(Name = "Description", Order = 3, IsRequired = false)]
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the status.
        /// </summary>
        [DataMember(Name = "Status", Order = 4, IsRequired = false)]
        public Int16 Status { get; set; }

        /// <summary>
        /// Gets or sets the field groups.
        /// </summary>
        [DataMember(Name = "FieldGroups", Order = 5, IsRequired = false)]
        public Agility.Sdk.Model.Capture.FieldGroupCollection FieldGroups { get; set; }

        /// <summary>
        /// Gets or sets the document type validator.
        /// </summary>
        [DataMember(Name = "DocumentTypeValidator", Order = 6, IsRequired = false)]
        public Agility.Sdk.Model.Capture.Validation.DocumentTypeValidator DocumentTypeValidator { get; set; }

        /// <summary>
        /// Gets or sets the parent document type.
        /// </summary>
        [DataMember(Name = "ParentDocumentType", Order = 7, IsRequired = false)]
        public Agility.Sdk.Model.Capture.DocumentTypeIdentity ParentDocumentType { get; set; }

        /// <summary>
        /// Gets or sets the has standard validator.
        /// </summary>
        [DataMember(Name = "HasStandardValidator", Order = 8, IsRequired = false)]
        public bool HasStandardValidator { get; set; }

        /// <summary>
        /// Gets or sets the name template.
        /// </summary>
        [DataMember(Name = "NameTemplate", Order = 9, IsRequired = false)]
        public string NameTemplate { get; set; }

        /// <summary>
        /// Gets or sets the online learning folder id.
        /// </summary>
        [DataMember(Name = "OnlineLearningFolderId", Order = 10, IsRequired = false)]
        public string OnlineLearningFolderId { get; set; }

        /// <summary>
        /// Gets or sets the automatic online learning enabled.
        /// </summary>
        [DataMember(Name = "AutomaticOnlineLearningEnabled", Order = 11, IsRequired = false)]
        public bool AutomaticOnlineLearningEnabled { get; set; }

        /// <summary>
        /// Gets or sets the forms.
        /// </summary>
        [DataMember(Name = "Forms", Order = 12, IsRequired = false)]
        public Agility.Sdk.Model.Capture.CaptureForms Forms { get; set; }

        /// <summary>
        /// Gets or sets the available for manual classification.
        /// </summary>
        [DataMember(Name = "AvailableForManualClassification", Order = 13, IsRequired = false)]
        public bool AvailableForManualClassification { get; set; }

        /// <summary>
        /// Gets or sets the table field export delimiter.
        /// </summary>
        [DataMember(Name = "TableFieldExportDelimiter", Order = 14, IsRequired = false)]
        public string TableFieldExportDelimiter { get; set; }

        /// <summary>
        /// Gets or sets the template image.
        /// </summary>
        [DataMember(Name = "TemplateImage", Order = 15, IsRequired = false)]
        public Agility.Sdk.Model.Assets.AssetIdentity TemplateImage { get; set; }

        /// <summary>
        /// Gets or sets the is template image overriden.
        /// </summary>
        [DataMember(Name = "IsTemplateImageOverriden", Order = 16, IsRequired = false)]
        public bool IsTemplateImageOverriden { get; set; }

        /// <summary>
        /// Gets or sets the monitor for classification online learning.
        /// </summary>
        [DataMember(Name = "MonitorForClassificationOnlineLearning", Order = 17, IsRequired = false)]
        public bool MonitorForClassificationOnlineLearning { get; set; }

        /// <summary>
        /// Gets or sets the post validation handler.
        /// </summary>
        [DataMember(Name = "PostValidationHandler", Order = 18, IsRequired = false)]
        public Agility.Sdk.Model.Capture.Validation.PostValidationHandler PostValidationHandler { get; set; }

        /// <summary>
        /// Gets or sets the is partial.
        /// </summary>
        [DataMember(Name = "IsPartial", Order = 19, IsRequired = false)]
        public bool IsPartial { get; set; }

        /// <summary>
        /// Gets or sets the custom zoom.
        /// </summary>
        [DataMember(Name = "CustomZoom", Order = 20, IsRequired = false)]
        public Agility.Sdk.Model.Capture.DocumentTypeCustomZoom CustomZoom { get; set; }

        /// <summary>
        /// Gets or sets the settings used to create a PDF from a document of this type.
        /// </summary>
        [DataMember(Name = "PdfSettings", Order = 21, IsRequired = false)]
        public DalsaTix.Core.Model.Capture.DocumentTypePdfSettings PdfSettings { get; set; }

        /// <summary>
        /// Gets or sets the document type field validators.
        /// </summary>
        [DataMember(Name = "FieldValidators", Order = 22, IsRequired = false)]
        public Agility.Sdk.Model.Capture.Validation.FieldValidatorCollection FieldValidators { get; set; }

        /// <summary>
        /// Holds elements the serializer met in incoming data that no member here maps, so they can
        /// be written back when this object is serialized again. Neither conversion method copies
        /// it, so such data never reaches the core object.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts this object to the core model.
        /// </summary>
        public DalsaTix.Core.Model.Capture.DocumentType ConvertToCoreModel()
        {
            // A fresh core object is built on each call, so any member skipped below keeps
            // whatever value the core constructor gives it.
            var coreModelObject = new DalsaTix.Core.Model.Capture.DocumentType();
            // Nested members are converted only when set. A null here leaves the core member at
            // its default instead of calling a method on null.
            if (this.Identity != null)
            {
                // Identity and ParentDocumentType are both DocumentTypeIdentity values, so they go
                // through the same identity conversion.
                coreModelObject.Identity = this.Identity.ConvertToCoreModel();
            }
            coreModelObject.Name = this.Name;
            coreModelObject.Description = this.Description;
            // The cast does no range check. An Int16 with no matching enum member, say 99, becomes
            // (CaptureItemStatus)99 and is passed on as is.
            coreModelObject.Status = (DalsaTix.Core.Model.Enumerations.CaptureItemStatus)this.Status;
            if (this.FieldGroups != null)
            {
                // Field groups use ConvertCollectionToCoreModel rather than the other nested
                // members' pattern. It is handed an empty core collection created here instead of
                // returning a new one.
                coreModelObject.FieldGroups = new DalsaTix.Core.Model.Capture.FieldGroupCollection();
                this.FieldGroups.ConvertCollectionToCoreModel(coreModelObject.FieldGroups);
            }
            if (this.DocumentTypeValidator != null)
            {
                coreModelObject.DocumentTypeValidator = this.DocumentTypeValidator.ConvertToCoreModel();
            }
            if (this.ParentDocumentType != null)
            {
                coreModelObject.ParentDocumentType = this.ParentDocumentType.ConvertToCoreModel();
            }
            coreModelObject.HasStandardValidator = this.HasStandardValidator;
            coreModelObject.NameTemplate = this.NameTemplate;
            coreModelObject.OnlineLearningFolderId = this.OnlineLearningFolderId;
            coreModelObject.AutomaticOnlineLearningEnabled = this.AutomaticOnlineLearningEnabled;
            if (this.Forms != null)
            {
                coreModelObject.Forms = this.Forms.ConvertToCoreModel();
            }
            coreModelObject.AvailableForManualClassification = this.AvailableForManualClassification;
            coreModelObject.TableFieldExportDelimiter = this.TableFieldExportDelimiter;
            if (this.TemplateImage != null)
            {
                coreModelObject.TemplateImage = this.TemplateImage.ConvertToCoreModel();
            }
            coreModelObject.IsTemplateImageOverriden = this.IsTemplateImageOverriden;
            coreModelObject.MonitorForClassificationOnlineLearning = this.MonitorForClassificationOnlineLearning;
            if (this.PostValidationHandler != null)
            {
                coreModelObject.PostValidationHandler = this.PostValidationHandler.ConvertToCoreModel();
            }
            coreModelObject.IsPartial = this.IsPartial;
            if (this.CustomZoom != null)
            {
                coreModelObject.CustomZoom = this.CustomZoom.ConvertToCoreModel();
            }
            // PdfSettings is already a core-model type, so its value is assigned to the core
            // object directly with no conversion step.
            if (this.PdfSettings != null)
            {
                coreModelObject.PdfSettings = this.PdfSettings;
            }
            if (this.FieldValidators != null)
            {
                // The core validator collection is built here. It is then filled one element at a
                // time from what the SDK collection's ConvertToCoreModel returns.
                coreModelObject.FieldValidators = new DalsaTix.Core.Model.Capture.Validation.FieldValidatorCollection();
                foreach (var validator in this.FieldValidators.ConvertToCoreModel())
                {
                    // Each converted element is cast to the core FieldValidator. An element that
                    // is not a FieldValidator makes the cast throw InvalidCastException, leaving
                    // the collection filled only partway.
                    coreModelObject.FieldValidators.Add((DalsaTix.Core.Model.Capture.Validation.FieldValidator)validator);
                }
            }
            return coreModelObject;
        }

        /// <summary>
        /// Fills this object from the core model.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.DocumentType coreModelObject)
        {
            // The null check runs before any member is read. A null source therefore reaches the
            // validator instead of failing on the first member access.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // This method fills an existing instance, so scalar members are always overwritten.
            // When a nested core member is null, the matching member here is not cleared, and a
            // reused object keeps its earlier value.
            if (coreModelObject.Identity != null)
            {
                // A new SDK object is created for each nested member before it is filled, so
                // nested instances from an earlier conversion of this object are replaced, not
                // refilled.
                this.Identity = new Agility.Sdk.Model.Capture.DocumentTypeIdentity();
                this.Identity.ConvertFromCoreModel(coreModelObject.Identity);
            }
            this.Name = coreModelObject.Name;
            this.Description = coreModelObject.Description;
            // Casting the enum back to Int16 keeps its number. A Status that went out as 99
            // through ConvertToCoreModel comes back as 99.
            this.Status = (Int16)coreModelObject.Status;
            if (coreModelObject.FieldGroups != null)
            {
                // Field groups come back through the collection's ConvertFromCoreModel, which
                // takes the whole core collection in one call. The outbound path uses
                // ConvertCollectionToCoreModel instead.
                this.FieldGroups = new Agility.Sdk.Model.Capture.FieldGroupCollection();
                this.FieldGroups.ConvertFromCoreModel(coreModelObject.FieldGroups);
            }
            if (coreModelObject.DocumentTypeValidator != null)
            {
                this.DocumentTypeValidator = new Agility.Sdk.Model.Capture.Validation.DocumentTypeValidator();
                this.DocumentTypeValidator.ConvertFromCoreModel(coreModelObject.DocumentTypeValidator);
            }
            if (coreModelObject.ParentDocumentType != null)
            {
                this.ParentDocumentType = new Agility.Sdk.Model.Capture.DocumentTypeIdentity();
                this.ParentDocumentType.ConvertFromCoreModel(coreModelObject.ParentDocumentType);
            }
            this.HasStandardValidator = coreModelObject.HasStandardValidator;
            this.NameTemplate = coreModelObject.NameTemplate;
            this.OnlineLearningFolderId = coreModelObject.OnlineLearningFolderId;
            this.AutomaticOnlineLearningEnabled = coreModelObject.AutomaticOnlineLearningEnabled;
            if (coreModelObject.Forms != null)
            {
                this.Forms = new Agility.Sdk.Model.Capture.CaptureForms();
                this.Forms.ConvertFromCoreModel(coreModelObject.Forms);
            }
            this.AvailableForManualClassification = coreModelObject.AvailableForManualClassification;
            this.TableFieldExportDelimiter = coreModelObject.TableFieldExportDelimiter;
            if (coreModelObject.TemplateImage != null)
            {
                this.TemplateImage = new Agility.Sdk.Model.Assets.AssetIdentity();
                this.TemplateImage.ConvertFromCoreModel(coreModelObject.TemplateImage);
            }
            this.IsTemplateImageOverriden = coreModelObject.IsTemplateImageOverriden;
            this.MonitorForClassificationOnlineLearning = coreModelObject.MonitorForClassificationOnlineLearning;
            if (coreModelObject.PostValidationHandler != null)
            {
                this.PostValidationHandler = new Agility.Sdk.Model.Capture.Validation.PostValidationHandler();
                this.PostValidationHandler.ConvertFromCoreModel(coreModelObject.PostValidationHandler);
            }
            this.IsPartial = coreModelObject.IsPartial;
            if (coreModelObject.CustomZoom != null)
            {
                this.CustomZoom = new Agility.Sdk.Model.Capture.DocumentTypeCustomZoom();
                this.CustomZoom.ConvertFromCoreModel(coreModelObject.CustomZoom);
            }
            // Unlike the other reference members, PdfSettings is copied without a null check. A
            // null in the core object clears any value this object held, while on the way out a
            // null is skipped.
            this.PdfSettings = coreModelObject.PdfSettings;
            if (coreModelObject.FieldValidators != null)
            {
                // The core validators are handed to the new SDK collection in a single call, so
                // this direction has no per-element cast like the outbound loop.
                this.FieldValidators = new Agility.Sdk.Model.Capture.Validation.FieldValidatorCollection();
                this.FieldValidators.ConvertFromCoreModel(coreModelObject.FieldValidators);
            }
        }
    }
}
