using System;
using System.Runtime.Serialization;
using DalsaTix.Common.ErrorHandling;

namespace DalsaTix.Core.Model.Capture
{
    /// <summary>
    /// This class represents the search criteria for getting documents. Examples of such
    /// criteria include created date and document type id.
    /// </summary>
    public class DocumentSearchCriteria
    {
        #region Properties

        /// <summary>
        /// Gets or sets the created at from.
        /// </summary>
        /// <value>
        /// The created at from.
        /// </value>
        [DataMember]
        public DateTime? CreatedAtFrom { get; set; }

        /// <summary>
        /// Gets or sets the created at to.
        /// </summary>
        /// <value>
        /// The created at to.
        /// </value>
        [DataMember]
        public DateTime? CreatedAtTo { get; set; }

        /// <summary>
        /// Gets or sets the last accessed at from.
        /// </summary>
        /// <value>
        /// The last accessed at from.
        /// </value>
        [DataMember]
        public DateTime? LastAccessedAtFrom { get; set; }

        /// <summary>
        /// Gets or sets the last accessed at to.
        /// </summary>
        /// <value>
        /// The last accessed at to.
        /// </value>
        [DataMember]
        public DateTime? LastAccessedAtTo { get; set; }

        /// <summary>
        /// Gets or sets the last process at from.
        /// </summary>
        /// <value>
        /// The last process at from.
        /// </value>
        [DataMember]
        public DateTime? FinishedAtFrom { get; set; }

        /// <summary>
        /// Gets or sets the last process at to.
        /// </summary>
        /// <value>
        /// The last process at to.
        /// </value>
        [DataMember]
        public DateTime? FinishedAtTo { get; set; }

        /// <summary>
        /// Gets or sets the type of the document.
        /// </summary>
        /// <value>
        /// The type of the document.
        /// </value>
        [DataMember]
        public DocumentTypeIdentity DocumentType { get; set; }

        /// <summary>
        /// Gets or sets the number of pages from.
        /// </summary>
        /// <value>
        /// The number of pages from.
        /// </value>
        [DataMember]
        public int? NumberOfPagesFrom { get; set; }

        /// <summary>
        /// Gets or sets the number of pages to.
        /// </summary>
        /// <value>
        /// The number of pages to.
        /// </value>
        [DataMember]
        public int? NumberOfPagesTo { get; set; }

        /// <summary>
        /// Gets or sets the maximum results.
        /// </summary>
        /// <value>
        /// The maximum results.
        /// </value>
        [DataMember]
        public long? MaxResults { get; set; }

        /// <summary>
        /// Determines whether no criteria has been set.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                // A document type counts as unset when it is null or has no id, no name and
                // version 0.
                return (CreatedAtFrom == null &&
                        CreatedAtTo == null &&
                        LastAccessedAtFrom == null &&
                        LastAccessedAtTo == null &&
                        FinishedAtFrom == null &&
                        FinishedAtTo == null &&
                        (DocumentType == null || (string.IsNullOrEmpty(DocumentType.Id) && string.IsNullOrEmpty(DocumentType.Name) && DocumentType.Version == 0)) &&
                        NumberOfPagesFrom == null &&
                        NumberOfPagesTo == null &&
                        MaxResults == null);
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Validates this document search criteria.
        /// </summary>
        public void Validate()
        {
            // Each pair of range bounds is checked only when both are set; an open-ended range is
            // always accepted.
            ValidateCreatedAt(CreatedAtFrom, CreatedAtTo);
            ValidateLastAccessedAt(LastAccessedAtFrom, LastAccessedAtTo);
            ValidateFinishedAt(FinishedAtFrom, FinishedAtTo);
            ValidateNumberOfPages(NumberOfPagesFrom, NumberOfPagesTo);
            // MaxResults is checked last; null passes, while zero or negative values fail.
            ValidateMaxResults(MaxResults);
        }

