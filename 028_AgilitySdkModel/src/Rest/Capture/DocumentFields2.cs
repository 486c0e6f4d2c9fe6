using System.Runtime.Serialization;
namespace Agility.Sdk.Model.Rest.Capture
{
    /// <summary>
    /// Definition of a document's unique details.
    /// </summary>
    [DataContract(Name = "DocumentFields2")]
    public class DocumentFields2
    {
        /// <summary>
        /// The constructor.
        /// </summary>
        public DocumentFields2()
        {
            // All four collections are created here because ConvertToRestSdk fills them in place
            // and would throw on a null collection.
            this.ReturnedDocumentFields = new RuntimeField2Collection();
            this.PageTextOcrs = new PageTextOcrCollection();
            this.ClassificationResults = new ClassificationResultCollection();
            this.PageProperties = new PagePropertiesCollection();
        }

        /// <summary>
        /// Gets or sets the document's identifier
        /// </summary>
        [DataMember]
        public string DocumentId { get; set; }

        /// <summary>
        /// gets or sets the documents returned fields
        /// </summary>
        [DataMember]
        public RuntimeField2Collection ReturnedDocumentFields { get; set; }

        /// <summary>
        /// gets or sets the collection of PageTextOcrs (PageTextOcrCollection) for the document.
        /// </summary>
        [DataMember]
        public PageTextOcrCollection PageTextOcrs { get; set; }

        /// <summary>
        /// Gets or sets the DocumentType's identifier
        /// </summary>
        [DataMember]
        public string DocumentTypeId { get; set; }

        /// <summary>
        /// Gets or sets the DocumentType's name
        /// </summary>
        [DataMember]
        public string DocumentTypeName { get; set; }

        /// <summary>
        /// Gets or sets the ProcessingException's Error information
        /// </summary>
        [DataMember]
        public string ErrorDescription { get; set; }

        /// <summary>
        /// Gets or sets whether the classifier has made its highest scoring classification with a confidence above its configured threshold. 
        /// Only applicable when the documentType is not specified in a request.
        /// </summary>
        [DataMember]
        public bool ClassificationConfident { get; set; }

        /// <summary>
        /// Gets or sets a collection of document type candidates, with confidence levels, that could potentially match 
        /// to the classification. 
        /// Only applicable when the documentType is not specified in a request.
        /// </summary>
        [DataMember]
        public ClassificationResultCollection ClassificationResults { get; set; }

        /// <summary>
        /// Gets or sets whether the document has been rejected.
        /// </summary>
        [DataMember]
        public bool Rejected { get; set; }

        /// <summary>
        /// Gets or sets the reason a document has been rejected.
        /// </summary>
        [DataMember]
        public string RejectedReason { get; set; }

        /// <summary>
        /// Gets or sets information about the pages in the document
        /// </summary>
        [DataMember]
        public PagePropertiesCollection PageProperties { get; set; }

        /// <summary>
        /// Convert To REST DocumentFields2 Rest.
        /// </summary>
        /// <param name="sdkDocumentFields2"></param>
        public void ConvertToRestSdk(Agility.Sdk.Model.Capture.DocumentFields2 sdkDocumentFields2)
        {
            // A null source throws. DocumentType is read without a check, so a document with no
            // type throws as well.
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("sdkDocumentFields2", sdkDocumentFields2);

            this.DocumentId = sdkDocumentFields2.DocumentId;
            this.Rejected = sdkDocumentFields2.Rejected;
            this.ClassificationConfident = sdkDocumentFields2.ClassificationConfident;
            this.DocumentTypeId = sdkDocumentFields2.DocumentType.Id;
            this.DocumentTypeName = sdkDocumentFields2.DocumentType.Name;
            this.ErrorDescription = sdkDocumentFields2.ErrorDescription;
            this.RejectedReason = sdkDocumentFields2.RejectedReason;

            // Each nested converter appends to its collection, so the source collections must not
            // be null, and converting twice duplicates their items.
            this.ReturnedDocumentFields.ConvertToRestSdk(sdkDocumentFields2.ReturnedDocumentFields);
            this.PageTextOcrs.ConvertToRestSdk(sdkDocumentFields2.PageTextOcrs);
            this.ClassificationResults.ConvertToRestSdk(sdkDocumentFields2.ClassificationResults);
            this.PageProperties.ConvertToRestSdk(sdkDocumentFields2.PageProperties);
        }
    }
}
