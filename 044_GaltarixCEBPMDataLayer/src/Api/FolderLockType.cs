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
        Shared = 4,

        /// <summary>Not locked: the same as <see cref="None"/>.</summary>
        NotLocked = None,

        /// <summary>Locks the whole hierarchy for writing: the same as <see cref="Exclusive"/>.</summary>
        Write = Exclusive,

        /// <summary>The same as <see cref="Exclusive"/>.</summary>
        WriteLock = Exclusive,

        /// <summary>The same as <see cref="Exclusive"/>.</summary>
        LockTypeWrite = Exclusive,

        /// <summary>The same as <see cref="Exclusive"/>.</summary>
        LockForUpdate = Exclusive,

        /// <summary>The same as <see cref="Exclusive"/>.</summary>
        UpdateExclusive = Exclusive,

        /// <summary>The same as <see cref="Exclusive"/>.</summary>
        WriteExclusiveLock = Exclusive,

        /// <summary>The folder, its subfolders and documents are locked: the same as <see cref="Exclusive"/>.</summary>
        Recursive = Exclusive,

        /// <summary>The same as <see cref="Exclusive"/>.</summary>
        LockFolderAndDocuments = Exclusive,

        /// <summary>The tree is locked under the owner's lock id: the same as <see cref="Exclusive"/>.</summary>
        TreeWithOwnerLock = Exclusive,

        /// <summary>The same as <see cref="Exclusive"/>.</summary>
        Pessimistic = Exclusive,

        /// <summary>Locked like <see cref="Exclusive"/>; loaded sub-item data is kept.</summary>
        PessimisticKeepRetainSubitemData = Exclusive,

        /// <summary>Locked for processing: the same as <see cref="Exclusive"/>.</summary>
        Process = Exclusive,

        /// <summary>Only the folder is writable, its documents stay read-only: the same as <see cref="Structure"/>.</summary>
        FolderOnly_WriteAccess = Structure,

        /// <summary>The structure is locked and the documents are left detached: the same as <see cref="Structure"/>.</summary>
        WriteLockDetachDocs = Structure,

        /// <summary>The same as <see cref="Shared"/>.</summary>
        SharedLockingAllDocuments = Shared
    }
}
