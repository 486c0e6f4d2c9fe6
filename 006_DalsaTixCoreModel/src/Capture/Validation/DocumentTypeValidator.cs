/*
 * Groups a document type's standard page-count validator with a collection of further document
 * validators. Initialize creates a default DocumentStandardValidator, both from the constructor
 * and before deserialization, because data contract deserialization skips constructors.
 * DocumentValidators gets no default and stays null unless it is assigned or deserialized.
 */
using DalsaTix.Core.Model.Enumerations;
using Galtarix.CEBPM.ThinClient.DocumentServices;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture.Validation
{
    /// <summary>
    /// Document type validator
    /// </summary>
    [DataContract]
    public class DocumentTypeValidator : DocumentValidator
    {
        #region Constructors

        public DocumentTypeValidator()
        {
            Initialize();
        }

        #endregion

        #region Properties

        [DataMember]
        public DocumentStandardValidator DocumentStandardValidator { get; set; }

        [DataMember]
        public DocumentValidatorCollection DocumentValidators { get; set; }

        #endregion

        void Initialize()
        {
            DocumentStandardValidator = new DocumentStandardValidator();

        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

    }
}
