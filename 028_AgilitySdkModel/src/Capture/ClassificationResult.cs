/*
 * Carries one classification outcome (confidence, document type id and name, and result type) as a
 * WCF data contract, and copies those four values to and from the matching core model class.
 * ConvertToCoreModel builds a new core object from this instance, and ConvertFromCoreModel
 * overwrites this instance from a core object. ExtensionData keeps elements this contract does not
 * know, so they survive a deserialize and serialize round trip.
 */
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Capture
{
    /// <summary>
    /// Class represents classification result
    /// </summary>
    [DataContract(
        Name = "ClassificationResult",
        Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ClassificationResult : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Capture.ClassificationResult>
    {
        /// <summary>
        /// Leaves Confidence and ResultType at 0 and both strings null until they are set directly
        /// or filled by ConvertFromCoreModel.
        /// </summary>
        public ClassificationResult()
        {
        }

        /// <summary>
        /// Order values 1 to 4 fix the element sequence in the serialized form; IsRequired = false
        /// lets a missing element deserialize to the property's default, for example 0.0 for
        /// Confidence.
        /// </summary>
        [DataMember(Name = "Confidence", Order = 1, IsRequired = false)]
        public double Confidence { get; set; }

        [DataMember(Name = "DocumentTypeId", Order = 2, IsRequired = false)]
        public string DocumentTypeId { get; set; }

        /// <summary>
        /// Kept as a plain int and passed through unchanged in both directions.
        /// </summary>
        [DataMember(Name = "ResultType", Order = 3, IsRequired = false)]
        public int ResultType { get; set; }

        [DataMember(Name = "DocumentTypeName", Order = 4, IsRequired = false)]
        public string DocumentTypeName { get; set; }

        #region IExtensibleDataObject Members

        /// <summary>
        /// Gets or sets the structure that contains extra data.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion       
        
        #region ICoreModelConvertible<DalsaTix.Core.Model.Capture.ClassificationResult> Members

        /// <summary>
        /// Converts this model to its core object representation
        /// </summary>
        /// <returns>Core ClassificationResult object</returns>
        public DalsaTix.Core.Model.Capture.ClassificationResult ConvertToCoreModel()
        {
            // A field-for-field copy; null strings on this side stay null on the core side.
            return new DalsaTix.Core.Model.Capture.ClassificationResult
                              {
                                  Confidence = Confidence,
                                  DocumentTypeId = DocumentTypeId,
                                  ResultType = ResultType,
                                  DocumentTypeName = DocumentTypeName
                              };
        }

        /// <summary>
        /// Sets the properties of this class using information from the 
        /// corresponding core object 
        /// </summary>
        /// <param name="coreModelObject">Core ClassificationResult object</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Capture.ClassificationResult coreModelObject)
        {
            // Runs before any property is assigned, so a null argument cannot leave this object
            // partly overwritten.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            Confidence = coreModelObject.Confidence;
            DocumentTypeId = coreModelObject.DocumentTypeId;
            ResultType = coreModelObject.ResultType;
            DocumentTypeName = coreModelObject.DocumentTypeName;
            
        }

        #endregion        
    }
}
