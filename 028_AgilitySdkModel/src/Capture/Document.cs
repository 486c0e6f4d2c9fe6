using Agility.Common.Validation;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Capture;
using Agility.Sdk.Model.Capture.Variant;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Capture
{
    [SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces", Justification = "Required")]
    [DataContract(Name = "Document", Namespace = "http://sdk.example/agility/services/sdk")]
    public class Document : RuntimeFieldContainer, INotifyPropertyChanged, ICoreModelConvertible<DalsaTix.Core.Model.Capture.RuntimeFieldContainer>
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public Document()
        {
        }

        /// <summary>
        /// PropertyChangedEventHandler
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets or sets int NumKeyStrokes
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "KeyStrokes", Justification = "As in SDK doc")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Num", Justification = "As in SDK doc")]
        [DataMember(Name = "NumKeyStrokes", Order = 1, IsRequired = false)]
        public int NumKeyStrokes { get; set; }

        /// <summary>
        /// Gets or sets string OnlineLearningComments
        /// </summary>
        [DataMember(Name = "OnlineLearningComments", Order = 2, IsRequired = false)]
        public string OnlineLearningComments { get; set; }

        /// <summary>
        /// Gets or sets short OnlineLearningOptions
        /// </summary>
        [DataMember(Name = "OnlineLearningOptions", Order = 3, IsRequired = false)]
        public short OnlineLearningOptions { get; set; }

        /// <summary>
        /// Gets or sets <seealso cref="PageCollection"/> Pages
        /// </summary>
        [DataMember(Name = "Pages", Order = 4, IsRequired = false)]
        public PageCollection Pages { get; set; }

        /// <summary>
        /// Gets or sets bool ReadOnly
        /// </summary>
        [DataMember(Name = "ReadOnly", Order = 5, IsRequired = false)]
        public bool ReadOnly { get; set; }

        /// <summary>
        /// Gets or sets bool Rejected
        /// </summary>
        [DataMember(Name = "Rejected", Order = 6, IsRequired = false)]
        public bool Rejected { get; set; }

        /// <summary>
        /// Gets or sets string RejectionReason
        /// </summary>
        [DataMember(Name = "RejectionReason", Order = 7, IsRequired = false)]
        public string RejectionReason { get; set; }

        /// <summary>
        /// Gets or sets int TotalTime
        /// </summary>
        [DataMember(Name = "TotalTime", Order = 8, IsRequired = false)]
        public int TotalTime { get; set; }

        /// <summary>
        /// Gets or sets the Document Type of the document
        /// </summary>
        [DataMember(Name = "DocumentType", Order = 9, IsRequired = false)]
        public DocumentTypeSummary DocumentType { get; set; }

        /// <summary>
        /// Gets or sets the Document mime type
        /// </summary>
        [DataMember(Name = "MimeType", Order = 10, IsRequired = false)]
        public string MimeType { get; set; }

        /// <summary>
        /// Gets or sets the document file name
        /// </summary>
        [DataMember(Name = "FileName", Order = 11, IsRequired = false)]
        public string FileName { get; set; }
        
        /// <summary>
        /// Gets or sets a Identity for the document type variant
        /// </summary>
        [DataMember(Name = "VariantIdentity", Order = 12, IsRequired = false)]
        public VariantIdentity DocTypeVariantIdentity { get; set; }

        /// <summary>
        /// Gets or sets the number of pages
        /// </summary>
        [DataMember(Name = "NumberOfPages", Order = 13, IsRequired = false)]
        public int NumberOfPages { get; set; }

        /// <summary>
        /// Gets or sets the CreatedAt
        /// </summary>
        [DataMember(Name = "CreatedAt", Order = 14, IsRequired = false)]
        public DateTime? CreatedAt { get; set; }

        /// <summary>
        /// Gets or sets the source file id
        /// </summary>
        [DataMember(Name = "sourceFileId", Order = 15, IsRequired = false)]
        public string SourceFileId { get; set; }

        /// <summary>
        /// Convert this Document to the Core model version
        /// </summary>
        /// <returns>Core model instance of this object</returns>
        public DalsaTix.Core.Model.Capture.RuntimeFieldContainer ConvertToCoreModel()
        {
            // A new core Document is built on each call, and Folder.ConvertToCoreModel depends on
            // that type when it casts the result.
            var coreModelObject = new DalsaTix.Core.Model.Capture.Document();

            coreModelObject.NumKeyStrokes = this.NumKeyStrokes;
            coreModelObject.OnlineLearningComments = this.OnlineLearningComments;
            coreModelObject.OnlineLearningOptions = this.OnlineLearningOptions;
            // Pages are written into the collection the new core object already holds, not
            // assigned as a new collection.
            this.Pages.ConvertCollectionToCoreModel(coreModelObject.Pages);
            coreModelObject.ReadOnly = this.ReadOnly;
            coreModelObject.Rejected = this.Rejected;
            coreModelObject.RejectionReason = this.RejectionReason;
            coreModelObject.TotalTime = this.TotalTime;
            // DocumentType and DocTypeVariantIdentity are converted only when set; otherwise the
            // core values are left unset.
            if (this.DocumentType != null)
            {
                coreModelObject.DocumentType = this.DocumentType.ConvertToCoreModel();
            }
            coreModelObject.MimeType = this.MimeType;
            coreModelObject.FileName = this.FileName;
            if (this.DocTypeVariantIdentity != null)
            {
                coreModelObject.DocTypeVariantIdentity = this.DocTypeVariantIdentity.ConvertToCoreModel();
            }
            // Passed through as given rather than counted from Pages.
            coreModelObject.NumberOfPages = this.NumberOfPages;
            coreModelObject.CreatedAt = this.CreatedAt;

            return coreModelObject;
        }


        /// <summary>
        /// Convert the Core model instance to this instance
        /// </summary>
        /// <param name="coreModelObject">Core model instance of <see cref="DalsaTix.Core.Model.Capture.Document"/></param>
        /// <exception cref="ArgumentNullException">If the coreModelObject is null</exception>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.RuntimeFieldContainer coreModelObject)
        {
            // Validation runs before the cast, so a null argument throws before any property of
            // this instance changes.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Every document-specific value is read through this cast, so the argument must be a
            // core Document at runtime, not just any container.
            var coreModel = coreModelObject as DalsaTix.Core.Model.Capture.Document;

            if (coreModelObject != null)
            {
                this.Id = coreModelObject.Id;
                this.Name = coreModelObject.Name;
                this.ErrorDescription = coreModelObject.ErrorDescription;
                this.ReviewForceValid = coreModelObject.ReviewForceValid;
                this.ReviewValid = coreModelObject.ReviewValid;
                this.NumKeyStrokes = coreModel.NumKeyStrokes;
                this.OnlineLearningComments = coreModel.OnlineLearningComments;
                this.OnlineLearningOptions = coreModel.OnlineLearningOptions;
                // Pages is rebuilt whenever the core list exists, even when it is empty. Fields
                // below is rebuilt only when it holds at least one entry, so an empty core field
                // list leaves Fields as it was, which is null on a new instance.
                if (coreModel.Pages != null)
                {
                    this.Pages = new PageCollection();
                    this.Pages.ConvertFromCoreModel(coreModel.Pages);
                }

                if (coreModel.Fields != null && coreModel.Fields.Count > 0)
                {
                    this.Fields = new RuntimeFieldDataCollection();
                    this.Fields.ConvertFromCoreModel(coreModel.Fields);
                }

                this.ParentId = coreModelObject.ParentId;
                this.ReadOnly = coreModel.ReadOnly;
                this.Rejected = coreModel.Rejected;
                this.MimeType = coreModel.MimeType;
                this.RejectionReason = coreModel.RejectionReason;
                this.TotalTime = coreModel.TotalTime;
                this.FileName = coreModel.FileName;
                // With no core document type, the existing DocumentType is kept rather than
                // cleared. The variant identity below follows the same rule.
                if (coreModel.DocumentType != null)
                {
                    this.DocumentType = new DocumentTypeSummary();
                    this.DocumentType.ConvertFromCoreModel(coreModel.DocumentType);
                }

                this.TypeXml = coreModelObject.TypeXml;
                this.Valid = coreModelObject.Valid;
                this.Verified = coreModelObject.Verified;

                if (coreModel.DocTypeVariantIdentity != null)
                {
                    this.DocTypeVariantIdentity = new VariantIdentity();
                    this.DocTypeVariantIdentity.ConvertFromCoreModel(coreModel.DocTypeVariantIdentity);
                }

                this.SourceFileId = coreModel.SourceFileId;
                // Copied as reported by the core object, not derived from the Pages count, so the
                // two values may disagree.
                this.NumberOfPages = coreModel.NumberOfPages;
                this.CreatedAt = coreModel.CreatedAt;
            }
        }


        /// <summary>
        /// Called when a property is changed
        /// </summary>
        /// <param name="propertyName">Property Name</param>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Will add properties later")]
        private void OnPropertyChanged(string propertyName)
        {
            // Copying the handler to a local first means a subscriber removed between the check
            // and the call cannot cause a null invocation.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                PropertyChangedEventArgs e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }
    }

}