        /// <summary>
        /// Convert BL search criteria to DL object
        /// </summary>
        /// <returns></returns>
        public Galtarix.CEBPM.DataLayer.Api.DocumentSearchCriteria ConvertToDLModel()
        {
            // Document type fields become null when no document type is given, so the storage
            // layer sees them as unfiltered.
            Galtarix.CEBPM.DataLayer.Api.DocumentSearchCriteria blDocSearchCriteria = new Galtarix.CEBPM.DataLayer.Api.DocumentSearchCriteria()
            {
                CreatedAtFrom = CreatedAtFrom,
                CreatedAtTo = CreatedAtTo,
                LastAccessedAtFrom = LastAccessedAtFrom,
                LastAccessedAtTo = LastAccessedAtTo,
                FinishedAtFrom = FinishedAtFrom,
                FinishedAtTo = FinishedAtTo,
                DocumentTypeId = DocumentType?.Id,
                DocumentTypeName = DocumentType?.Name,
                DocumentTypeVersion = DocumentType?.Version,
                NumberOfPagesFrom = NumberOfPagesFrom,
                NumberOfPagesTo = NumberOfPagesTo,
                MaxResults = MaxResults,
            };

            return blDocSearchCriteria;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Validates created at dates.
        /// </summary>
        private static void ValidateCreatedAt(DateTime? createdAtFrom, DateTime? createdAtTo)
        {
            // Equal bounds are allowed; only a start strictly after the end is rejected.
            if (createdAtFrom.HasValue &&
                createdAtTo.HasValue &&
                createdAtFrom.Value > createdAtTo.Value)
            {
                throw new ArgumentException(ErrorStrings.GetErrorString(ErrorCode.InvalidArgumentValue),
                                            nameof(createdAtFrom));
            }
        }

        /// <summary>
        /// Validates last accessed at dates.
        /// </summary>
        private static void ValidateLastAccessedAt(DateTime? lastAccessedAtFrom, DateTime? lastAccessedAtTo)
        {
            if (lastAccessedAtFrom.HasValue &&
                lastAccessedAtTo.HasValue &&
                lastAccessedAtFrom.Value > lastAccessedAtTo.Value)
            {
                throw new ArgumentException(ErrorStrings.GetErrorString(ErrorCode.InvalidArgumentValue),
                                            nameof(lastAccessedAtFrom));
            }
        }

        /// <summary>
        /// Validates finished at dates.
        /// </summary>
        private static void ValidateFinishedAt(DateTime? finishedAtFrom, DateTime? finishedAtTo)
        {
            if (finishedAtFrom.HasValue &&
                finishedAtTo.HasValue &&
                finishedAtFrom.Value > finishedAtTo.Value)
            {
                throw new ArgumentException(ErrorStrings.GetErrorString(ErrorCode.InvalidArgumentValue),
                                            nameof(finishedAtFrom));
            }
        }

        /// <summary>
        /// Validates number of pages.
        /// </summary>
        private static void ValidateNumberOfPages(int? numberOfPagesFrom, int? numberOfPagesTo)
        {
            // A lifted comparison with a null operand is false, so the null checks that follow
            // never change the outcome.
            if (numberOfPagesFrom > numberOfPagesTo &&
                numberOfPagesFrom != null &&
                numberOfPagesTo != null)
            {
                throw new ArgumentException(ErrorStrings.GetErrorString(ErrorCode.InvalidArgumentValue),
                                            nameof(numberOfPagesFrom));
            }
        }

        /// <summary>
        /// Validates max results
        /// </summary>
        private static void ValidateMaxResults(long? maxResults)
        {
            // A null value compares false here, so an unset limit is accepted.
            if (maxResults <= 0)
            {
                throw new ArgumentException(ErrorStrings.GetErrorString(ErrorCode.InvalidArgumentValue),
                                            nameof(maxResults));
            }
        }

        #endregion
    }
}
