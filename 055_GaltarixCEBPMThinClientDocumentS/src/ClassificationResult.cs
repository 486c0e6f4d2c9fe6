/*
 * Carries one classification outcome (a result type code, a document type id and a confidence) as
 * a data contract. The internal constructor builds it from the data layer's own classification
 * result, casting that result's ResultType to int and copying the other two values unchanged.
 */
namespace Galtarix.CEBPM.ThinClient.DocumentServices
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Each property carries DataMember, so DataContractSerializer serializes all of them.
    /// Serializable covers only binary and SOAP formatters.
    /// </summary>
    [DataContract]
    [Serializable]
    public class ClassificationResult
    {

        [DataMember]
        public int ResultType { get; set; }
        [DataMember]
        public string DocumentTypeId { get; set; }
        [DataMember]
        public double Confidence { get; set; }

        public ClassificationResult(int resultType, string documentTypeId, double confidence)
        {
            ResultType = resultType;
            DocumentTypeId = documentTypeId;
            Confidence = confidence;
        }

        /// <summary>
        /// Chains to the public constructor, so both construction paths assign the same three
        /// properties in the same way.
        /// </summary>
        internal ClassificationResult(DataLayer.Api.ClassificationResult dlClassificationResult)
            : this(
                (int)dlClassificationResult.ResultType, dlClassificationResult.DocumentTypeId, dlClassificationResult.Confidence)
        {
        }
    }
}
