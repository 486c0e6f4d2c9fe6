using System;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using DalsaTix.Core.Model;
namespace Agility.Sdk.Model.Rest.Capture
{
    /// <summary>
    /// A single classification result
    /// </summary>
    [DataContractAttribute(Name = "ClassificationResult")]
    public class ClassificationResult
    {

        /// <summary>
        /// Gets or sets the result's confidence
        /// </summary>
        [DataMember]
        public Double Confidence { get; set; }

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
        /// This method converts from Gateway ClassificationResult Object to REST ClassificationResult Object
        /// </summary>
        /// <param name="sdkClassificationResult"></param>
        public void ConvertToRestSdk(Agility.Sdk.Model.Capture.ClassificationResult sdkClassificationResult)
        {
            // A null result throws here instead of being passed over, unlike the null-tolerant
            // converters for cases and sub jobs.
            ArgumentValidator.ValidateForNotNull("sdkClassificationResult", sdkClassificationResult);
            // Confidence is copied unchanged with no scaling or rounding.
            this.Confidence = sdkClassificationResult.Confidence;
            this.DocumentTypeName = sdkClassificationResult.DocumentTypeName;
            this.DocumentTypeId = sdkClassificationResult.DocumentTypeId;
        }
    }

    /// <summary>
    /// Collection of ClassificationResults Object.
    /// </summary>
    [CollectionDataContract]
    public class ClassificationResultCollection : BaseCollection<ClassificationResult>
    {
        /// <summary>
        /// This method converts from Gateway ClassificationResult  to REST ClassificationResult
        /// </summary>
        /// <param name="sdkClassificationResults"></param>
        public void ConvertToRestSdk(Agility.Sdk.Model.Capture.ClassificationResultCollection sdkClassificationResults)
        {
            // A null collection throws. Converted results are appended to any already present, in
            // source order.
            ArgumentValidator.ValidateForNotNull("sdkClassificationResults", sdkClassificationResults);

            foreach (Agility.Sdk.Model.Capture.ClassificationResult sdkClassificationResult in sdkClassificationResults)
            {
                ClassificationResult result = new ClassificationResult();
                result.ConvertToRestSdk(sdkClassificationResult);
                this.Add(result);
            }
        }

    }
}
