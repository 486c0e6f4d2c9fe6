namespace Galtarix.CEBPM.DataLayer.Api
{
    /// <summary>
    /// Lock taken on a document when it is opened.
    /// </summary>
    public enum DocumentLockType
    {
        /// <summary>Opened read-only, no lock.</summary>
        None = 0,

        /// <summary>The document is locked for writing.</summary>
        Exclusive = 1,

        /// <summary>The document is locked while it is transformed (classified, extracted).</summary>
        TransformationLock = 2,

        /// <summary>Read only, no lock: the same as <see cref="None"/>.</summary>
        Read = None,

        /// <summary>Not locked: the same as <see cref="None"/>.</summary>
        NotLocked = None,

        /// <summary>No lock: the same as <see cref="None"/>.</summary>
        Off = None,

        /// <summary>Locked for writing: the same as <see cref="Exclusive"/>.</summary>
        Write = Exclusive,

        /// <summary>Locked for writing: the same as <see cref="Exclusive"/>.</summary>
        LockTypeWrite = Exclusive,

        /// <summary>Locked for writing: the same as <see cref="Exclusive"/>.</summary>
        LockedForWrite = Exclusive,

        /// <summary>Locked for writing: the same as <see cref="Exclusive"/>.</summary>
        ExclusiveLock = Exclusive,

        /// <summary>The document and all it holds are locked: the same as <see cref="Exclusive"/>.</summary>
        All = Exclusive,

        /// <summary>Locked before it is loaded: the same as <see cref="Exclusive"/>.</summary>
        PessimisticNoLoad = Exclusive,

        /// <summary>Locked to update its information: the same as <see cref="Exclusive"/>.</summary>
        InformationUpdate = Exclusive,

        /// <summary>Locked while a snapshot of it is taken: the same as <see cref="Exclusive"/>.</summary>
        LockForSnapshotCheckpoint = Exclusive,

        /// <summary>Locked alone, without the other documents of its folder: the same as <see cref="Exclusive"/>.</summary>
        SharedNoNeighbors = Exclusive
    }
}
