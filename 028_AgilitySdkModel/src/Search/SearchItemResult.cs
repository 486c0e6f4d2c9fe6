using System.Runtime.Serialization;

using Agility.Common.Validation;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Search;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Search
{
    /// <summary>
    /// Represents the data returned from a search.  Compared to SearchArtifactsResult, this class contains additional information about the artifact.
    /// </summary>
    [DataContract(
        Name = "SearchItemResult",
        Namespace = "http://www.galtarix.com/agility/services/sdk"
    )]
    public class SearchItemResult : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Search.SearchItemResult>
    {
        /// <summary>
        /// Carries the item's name and type plus one summary member per kind of production item.
        /// The member comments tie each summary to the ItemType it applies to.
        /// </summary>
        [DataMember(Name = "Name", Order = 1, IsRequired = false)]
        public string Name { get; set; }

        /// <summary>
        /// Numeric value of the core SearchItemType enumeration. It is converted by plain casts
        /// that accept undefined values.
        /// </summary>
        [DataMember(Name = "ItemType", Order = 2, IsRequired = false)]
        public short ItemType { get; set; }

        /// <summary>
        /// Represents a business process. This is relevant when the production item selected is a BUSINESS_PROCESS.
        /// </summary>
        [DataMember(Name = "BusinessProcess", Order = 3, IsRequired = false)]
        public Processes.ProcessSummary BusinessProcess { get; set; }

        /// <summary>
        /// Represents a form. This is relevant when the production item selected is a FORM.
        /// </summary>
        [DataMember(Name = "Form", Order = 4, IsRequired = false)]
        public Forms.FormSummary2 Form { get; set; }

        /// <summary>
        /// Represents a skin instance. This is relevant when the production item selected is a SKIN.
        /// </summary>
        [DataMember(Name = "Skin", Order = 5, IsRequired = false)]
        public Skins.SkinSummary Skin { get; set; }

        /// <summary>
        /// Represents a site instance. This is relevant when the production item selected is a SITE.
        /// </summary>
        [DataMember(Name = "Site", Order = 6, IsRequired = false)]
        public Forms.SiteSummary Site { get; set; }

        /// <summary>
        /// Represents a document group instance. This is relevant when the production item selected is a DOCUMENT_GROUP.
        /// </summary>
        [DataMember(Name = "DocumentGroup", Order = 7, IsRequired = false)]
        public Capture.DocumentGroup DocumentGroup { get; set; }

        /// <summary>
        /// Represents a folder definition. This is relevant when the production item selected is a FOLDER definition.
        /// </summary>
        [DataMember(Name = "FolderType", Order = 8, IsRequired = false)]
        public Capture.FolderType FolderType { get; set; }

        /// <summary>
        /// Represents a classification group instance. This is relevant when the production item selected is a CLASSIFICATION.
        /// </summary>
        [DataMember(Name = "ClassificationGroup", Order = 9, IsRequired = false)]
        public Capture.ClassificationGroup ClassificationGroup { get; set; }

        /// <summary>
        /// Represents a document type variant. This is relevant when the production item selected is a ClassificationGroup and the search filter has refined the search to a variant.
        /// </summary>
        [DataMember(Name = "DocumentTypeVariant", Order = 10, IsRequired = false)]
        public Capture.Variant.VariantSummary DocumentTypeVariant { get; set; }

        /// <summary>
        /// Represents a form variant. This is relevant when the production item selected is a Form and the search filter has refined the search to a variant.
        /// </summary>
        [DataMember(Name = "FormVariant", Order = 11, IsRequired = false)]
        public Forms.FormVariants.FormVariant FormVariant { get; set; }

        /// <summary>
        /// Represents a form template. This is relevant when the production item selected is a Form.
        /// </summary>
        [DataMember(Name = "FormTemplate", Order = 12, IsRequired = false)]
        public Forms.FormTemplateSummary FormTemplate { get; set; }

        /// <summary>
        /// Represents schedule of a job. This is relevant when the production item selected is a Format Converter.
        /// </summary>
        [DataMember(Name = "JobSchedule", Order = 13, IsRequired = false)]
        public JobSchedulers.JobScheduleSummary JobSchedule { get; set; }

        /// <summary>
        /// Represents a data model instance. This is relevant when the production item selected is a DataModel.
        /// </summary>
        [DataMember(Name = "DataModel", Order = 14, IsRequired = false)]
        public Server.DataModelSummary DataModel { get; set; }

        /// <summary>
        /// Represents a package summary definition. This is relevant when the production item selected is a package.
        /// </summary>
        [DataMember(Name = "Package", Order = 15, IsRequired = false)]
        public SpaPackages.SpaPackageSummary Package { get; set; }

        /// <summary>
        /// Provides a data structure to store extra data elements that are not defined in the current version of a data contract.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Each summary is converted only when set, and null ones leave the core member at its
        /// default. Form and FormTemplate are narrowed on the way out, as noted below.
        /// </summary>
        public DalsaTix.Core.Model.Search.SearchItemResult ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Search.SearchItemResult { Name = Name, ItemType = (SearchItemType)ItemType };
            if (BusinessProcess != null)
            {
                coreModelObject.BusinessProcess = new DalsaTix.Core.Model.Processes.ProcessSummary();
                coreModelObject.BusinessProcess = this.BusinessProcess.ConvertToCoreModel();
            }
            // Only the FormIdentity of the form reaches the core model, and the other FormSummary2
            // members are not sent. ConvertFromCoreModel reads the whole core summary back, so the
            // two directions are not symmetric.
            if (Form != null)
            {
                coreModelObject.Form = new DalsaTix.Core.Model.Forms.FormSummary2();
                coreModelObject.Form.FormIdentity = new DalsaTix.Core.Model.Forms.FormIdentity();
                // Requires Form.FormIdentity to be set whenever Form is.
                coreModelObject.Form.FormIdentity = this.Form.FormIdentity.ConvertToCoreModel();
            }
            if (Skin != null)
            {
                coreModelObject.Skin = new DalsaTix.Core.Model.Skins.SkinSummary();
                coreModelObject.Skin = this.Skin.ConvertToCoreModel();
            }
            if (Site != null)
            {
                coreModelObject.Site = new DalsaTix.Core.Model.Forms.SiteSummary();
                coreModelObject.Site = this.Site.ConvertToCoreModel();
            }
            if (DocumentGroup != null)
            {
                coreModelObject.DocumentGroup = new DalsaTix.Core.Model.Capture.DocumentGroup();
                coreModelObject.DocumentGroup = this.DocumentGroup.ConvertToCoreModel();
            }
            if (FolderType != null)
            {
                coreModelObject.FolderType = new DalsaTix.Core.Model.Capture.FolderType();
                coreModelObject.FolderType = this.FolderType.ConvertToCoreModel();
            }
            if (ClassificationGroup != null)
            {
                coreModelObject.ClassificationGroup = new DalsaTix.Core.Model.Capture.ClassificationGroup();
                coreModelObject.ClassificationGroup = this.ClassificationGroup.ConvertToCoreModel();
            }
            if (DocumentTypeVariant != null)
            {
                coreModelObject.DocumentTypeVariant = new DalsaTix.Core.Model.Capture.Variant.VariantSummary();
                coreModelObject.DocumentTypeVariant = this.DocumentTypeVariant.ConvertToCoreModel();
            }
            if (FormVariant != null)
            {
                coreModelObject.FormVariant = new DalsaTix.Core.Model.Forms.FormVariants.FormVariant();
                coreModelObject.FormVariant = this.FormVariant.ConvertToCoreModel();
            }
            // As with Form, only FormTemplateIdentity reaches the core model, and
            // FormTemplate.FormTemplateIdentity must be set whenever FormTemplate is.
            if (FormTemplate != null)
            {
                coreModelObject.FormTemplate = new DalsaTix.Core.Model.Forms.FormTemplateSummary();
                coreModelObject.FormTemplate.FormTemplateIdentity = new DalsaTix.Core.Model.Forms.FormTemplateIdentity();
                coreModelObject.FormTemplate.FormTemplateIdentity = this.FormTemplate.FormTemplateIdentity.ConvertToCoreModel();
            }
            // The core JobSchedule is taken directly from the conversion result.
            if (JobSchedule != null)
            {
                coreModelObject.JobSchedule = this.JobSchedule.ConvertToCoreModel();
            }
            if (DataModel != null)
            {
                coreModelObject.DataModel = new DalsaTix.Core.Model.Server.DataModelSummary();
                coreModelObject.DataModel = this.DataModel.ConvertToCoreModel();
            }
            if (Package != null)
            {
                coreModelObject.Package = new DalsaTix.Core.Model.SpaPackages.SpaPackageSummary();
                coreModelObject.Package = Package.ConvertToCoreModel();
            }
            return coreModelObject;
        }

        /// <summary>
        /// Name and ItemType are always overwritten. Each summary whose core counterpart is null
        /// keeps its current value, which on a fresh instance is null.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Search.SearchItemResult coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            Name = coreModelObject.Name;
            ItemType = (short)coreModelObject.ItemType;
            if (coreModelObject.BusinessProcess != null)
            {
                BusinessProcess = new Processes.ProcessSummary();
                BusinessProcess.ConvertFromCoreModel(coreModelObject.BusinessProcess);
            }
            if (coreModelObject.Form != null)
            {
                Form = new Forms.FormSummary2();
                Form.ConvertFromCoreModel(coreModelObject.Form);
            }
            if (coreModelObject.Skin != null)
            {
                Skin = new Skins.SkinSummary();
                Skin.ConvertFromCoreModel(coreModelObject.Skin);
            }
            if (coreModelObject.Site != null)
            {
                Site = new Forms.SiteSummary();
                Site.ConvertFromCoreModel(coreModelObject.Site);
            }
            if (coreModelObject.DocumentGroup != null)
            {
                DocumentGroup = new Capture.DocumentGroup();
                DocumentGroup.ConvertFromCoreModel(coreModelObject.DocumentGroup);
            }
            if (coreModelObject.FolderType != null)
            {
                FolderType = new Capture.FolderType();
                FolderType.ConvertFromCoreModel(coreModelObject.FolderType);
            }
            if (coreModelObject.ClassificationGroup != null)
            {
                ClassificationGroup = new Capture.ClassificationGroup();
                ClassificationGroup.ConvertFromCoreModel(coreModelObject.ClassificationGroup);
            }
            if (coreModelObject.DocumentTypeVariant != null)
            {
                DocumentTypeVariant = new Capture.Variant.VariantSummary();
                DocumentTypeVariant.ConvertFromCoreModel(coreModelObject.DocumentTypeVariant);
            }
            if (coreModelObject.FormVariant != null)
            {
                FormVariant = new Forms.FormVariants.FormVariant();
                FormVariant.ConvertFromCoreModel(coreModelObject.FormVariant);
            }
            if (coreModelObject.FormTemplate != null)
            {
                FormTemplate = new Forms.FormTemplateSummary();
                FormTemplate.ConvertFromCoreModel(coreModelObject.FormTemplate);
            }
            if (coreModelObject.JobSchedule != null)
            {
                JobSchedule = new JobSchedulers.JobScheduleSummary();
                JobSchedule.ConvertFromCoreModel(coreModelObject.JobSchedule);
            }
            if (coreModelObject.DataModel != null)
            {
                DataModel = new Server.DataModelSummary();
                DataModel.ConvertFromCoreModel(coreModelObject.DataModel);
            }
            if (coreModelObject.Package != null)
            {
                Package = new SpaPackages.SpaPackageSummary();
                Package.ConvertFromCoreModel(coreModelObject.Package);
            }
        }
    }
}
