using System.Xml.Serialization;
using Galtarix.CEBPM.DataLayer.Caching;
using Galtarix.CEBPM.DataLayer.Domain;

namespace Galtarix.CEBPM.DataLayer.Api
{
    /// <summary>
    /// One candidate document type with its confidence, as found by classification.
    /// </summary>
    [ObjectType]
    public class ClassificationResult
    {
        /// <summary>Gets or sets the source of the result.</summary>
        [ObjectTypeMember]
        public ClassificationResultType ResultType { get; set; }

        /// <summary>Gets or sets the id of the document type found.</summary>
        [ObjectTypeMember]
        public string DocumentTypeId { get; set; }

        /// <summary>Gets or sets the confidence of the result.</summary>
        [ObjectTypeMember]
        public double Confidence { get; set; }

        /// <summary>Gets or sets the page the result belongs to, when it is a page result.</summary>
        [XmlIgnore]
        internal PageEntity PageEntity { get; set; }

        /// <summary>Gets or sets the document the result belongs to, when it is a document result.</summary>
        [XmlIgnore]
        internal DocumentEntity DocumentEntity { get; set; }

        internal ClassificationResult Clone()
        {
            return new ClassificationResult { ResultType = ResultType, DocumentTypeId = DocumentTypeId, Confidence = Confidence, PageEntity = PageEntity, DocumentEntity = DocumentEntity };
        }
    }
}
