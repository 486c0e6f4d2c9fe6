/*
 * Internal entity, typed on nullable Guid, that carries only a Name string and an integer Version.
 */
namespace Galtarix.CEBPM.DataLayer.Domain
{
  internal class RepositoryEntity : Entity<System.Guid?>
  {
    public virtual string Name { get; set; }

    public virtual int Version { get; set; }
  }
}
