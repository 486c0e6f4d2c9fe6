namespace Galtarix.CEBPM.DataLayer.Common.ChangeTracking
{
    /// <summary>
    /// This interface defines members for collection/entity change tracking.
    /// </summary>
    public interface IChangeTracker
    {
        /// <summary>
        /// When false, modifying members throw InvalidOperationException.
        /// </summary>
        bool ChangesAllowed { get; }
        bool IsDirty { get; }
        bool IsRuntimeInstanceDirty { get; }
        void SetChangesAllowed(bool allowChanges);
        /// <summary>
        /// Implementations reset their children as well as themselves.
        /// </summary>
        void ResetDirty(DirtyUpdateOptions options = DirtyUpdateOptions.Default);
        /// <summary>
        /// Whether children are also marked depends on the implementation.
        /// </summary>
        void SetAsDirty(DirtyUpdateOptions options = DirtyUpdateOptions.Default);
    }
}
