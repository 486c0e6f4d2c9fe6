namespace Galtarix.CEBPM.DataLayer.Domain
{
    /// <summary>
    /// Represents common interface for entities containing owner.
    /// </summary>
    public interface IOwnedEntity<T> where T : Entity<System.Guid?>
    {
        /// <summary>
        /// Object containing current entity.
        /// </summary>
        T Owner { get; set; }
    }
}
