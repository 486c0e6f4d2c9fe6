using System;
using System.IO;

using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.DataLayer.Common;
using Galtarix.CEBPM.DataLayer.Common.Diagnostics;
using Galtarix.CEBPM.DataLayer.Data.Hibernate;
using Galtarix.CEBPM.DataLayer.Domain;
using Galtarix.CEBPM.DataLayer.Properties;

namespace Galtarix.CEBPM.DataLayer.Implementation
{
  /// <summary>
  /// Wrapper around <see cref="BinaryEntity"/> to facilitate consistent access to its state.
  /// <br />
  /// <para>
  /// NOTE: This implementation supports Entity.CopyMemoryState() scenario (similar to how Entity impls behave).
  /// Please update UpdateEntity() below whenever a new field is added to BinaryEntity
  /// </para>
  /// </summary>
  internal class BinaryData : IBinaryData
  {
    private BinaryEntity _entity;
    private IBinaryStorage _storage;
    private RepositoryContext _context;

    private static readonly Logger Logger = Logger.GetAssemblyLogger<BinaryData>();

    /// <summary>
    /// Initializes a new instance of the <see cref="BinaryData"/> class.
    /// </summary>
    /// <param name="entity">The entity.</param>
    /// <param name="context">The session factory.</param>
    /// <param name="owner"> The folder-like item that owns the entity </param>
    public BinaryData(BinaryEntity entity, RepositoryContext context, IChildEntity<Entity<Guid?>, FolderEntity> owner)
    {
      if (entity == null)
      {
        throw new ArgumentNullException(nameof(entity));
      }

      if (context == null)
      {
        throw new ArgumentNullException(nameof(context));
      }

      _entity = entity;
      _context = context;

      UpdateEntity(_entity, context, owner);
    }

    /// <summary>
    /// Gets object's id, if any.
    /// </summary>
    public String Id
    {
      get { return _entity.Id != null ? _entity.Id.ToString() : null; }
    }

    /// <summary>
    /// Gets a MIME type of the binary object's content.
    /// </summary>
    public String MimeType
    {
      get { return Entity.MimeType; }
    }

    /// <summary>
    /// Gets a value indicating whether the object is orphan and should be latter removed as a garbage.
    /// </summary>
    public Boolean IsOrphan
    {
      get { return Entity.IsOrphan; }
    }

    /// <summary>
    /// Gets a session id with which the binary was associated with to clean up it on condition that the session failed.
    /// </summary>
    public String SessionId
    {
      get { return Entity.SessionId; }
    }

    /// <summary>
    /// Gets length of the binary.
    /// </summary>
    public Int64 Length
    {
      get { return Entity.Length; }
    }

    /// <summary>
    /// Gets date when the binary object was created.
    /// </summary>
    public DateTime CreationDate
    {
      get { return Entity.CreationDate; }
    }

    /// <summary>
    /// Gets URL to get the binary content.
    /// </summary>
    /// <returns>
    /// <see cref="Uri" />.
    /// </returns>
    public Uri Url
    {
      get
      {
        using (Logger.StartNewActivity("BinaryData.Url_get()."))
        {
          var storage = GetBinaryStorage();
          var context = GetContext();

          // The storage type is chosen by the repository's InMemory flag; it has to match what
          // GetBinaryStorage picked, or the cast gives null.
          return context != null && context.Repository.InMemory
            ? (storage as InMemoryBinaryStorage).GetBinaryDataPath(Entity)
            : (storage as BinaryStorage).GetBinaryDataPath(Entity);
        }
      }
    }

    /// <summary>
    /// Gets object's entity.
    /// </summary>
    /// <returns>
    /// <see cref="BinaryEntity" />.
    /// </returns>
    public BinaryEntity Entity
    {
      get
      {
        // A lazily loaded proxy is loaded within a transaction of the wrapper's context before any
        // state is read from it.
        if (!NHibernateSessionScope.IsInitialized(_entity))
        {
          LoadEntity(_entity, _context);
        }

        return _entity;
      }
    }

    /// <summary>
    /// Updates this wrapper to represent new state.
    /// </summary>
    /// <param name="entity">The entity.</param>
    /// <param name="context">The session factory.</param>
    /// <param name="owner">The owner of the binary content provided by entity.</param>
    public void UpdateEntity(BinaryEntity entity, RepositoryContext context, IChildEntity<Entity<Guid?>, FolderEntity> owner)
    {
      if (entity == null)
      {
        throw new ArgumentNullException(nameof(entity));
      }

      if (context == null)
      {
        throw new ArgumentNullException(nameof(context));
      }

      // When the current entity is already loaded, its in-memory state is newer than the incoming
      // one, so it is copied onto the new entity instead of being thrown away.
      if (_entity != null && NHibernateSessionScope.IsInitialized(_entity))
      {
        // Copy existing state to new entity. This state was already updated.
        if (!NHibernateSessionScope.IsInitialized(entity))
        {
          // The new entity has to be loaded first, so that loading afterwards does not overwrite
          // the state copied into it.
          LoadEntity(entity, context);
        }

        entity.CopyMemoryState(Entity);
        _entity = entity;
        // In this branch _context is left unchanged, and the new context is only set on the
        // entity, which GetContext prefers once it is loaded.
        entity.Context = context;
      }
      else
      {
        _entity = entity;
        _context = context;
      }

      _storage = null;

      // The owner is cached for every update, whichever branch was taken.
      context.CacheBinaryOwner(entity, owner);
    }

