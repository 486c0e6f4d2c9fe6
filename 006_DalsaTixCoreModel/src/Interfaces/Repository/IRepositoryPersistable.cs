namespace DalsaTix.Core.Model.Interfaces.Repository
{
    /// <summary>
    /// Provide hooks for a the class to provide an interface to persist itself
    /// to the repository.
    /// </summary>
    public interface IRepositoryPersistable
    {
        /// <summary>
        /// Fills this object's own state from the repository; it takes no identity, so the object
        /// must already know which record it is.
        /// </summary>
        void LoadFromRepository();

        /// <summary>
        /// Writes this object's current state back to the repository.
        /// </summary>
        void SaveToRepository();
    }
}
