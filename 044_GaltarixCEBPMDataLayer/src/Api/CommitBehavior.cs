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
        DontReleaseLock = 1
    }
}
