namespace Galtarix.CEBPM.DataLayer.Domain
{
  using System;
  using System.Diagnostics;

  using Galtarix.CEBPM.DataLayer.Caching;

  /// <summary>
  /// Represents a generic versioned entity.
  /// </summary>
  public abstract class VersionedEntity : Entity<Guid?>
  {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int _version;

    #region Properties

    /// <summary>
    /// Gets the object's version.
    /// </summary>
    /// <remarks>
    /// The version increases when parts of column or cells are inserted and decreased when they are removed.
    /// </remarks>
    [ObjectTypeMember]
    public virtual int Version
    {
      get { return _version; }

      protected internal set
      {
        // Only an increase registers the entity with the session; equal or lower values are stored
        // without notifying it.
        if (value > _version)
        {
          var context = FindContext();

          // With no context or no session, the new version is still stored but nothing is
          // recorded.
          if (context != null && context.Session != null)
          {
            context.Session.CacheVerionIncrementedEntity(this);
          }
        }

        _version = value;
      }
    }
    #endregion

    #region Methods

    /// <summary>
    /// Supplies the context whose session records version increments; may return null.
    /// </summary>
    protected internal abstract Implementation.RepositoryContext FindContext();
    #endregion
  }
}
