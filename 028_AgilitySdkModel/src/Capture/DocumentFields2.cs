/*
 * Carries the per-document output of a capture step as a WCF data contract: the returned fields,
 * page OCR text, document type, classification results, rejection state and page properties. It
 * also converts this data to and from the core DocumentFields2. Scalar values are copied directly.
 * Each nested collection or object is converted only when it is non-null, so a null member on one
 * side never reaches the other side's nested converters. ConvertFromCoreModel builds fresh nested
 * wrappers before filling them, so it never merges new items into collections that this instance
 * already holds.
 */
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Capture
{
    ///<summary>
    /// DocumentFields2
    ///</summary>
    [DataContract(
        Name = "DocumentFields2",
        Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DocumentFields2 : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.DocumentFields2>
    {
        ///<summary>
        /// Constructor
        ///</summary>
        public DocumentFields2()
        {
            // The three strings start empty rather than null. All collections and DocumentType
            // start null and must be checked before use.
            DocumentId = string.Empty;
            ErrorDescription = string.Empty;
            RejectedReason = string.Empty;
        }

        /// <summary>
        /// Order values 1 to 10 fix the element sequence, and every member is optional on the wire.
        /// </summary>
        [DataMember(Name = "DocumentId", Order = 1, IsRequired = false)]
        public string DocumentId { get; set; }

        /// <summary>
        /// This side holds RuntimeField3 items, while the core side uses a RuntimeField2Collection.
        /// ConvertToCoreModel therefore converts these items one at a time instead of using the
        /// collection-level conversion.
        /// </summary>
        [DataMember(Name = "ReturnedDocumentFields", Order = 2, IsRequired = false)]
        public RuntimeField3Collection ReturnedDocumentFields { get; set; }

        [DataMember(Name = "PageTextOcrs", Order = 3, IsRequired = false)]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId="Ocrs", Justification="Required")]
        public PageTextOcrCollection PageTextOcrs { get; set; }

        [DataMember(Name = "DocumentType", Order = 4, IsRequired = false)]
        public DocumentTypeIdentity DocumentType { get; set; }

        [DataMember(Name = "ErrorDescription", Order = 5, IsRequired = false)]
        public string ErrorDescription { get; set; }

        /// <summary>
        /// Travels separately from ClassificationResults; neither conversion method derives one
        /// from the other.
        /// </summary>
        [DataMember(Name = "ClassificationConfident", Order = 6, IsRequired = false)]
        public bool ClassificationConfident { get; set; }

        [DataMember(Name = "ClassificationResults", Order = 7, IsRequired = false)]
        public ClassificationResultCollection ClassificationResults { get; set; }

        [DataMember(Name = "Rejected", Order = 8, IsRequired = false)]
        public bool Rejected { get; set; }

        [DataMember(Name = "RejectedReason", Order = 9, IsRequired = false)]
        public string RejectedReason { get; set; }

        [DataMember(Name = "PageProperties", Order = 10, IsRequired = false)]
        public PagePropertiesCollection PageProperties { get; set; }

        #region IExtensibleDataObject Members

        /// <summary>
        /// Gets or sets the structure that contains extra data.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion

        #region ICoreModelConvertible<DalsaTix.Core.Model.Capture.DocumentFields2> Members

        /// <summary>
        /// Converts this model to its core object representation
        /// </summary>
        /// <returns>Core DocumentFields2 object</returns>
        public DalsaTix.Core.Model.Capture.DocumentFields2 ConvertToCoreModel()
        {
            // Only DocumentId is set at construction. Core members whose source here is null keep
            // whatever the core constructor gives them.
            var coreModelObject = new DalsaTix.Core.Model.Capture.DocumentFields2
            {
                DocumentId = DocumentId
            };

            if (ReturnedDocumentFields != null)
            {
                // A new core collection is always created, so a non-null but empty
                // ReturnedDocumentFields yields an empty core collection rather than null.
                coreModelObject.ReturnedDocumentFields = new DalsaTix.Core.Model.Capture.RuntimeField2Collection();
                // Each RuntimeField3 converts itself, and the results are added to the core
                // collection in the source order.
                ReturnedDocumentFields.ToList().ForEach(x => coreModelObject.ReturnedDocumentFields.Add(x.ConvertToCoreModel()));
            }

            if (PageTextOcrs != null)
            {
                // The generic conversion is told which core collection type to produce, because
                // that type is what the core property holds.
                coreModelObject.PageTextOcrs = PageTextOcrs.ConvertToCoreModel<DalsaTix.Core.Model.Capture.PageTextOcrCollection>();
            }
            if (DocumentType != null)
            {
                coreModelObject.DocumentType = DocumentType.ConvertToCoreModel();
            }
            // Copied even when null. The constructor's empty-string default only applies to
            // objects that were never assigned null.
            coreModelObject.ErrorDescription = ErrorDescription;
            coreModelObject.ClassificationConfident = ClassificationConfident;
            if (ClassificationResults != null)
            {
                coreModelObject.ClassificationResults = ClassificationResults.ConvertToCoreModel<DalsaTix.Core.Model.Capture.ClassificationResultCollection>();
            }
            coreModelObject.Rejected = Rejected;
            coreModelObject.RejectedReason = RejectedReason;
            if (PageProperties != null)
            {
                coreModelObject.PageProperties = PageProperties.ConvertToCoreModel<DalsaTix.Core.Model.Capture.PagePropertiesCollection>();
            }
            return coreModelObject;
        }

        /// <summary>
        /// Sets the properties of this class using information from the 
        /// corresponding core object 
        /// </summary>
        /// <param name="coreModelObject">Core DocumentFields2 object</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.DocumentFields2 coreModelObject)
        {
            // Rejects a null source before any property of this instance is touched.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            if (coreModelObject != null)
            {
                DocumentId = coreModelObject.DocumentId;
                if (coreModelObject.ReturnedDocumentFields != null)
                {
                    // A new wrapper replaces any existing one, so converting twice does not append
                    // items. Example: if this instance held 5 fields and the core object holds 2,
                    // the result has 2 fields.
                    ReturnedDocumentFields = new RuntimeField3Collection();
                    ReturnedDocumentFields.ConvertFromCoreModel(coreModelObject.ReturnedDocumentFields);
                }
                // When a core collection is null, the matching property here is left as it was.
                // Example: on a reused instance that already holds OCR text for 3 pages, a core
                // object with null PageTextOcrs leaves those 3 pages in place.
                if (coreModelObject.PageTextOcrs != null)
                {
                    PageTextOcrs = new PageTextOcrCollection();
                    PageTextOcrs.ConvertFromCoreModel(coreModelObject.PageTextOcrs);
                }
                if (coreModelObject.DocumentType != null)
                {
                    DocumentType = new DocumentTypeIdentity();
                    DocumentType.ConvertFromCoreModel(coreModelObject.DocumentType);
                }                
                // Scalars are always overwritten, including with null strings from the core side.
                ErrorDescription = coreModelObject.ErrorDescription;
                ClassificationConfident = coreModelObject.ClassificationConfident;
                if (coreModelObject.ClassificationResults != null)
                {
                    ClassificationResults = new ClassificationResultCollection();
                    ClassificationResults.ConvertFromCoreModel(coreModelObject.ClassificationResults);
                }                
                Rejected = coreModelObject.Rejected;
                RejectedReason = coreModelObject.RejectedReason;
                // Follows the same rule as the other nested members: a new wrapper is created only
                // for a non-null core collection.
                if (coreModelObject.PageProperties != null)
                {
                    PageProperties = new PagePropertiesCollection();
                    PageProperties.ConvertFromCoreModel(coreModelObject.PageProperties);
                }                
            }
            
        }

        #endregion
    }
}
