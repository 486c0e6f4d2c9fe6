using System;
using System.Runtime.Serialization;
using DalsaTix.Common.ErrorHandling;

namespace DalsaTix.Core.Model.Capture
{
    /// <summary>
    /// This class represents the search criteria for getting folders (all of the fields/values are logically AND'ed together). Examples of such
    /// criteria include created date and folder type id.
    /// </summary>
    public class FolderSearchCriteria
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
        /// Gets or sets the type of the folder.
        /// </summary>
        /// <value>
        /// The type of the folder.
        /// </value>
        [DataMember]
        public FolderTypeIdentity FolderType { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to [search in root folders only].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [search in root folders only]; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool? SearchInRootFoldersOnly { get; set; }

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
                // A folder type counts as unset when it is null or has no id, no name and version
                // 0.
                return (CreatedAtFrom == null &&
                        CreatedAtTo == null &&
                        LastAccessedAtFrom == null &&
                        LastAccessedAtTo == null &&
                        (FolderType == null || (string.IsNullOrEmpty(FolderType.Id) && string.IsNullOrEmpty(FolderType.Name) && FolderType.Version == 0)) &&
                        SearchInRootFoldersOnly == null &&
                        MaxResults == null);
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Validates this folder search criteria.
        /// </summary>
        public void Validate()
        {
            // Unlike documents, folder criteria have no finished-at or page-count ranges to check.
            ValidateCreatedAt(CreatedAtFrom, CreatedAtTo);
            ValidateLastAccessedAt(LastAccessedAtFrom, LastAccessedAtTo);
            ValidateMaxResults(MaxResults);
        }

        /// <summary>
        /// Convert BL search criteria to DL object
        /// </summary>
        /// <returns></returns>
        public Galtarix.CEBPM.DataLayer.Api.FolderSearchCriteria ConvertToDLModel()
        {
            // Folder type fields become null when no folder type is given; SearchInRootFoldersOnly
            // passes through, including null.
            Galtarix.CEBPM.DataLayer.Api.FolderSearchCriteria blFolderSearchCriteria = new Galtarix.CEBPM.DataLayer.Api.FolderSearchCriteria()
            {
                CreatedAtFrom = CreatedAtFrom,
                CreatedAtTo = CreatedAtTo,
                LastAccessedAtFrom = LastAccessedAtFrom,
                LastAccessedAtTo = LastAccessedAtTo,
                FolderTypeId = FolderType?.Id,
                FolderTypeName = FolderType?.Name,
                FolderTypeVersion = FolderType?.Version,
                SearchInRootFoldersOnly = SearchInRootFoldersOnly,
                MaxResults = MaxResults,
            };

            return blFolderSearchCriteria;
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
        /// Validates max results
        /// </summary>
        private static void ValidateMaxResults(long? maxResults)
        {
            // A null value compares false here, so an unset limit is accepted while zero or
            // negative values fail.
            if (maxResults <= 0)
            {
                throw new ArgumentException(ErrorStrings.GetErrorString(ErrorCode.InvalidArgumentValue),
                                            nameof(maxResults));
            }
        }

        #endregion
    }
}
