namespace Galtarix.CEBPM.DataLayer.Api
{
    /// <summary>
    /// What a commit does with the locks of the committed objects.
    /// </summary>
    public enum CommitBehavior
    {
        /// <summary>Locks are released on commit.</summary>
        ReleaseLock = 0,

        /// <summary>Locks are kept after commit.</summary>
        DontReleaseLock = 1,

        /// <summary>The same as <see cref="ReleaseLock"/>: the locks of the object and its dependents are released.</summary>
        ReleaseDependents = ReleaseLock,

        /// <summary>The same as <see cref="ReleaseLock"/>.</summary>
        ReleaseLocks = ReleaseLock,

        /// <summary>The same as <see cref="DontReleaseLock"/>.</summary>
        PreserveLocks = DontReleaseLock,

        /// <summary>Commits keeping the lock; new objects get their ids: the same as <see cref="DontReleaseLock"/>.</summary>
        CheckAndAssignTemporaryIds = DontReleaseLock
    }
}
