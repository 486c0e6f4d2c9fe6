using Agility.Sdk.Model.Capture.PdfGeneration;
using Agility.Sdk.Model.Common;
using System;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Activities.CaptureActivities
{
    /// <summary>
    /// Class which represents PDF activity settings
    /// </summary>
    [DataContract(Name = "PdfActivitySettings", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:Correct spelling in method name", Justification = "For Now no change in method name")]
    public class PdfActivitySettings : ActivitySettings
    {
        private PropertyValueSource producer;
        private PropertyValueSource application;
        private PropertyValueSource keywords;
        private PropertyValueSource author;
        private PropertyValueSource subject;
        private PropertyValueSource title;
        private PdfGenerationProfileIdentity pdfProfileId;

        /// <summary>
        /// Initializes a new instance of the PdfActivitySettings class.
        /// </summary>
        public PdfActivitySettings()
        {
            // Every reference property starts non-null because ConvertFromCoreModel fills these
            // objects in place and would throw on null.
            PdfProfileId = new PdfGenerationProfileIdentity();
            Title = new PropertyValueSource();
            Subject = new PropertyValueSource();
            Author = new PropertyValueSource();
            Keywords = new PropertyValueSource();
            Application = new PropertyValueSource();
            Producer = new PropertyValueSource();
        }

        /// <summary>
        /// Gets or sets Pdf profile identity
        /// </summary>
        [DataMember(Name = "PdfProfileId", Order = 1, IsRequired = false)]
        public PdfGenerationProfileIdentity PdfProfileId
        {
            get
            {
                return pdfProfileId;
            }

            set
            {
                pdfProfileId = value;
            }
        }

        /// <summary>
        /// Gets or sets metadata title which is used to generate pdf
        /// </summary>
        [DataMember(Name = "Title", Order = 2, IsRequired = false)]
        public PropertyValueSource Title
        {
            get
            {
                return title;
            }

            set
            {
                title = value;
            }
        }

        /// <summary>
        /// Gets or sets subject which is used to generate pdf
        /// </summary>
        [DataMember(Name = "Subject", Order = 3, IsRequired = false)]
        public PropertyValueSource Subject
        {
            get
            {
                return subject;
            }

            set
            {
                subject = value;
            }
        }

        /// <summary>
        /// Gets or sets author which is used to generate pdf
        /// </summary>
        [DataMember(Name = "Author", Order = 4, IsRequired = false)]
        public PropertyValueSource Author
        {
            get
            {
                return author;
            }

            set
            {
                author = value;
            }
        }

        /// <summary>
        /// Gets or sets keywords which is used to generate pdf
        /// </summary>
        [DataMember(Name = "Keywords", Order = 5, IsRequired = false)]
        public PropertyValueSource Keywords
        {
            get
            {
                return keywords;
            }

            set
            {
                keywords = value;
            }
        }

        /// <summary>
        /// Gets or sets applications which is used to generate pdf
        /// </summary>
        [DataMember(Name = "Application", Order = 6, IsRequired = false)]
        public PropertyValueSource Application
        {
            get
            {
                return application;
            }

            set
            {
                application = value;
            }
        }

        /// <summary>
        /// Gets or sets producer which is used to generate pdf
        /// </summary>
        [DataMember(Name = "Producer", Order = 7, IsRequired = false)]
        public PropertyValueSource Producer
        {
            get
            {
                return producer;
            }

            set
            {
                producer = value;
            }
        }

        /// <summary>
        /// Gets or sets whether page pdf data should be deleted when pdf generation is success.
        /// </summary>
        [DataMember(Name = "DeletePagePdfDataOnSuccess", Order = 8, IsRequired = false)]
        public Boolean DeletePagePdfDataOnSuccess
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets whether page pdf data is merged to single pdf or not.
        /// </summary>
        [DataMember(Name = "MergePagePdfData", Order = 9, IsRequired = false)]
        public Boolean MergePagePdfData
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets whether original pdf metadata should be retained after the pdf generation.
        /// </summary>
        [DataMember(Name = "RetainOriginalPdfMetadata", Order = 10, IsRequired = false)]
        public Boolean RetainOriginalPdfMetadata
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets whether documents should be rejected when there are processing failures.
        /// </summary>
        [DataMember(Name = "RejectDocumentsOnExceptions", Order = 11, IsRequired = false)]
        public Int16 RejectDocumentsOnExceptions
        {
            get;
            set;
        }

        /// <summary>
        /// Converts to Core Model
        /// </summary>
        /// <returns>Core model activity settings.</returns>
        public override DalsaTix.Core.Model.Activities.ActivitySettings ConvertToCoreModel()
        {
            var core = new DalsaTix.Core.Model.Activities.PdfActivitySettings();
            core = (DalsaTix.Core.Model.Activities.PdfActivitySettings)base.ConvertToCoreModel(core);
            // Null values are skipped, so the core object keeps whatever its own constructor
            // assigned for that field instead of receiving null.
            if (Application != null)
            {
                core.Application = Application.ConvertToCoreModel();
            }
            if (Author != null)
            {
                core.Author = Author.ConvertToCoreModel();
            }

            if (Keywords != null)
            {
                core.Keywords = Keywords.ConvertToCoreModel();
            }

            if (PdfProfileId != null)
            {
                core.PdfProfileId = PdfProfileId.ConvertToCoreModel();
            }

            if (Producer != null)
            {
                core.Producer = Producer.ConvertToCoreModel();
            }

            if (Subject != null)
            {
                core.Subject = Subject.ConvertToCoreModel();
            }
            
            if (Title != null)
            {
                core.Title = Title.ConvertToCoreModel();
            }
            
            core.DeletePagePdfDataOnSuccess = DeletePagePdfDataOnSuccess;
            core.MergePagePdfData = MergePagePdfData;
            core.RetainOriginalPdfMetadata = RetainOriginalPdfMetadata;
            // The Int16 is cast straight to the core enum without a range check, so a value the
            // enum does not name passes through unchanged.
            core.RejectDocumentsOnExceptions = (DalsaTix.Core.Model.Enumerations.RejectDocumentsOnExceptionsType)RejectDocumentsOnExceptions;
            return core;
        }

        /// <summary>
        /// Convert from Core Model
        /// </summary>
        /// <param name="coreModelObject">Core Model object</param>
        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Activities.ActivitySettings coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            base.ConvertFromCoreModel(coreModelObject);

            // Any other core settings type gives null here, and the next line throws
            // NullReferenceException.
            var source = coreModelObject as DalsaTix.Core.Model.Activities.PdfActivitySettings;
            // These targets are filled in place, so a null set earlier through a property setter
            // throws here; the core values are passed in without a null check.
            Application.ConvertFromCoreModel(source.Application);
            Author.ConvertFromCoreModel(source.Author);
            Keywords.ConvertFromCoreModel(source.Keywords);

            // Only the profile id is checked for null; when it is null the existing PdfProfileId
            // keeps its earlier value.
            if (source.PdfProfileId != null)
            {
                PdfProfileId.ConvertFromCoreModel(source.PdfProfileId);
            }

            Producer.ConvertFromCoreModel(source.Producer);
            Subject.ConvertFromCoreModel(source.Subject);
            Title.ConvertFromCoreModel(source.Title);
            DeletePagePdfDataOnSuccess = source.DeletePagePdfDataOnSuccess;
            MergePagePdfData = source.MergePagePdfData;
            RetainOriginalPdfMetadata = source.RetainOriginalPdfMetadata;
            // The enum is narrowed to Int16, the type the SDK exposes for this setting.
            RejectDocumentsOnExceptions = (Int16)source.RejectDocumentsOnExceptions;
        }
    }
}