    /// <summary>
    /// Gets a stream to the binary's content.
    /// </summary>
    /// <returns>
    /// A file content stream.
    /// </returns>
    public Stream Download()
    {
      using (Logger.StartNewActivity("BinaryData.Download()."))
      {
        // The length only sets the starting capacity; the cast to Int32 overflows for content of 2
        // GB or more.
        var stream = new MemoryStream((Int32)Length);
        DownloadTo(stream);
        // The stream is rewound so callers can read it from the beginning.
        stream.Seek(0, SeekOrigin.Begin);
        return stream;
      }
    }

    /// <summary>
    /// Downloads a content of the file to the specified <paramref name="destination"/>.
    /// </summary>
    /// <param name="destination">A <see cref="System.IO.Stream"/> to write the content of the file.</param>
    public void DownloadTo(Stream destination)
    {
      using (Logger.StartNewActivity("BinaryData.DownloadTo()."))
      {
        var storage = GetBinaryStorage();
        var context = GetContext();

        if (context != null && context.Repository.InMemory)
        {
          (storage as InMemoryBinaryStorage).Load(Entity, destination);
        }
        else
        {
          (storage as BinaryStorage).Load(Entity, destination);
        }
      }
    }

    /// <summary>
    /// Indicates whether the current <see cref="BinaryData">object</see> is equal to another <see cref="BinaryData">object</see>.
    /// </summary>
    /// <param name="obj">An <see cref="BinaryData">object</see> to compare with this <see cref="BinaryData">object</see>.</param>
    /// <returns>
    /// <c>true</c> if the current <see cref="BinaryData">object</see> is equal to another <see cref="BinaryData">
    /// object</see> of the same type; otherwise, <c>false</c>.
    /// </returns>
    public override Boolean Equals(Object obj)
    {
      var data = obj as BinaryData;
      return data != null && Entity.Equals(data.Entity);
    }

    /// <summary>
    /// Gets hash code of this object.
    /// </summary>
    /// <returns>Hash code</returns>
    public override Int32 GetHashCode()
    {
      return Entity.GetHashCode();
    }

    /// <summary>
    /// Gets string representation of this object.
    /// </summary>
    /// <returns>Object string representation</returns>
    public override String ToString()
    {
      return Id;
    }

    internal Boolean IsBinaryTransferAllowed(RepositoryContext targetContext)
    {
      // A read-only source context allows a transfer to any target; otherwise the target must be
      // the same context.
      return Entity.Context.Readonly || targetContext == Entity.Context;
    }

    /// <summary>
    /// Loads the state of the specified <paramref name="entity"/> within a transaction of the given <paramref name="context"/>.
    /// </summary>
    /// <param name="entity">The entity.</param>
    /// <param name="context">The session factory.</param>
    private static void LoadEntity(BinaryEntity entity, RepositoryContext context)
    {
      if (entity == null || context == null)
      {
        return;
      }

      // The load runs inside a session transaction, and the context is set on the entity once it
      // has been loaded.
      context.Session.Transaction(scope =>
      {
        scope.FileDao.Load(entity);
        entity.Context = context;
      });
    }

    /// <summary>
    /// Gets binary storage.
    /// </summary>
    /// <returns>Binary storage</returns>
    /// <exception cref="InvalidOperationException">Storage type is not supported.</exception>
    private IBinaryStorage GetBinaryStorage()
    {
      if (_storage == null)
      {
        RepositoryContext context = GetContext();
        _storage = context.Repository.InMemory 
          ? context.Repository.BinaryStorage as InMemoryBinaryStorage
          : context.Repository.BinaryStorage as BinaryStorage;
        // The storage configured for the repository has to match the InMemory flag; if it does
        // not, this throws instead of returning null.
        if (_storage == null)
          throw new InvalidOperationException(Resources.ArgumentTypeNotExpected);
      }
      return _storage;
    }

    /// <summary>
    /// Gets the session factory.
    /// </summary>
    /// <returns>The session factory.</returns>
    private RepositoryContext GetContext()
    {
      // Once the entity is loaded, its own context takes priority over the one the wrapper was
      // created with.
      return NHibernateSessionScope.IsInitialized(_entity) ? Entity.Context : _context;
    }
  }
}
