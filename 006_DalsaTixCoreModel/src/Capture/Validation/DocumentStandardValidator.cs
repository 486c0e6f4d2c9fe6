/*
 * Checks a document's page count against a configured number using one of three PageCountLevel
 * modes: AtLeast, AtMost or Exactly. Validate compares the summary's NumberOfPages with this
 * validator's NumberOfPages and returns a ReviewValidationResult, copying FailureMessage into it
 * when the check fails. Initialize runs at construction and before deserialization.
 */
using DalsaTix.Core.Model.Enumerations;
using Galtarix.CEBPM.ThinClient.DocumentServices;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture.Validation
{
    /// <summary>
    /// Standard Document Validator
    /// </summary>
    [DataContract]
    public class DocumentStandardValidator : DocumentValidator
    {
        #region Constructors

        public DocumentStandardValidator()
        {
            Initialize();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Copied into ErrorDescription only when the page-count check fails.
        /// </summary>
        [DataMember]
        public string FailureMessage { get; set; }
        /// <summary>
        /// Configured threshold, compared against the page count of the document being validated.
        /// </summary>
        [DataMember]
        public int NumberOfPages { get; set; }
        /// <summary>
        /// Chooses the comparison; a value other than AtLeast, AtMost or Exactly makes every
        /// document fail.
        /// </summary>
        [DataMember]
        public PageCountLevel PageCountLevel { get; set; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Returns null rather than throwing when the summary is null, so callers must check for
        /// null. Example with a threshold of 3: under AtLeast a 5-page document passes and a 2-page
        /// one fails, under AtMost the reverse holds, and Exactly passes only at 3 pages.
        /// </summary>
        public override ReviewValidationResult Validate(DocumentValidationSummary documentValidationSummary)
        {
            ReviewValidationResult reviewValidationResult = null;
            if (documentValidationSummary != null)
            {
                bool reviewValid = false;
                reviewValidationResult = new ReviewValidationResult();
                int numberOfPages = documentValidationSummary.NumberOfPages;
                // today holds this validator's configured threshold, while numberOfPages holds the
                // document's actual count.
                int today = this.NumberOfPages;
                switch (PageCountLevel)
                {
                    case PageCountLevel.AtLeast:
                        if (today <= numberOfPages)
                        {
                            reviewValid = true;
                        }
                        else
                        {
                            reviewValid = false;
                        }
                        break;
                    case PageCountLevel.AtMost:
                        if (today >= numberOfPages)
                        {
                            reviewValid = true;
                        }
                        else
                        {
                            reviewValid = false;
                        }
                        break;
                    case PageCountLevel.Exactly:
                        if (today == numberOfPages)
                        {
                            reviewValid = true;
                        }
                        else
                        {
                            reviewValid = false;
                        }
                        break;
                    // reviewValid keeps its false default here, so an unrecognised level reports
                    // failure with FailureMessage.
                    default:
                        break;
                }

                // On success ErrorDescription stays at the empty string set by the
                // ReviewValidationResult constructor.
                if (!reviewValid)
                {
                    reviewValidationResult.ErrorDescription = FailureMessage;
                }
                reviewValidationResult.ReviewValid = reviewValid;
            }
            return reviewValidationResult;
        }

        #endregion

        void Initialize()
        {

        }

        /// <summary>
        /// Data contract deserialization does not call the constructor, so this hook runs
        /// Initialize before the members are read.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

    }
}
