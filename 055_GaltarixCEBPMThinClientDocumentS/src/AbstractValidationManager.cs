/*
 * Defines plain carriers for document validation results. ValidationDataContainer is a data
 * contract whose properties serialize under the camelCase names given in each DataMember
 * attribute. Its full constructor fills in the validation flags, error message and classification
 * outcome, and starts with empty field and folder lists. ValidationSummary pairs a folder summary
 * with a document summary. ValidationResults holds binary output as a stream next to text output.
 */
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;

using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.ThinClient.DocumentServices.Logging;
using System;

namespace Galtarix.CEBPM.ThinClient.DocumentServices
{
    /// <summary>
    /// Data container for Validation of a list of Stacked Documents
    /// </summary>
    [DataContract]
    public class ValidationDataContainer
    {
        [DataMember(Name = "isFolder")]
        public bool IsFolder { get; set; }

        [DataMember(Name = "id")]
        public string Id { get; set; }

        [DataMember(Name = "docDisplayName")]
        public string DocDisplayName { get; set; }

        [DataMember(Name = "foldersModified")]
        public IList<FolderModification> FoldersModified { get; internal set; }

        [DataMember(Name = "docValid")]
        public bool DocValid { get; internal set; }

        [DataMember(Name = "docValidInActivity")]
        public bool DocValidInActivity { get; internal set; }

        [DataMember(Name = "docReviewValid")]
        public bool DocReviewValid { get; internal set; }

        [DataMember(Name = "docReviewForceValid")]
        public bool DocReviewForceValid { get; internal set; }

        [DataMember(Name = "docVerified")]
        public bool DocVerified { get; internal set; }

        [DataMember(Name = "docErrorMsg")]
        public string DocErrorMsg { get; internal set; }

        [DataMember(Name = "docClassificationUnconfident")]
        public bool DocClassificationUnconfident { get; internal set; }

        [DataMember(Name = "docClassificationResults")]
        public List<ClassificationResult> DocClassificationResults { get; internal set; }

        [DataMember(Name = "docFieldList")]
        public IList<Field> DocFieldList { get; set; }

        [DataMember(Name = "folderFieldList")]
        public IList<Field> FolderFieldList { get; set; }

        [DataMember(Name = "numDocs")]
        public int NumDocs { get; set; }

        [DataMember(Name = "numInvalidDocs")]
        public int NumInvalidDocs { get; set; }

        [DataMember(Name = "olOptions")]
        public OnlineLearningOptions OnlineLearningOptions { get; set; }

        /// <summary>
        /// CTOR
        /// </summary>
        public ValidationDataContainer()
        {
        }

        /// <summary>
        /// The parameterless constructor above leaves every list null, so code that deserializes or
        /// builds through it must check the lists before adding to them. This constructor always
        /// creates the lists.
        /// </summary>
        public ValidationDataContainer(
            bool docValid,
            bool docReviewForceValid,
            bool docReviewValid,
            bool docVerified,
            string docDisplayName,
            string docErrorMsg,
            bool docClassificationUnconfident,
            List<ClassificationResult> docClassificationResults)
        {
            // The three lists are created empty so callers can append fields and folder changes
            // without a null check.
            FoldersModified = new List<FolderModification>();
            FolderFieldList = new List<Field>();
            DocFieldList = new List<Field>();

            DocDisplayName = docDisplayName;
            DocValid = docValid;
            DocReviewValid = docReviewValid;
            DocReviewForceValid = docReviewForceValid;
            DocVerified = docVerified;
            DocErrorMsg = docErrorMsg;
            DocClassificationUnconfident = docClassificationUnconfident;
            // The classification results list is stored as passed, not copied, so it stays null
            // when the caller passes null.
            DocClassificationResults = docClassificationResults;
            // Online learning always starts disabled here, and a caller must set it explicitly to
            // turn it on.
            OnlineLearningOptions = OnlineLearningOptions.Disabled;
        }
    }

    public class ValidationSummary
    {
        public FolderValidationSummary FolderValidationSummary { get; set; }
        public DocumentValidationSummary DocumentValidationSummary { get; set; }


        /// <summary>
        /// There is no parameterless constructor, so both summaries must be supplied, though either
        /// may be null.
        /// </summary>
        public ValidationSummary(FolderValidationSummary folderValidationSummary, DocumentValidationSummary documentValidationSummary)
        {
            FolderValidationSummary = folderValidationSummary;
            DocumentValidationSummary = documentValidationSummary;
        }
    }

    /// <summary>
    /// Nothing in this class closes BinaryResults, so the code that holds the instance owns the
    /// stream and must dispose it.
    /// </summary>
    public class ValidationResults
    {
        /// <summary>
        /// Stream containing the binary results
        /// </summary>
        public Stream BinaryResults { get; set; }
        /// <summary>
        /// String containing the text results
        /// </summary>
        public string TextResults { get; set; }
    }
}
