using System;

namespace Galtarix.CEBPM.DataLayer.Api
{
    /// <summary>
    /// Created by implementating direct mapping.
    /// Represents primary object in repository structure.
    /// </summary>
    public interface IRepositoryObjectInfo : IExtendedDataInfo
    {
        /// <summary>
        /// Gets Id
        /// </summary>
        string Id { get; }
        /// <summary>
        /// Gets ParentFolderId
        /// </summary>
        string ParentFolderId { get; }
        /// <summary>
        /// Gets RootFolderId
        /// </summary>
        string RootFolderId { get; }
        /// <summary>
        /// Gets Locked
        /// </summary>
        bool Locked { get; }
        /// <summary>
        /// Gets LockedBy
        /// </summary>
        string LockedBy { get; }
        /// <summary>
        /// Gets LockedAt
        /// </summary>
        DateTime? LockedAt { get; }
        /// <summary>
        /// Gets DisplayName
        /// </summary>
        string DisplayName { get; }
        /// <summary>
        /// Gets CreatedAt
        /// </summary>
        DateTime? CreatedAt { get; }
        /// <summary>
        /// Gets LastAccessedAt
        /// </summary>
        DateTime? LastAccessedAt { get; }

        /// <summary>
        /// Gets Valid. Default field value
        /// </summary>
        bool Valid { get; }
        /// <summary>
        /// Gets ValidateAllPerformed. Default field value
        /// </summary>
        bool ValidateAllPerformed { get; }
        /// <summary>
        /// Gets Verified. Default field value
        /// </summary>
        bool Verified { get; }
        /// <summary>
        /// Gets ReviewValid. Default field value
        /// </summary>
        bool ReviewValid { get; }
        /// <summary>
        /// Gets ReviewForceValid. Default field value
        /// </summary>
        bool ReviewForceValid { get; }
        /// <summary>
        /// Gets ErrorDescription. Default field value
        /// </summary>
        string ErrorDescription { get; }
    }
}
