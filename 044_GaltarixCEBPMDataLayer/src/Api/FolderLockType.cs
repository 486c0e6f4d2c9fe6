namespace Galtarix.CEBPM.DataLayer.Api
{
    /// <summary>
    /// Lock taken on a folder hierarchy when it is opened.
    /// </summary>
    public enum FolderLockType
    {
        /// <summary>Opened read-only, no lock.</summary>
        None = 0,

        /// <summary>The whole hierarchy is locked for writing.</summary>
        Exclusive = 1,

        /// <summary>Only the structure is locked: documents that already exist stay read-only.</summary>
        Structure = 2,

        /// <summary>No lock is checked at all.</summary>
        NoLock = 3,

        /// <summary>The hierarchy is locked for changes that other shared holders may make too.</summary>
        Shared = 4
    }
}
