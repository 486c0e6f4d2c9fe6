/*
 * Extends the document model with validation output: a results stream, text results and a
 * data-layer document. One constructor builds it from a thin-client document plus results supplied
 * by the caller. Another copies these three values from a thin-client DocumentValidationSummary.
 */
using Galtarix.CEBPM.ThinClient.DocumentServices;
using System.IO;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture.Validation
{
    /// <summary>
    /// Document Validation summary
    /// </summary>
    [DataContract]
    public class DocumentValidationSummary : Document
    {
        #region Constructors

        public DocumentValidationSummary() : base()
        {
        }

        /// <summary>
        /// textValidationResults is null when omitted, and DataLayerDocument is left unset by this
        /// overload.
        /// </summary>
        public DocumentValidationSummary(Galtarix.CEBPM.ThinClient.DocumentServices.Document document, Stream validationResults, string textValidationResults = null) : base(document)
        {
            this.ValidationResults = (validationResults);
            this.TextValidationResults = (textValidationResults);
        }
        
        /// <summary>
        /// The argument is cast and handed to the base constructor before the null check runs; the
        /// check guards only the three copies below.
        /// </summary>
        public DocumentValidationSummary(Galtarix.CEBPM.ThinClient.DocumentServices.DocumentValidationSummary documentValidationSummary) : base((Galtarix.CEBPM.ThinClient.DocumentServices.Document)documentValidationSummary)
        {
            if (documentValidationSummary!=null)
            {
                this.ValidationResults = documentValidationSummary.ValidationResults;
                this.TextValidationResults = documentValidationSummary.TextValidationResults;
                this.DataLayerDocument = documentValidationSummary.DataLayerDocument;
            }
        }

        #endregion Constructors

        #region Exposed Properties

        /// <summary>
        /// Holds the caller's stream object; nothing in this class reads, copies or disposes it.
        /// </summary>
        [DataMember]
        public Stream ValidationResults { get; set; }

        [DataMember]
        public string TextValidationResults { get; set; }

        [DataMember]
        public Galtarix.CEBPM.DataLayer.Api.IDocument DataLayerDocument { get; set; }


        #endregion Exposed Properties
    }
}
