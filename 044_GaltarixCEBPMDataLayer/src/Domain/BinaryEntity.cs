using System;
using System.Collections.Generic;
using Galtarix.CEBPM.DataLayer.Caching;
using Galtarix.CEBPM.DataLayer.Data.Hibernate;
using Galtarix.CEBPM.DataLayer.Implementation;
using Galtarix.CEBPM.DataLayer.Properties;

namespace Galtarix.CEBPM.DataLayer.Domain
{
    /// <summary>
    /// Represents binary data in the repository
    /// </summary>
    [ObjectType]
    public class BinaryEntity : VersionedEntity
    {
        #region Fields
        /// <summary>
        /// Holds local session storage directory name
        /// </summary>
        private string _sessionId;

        /// <summary>
        /// Holds binary file path
        /// </summary>
        private string _path;

        /// <summary>
        /// Holds MIME type
        /// </summary>
        private string _mimeType;

        /// <summary>
        /// Holds SQL path to binary. Intermediate field to support both file and SQL binaries from single type and mapping.
        /// </summary>
        private string _sqlPath;

        /// <summary>
        /// Holds creation date
        /// </summary>
        private DateTime _creationDate;

        /// <summary>
        /// Holds chunks. Used in Azure scenario.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private IList<ChunkEntity> _chunks = new List<ChunkEntity>();
        #endregion // Fields

        #region Constructors

        /// <summary>
        /// Internal constructor, used to initialize both SQL and file backed binaries
        /// </summary>
        /// <param name="path">Path to file</param>
        /// <param name="sqlPath">SQL path to file</param>
        /// <param name="mimeType">MIME type</param>
        /// <param name="sessionId">Session id</param>
        protected BinaryEntity(string path, string sqlPath, string mimeType, string sessionId)
        {
            _path = path;
            _sqlPath = sqlPath;
            _mimeType = mimeType;
            _sessionId = sessionId;
        }

        /// <summary>
        /// Default constructor to support deserialization
        /// </summary>
        protected BinaryEntity()
        {
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets a MIME type
        /// </summary>
        /// <remarks>
        /// This is used to determine which mime type is to be sent to the client
        /// </remarks>
        [ObjectTypeMember]
        public virtual string MimeType
        {
            get
            {
                return _mimeType;
            }
            set
            {
                _mimeType = value;
            }
        }

        [ObjectTypeMember]
        public virtual string Path
        {
            get
            {
                return _path;
            }
            protected set
            {
                _path = value;
            }
        }

        /// <summary>
        /// Gets or sets path to file in sql FILESTREAM
        /// </summary>
        [ObjectTypeMember]
        public virtual string SqlPath
        {
            get
            {
                return _sqlPath;
            }
            set
            {
                _sqlPath = value;
            }
        }

        /// <summary>
        /// Gets a length of binary in bytes.
        /// </summary>
        /// <value>
        /// Length.
        /// </value>
        [ObjectTypeMember]
        public virtual long Length { get; protected internal set; }

        /// <summary>
        /// Gets or sets session id. Usually reflects process id at the mid tier which accessed document, but it may differ. 
        /// Refer to TransactionManagerWeb and TransactionManagerLs to see cases when it does. Also, see DataService class
        /// to see where session id is applied.
        ///
        /// Doc's and entities that have non-null session id, are readonly.
        ///
        /// Session id is set when you retrieve a document in exclusive mode and reset when doc is released.
        /// </summary>
        /// <value>
        /// Session id.
        /// </value>
        [ObjectTypeMember]
        public virtual string SessionId
        {
            get
            {
                return _sessionId;
            }
            protected internal set
            {
                _sessionId = value;
            }
        }

        /// <summary>
        /// Gets or sets creation date.
        /// </summary>
        [ObjectTypeMember]
        public virtual DateTime CreationDate
        {
            get
            {
                return _creationDate;
            }

            set
            {
                value = TruncateMilliseconds(value);
                _creationDate = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is orphan.
        /// </summary>
        /// <value>
        /// true if this instance is orphan; otherwise, false.
        /// </value>
        [ObjectTypeMember]
        public virtual bool IsOrphan { get; set; }

        /// <summary>
        /// Gets or sets chunked data in chunked binaries
        /// </summary>
        [ObjectTypeMember]
        public virtual string ChunkedDataId { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is committed.
        /// </summary>
        /// <value>
        /// true if this instance is committed; otherwise, false.
        /// </value>
        [ObjectTypeMember]
        public virtual bool IsCommitted { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is encrypted.
        /// </summary>
        /// <value>
        /// true if this instance is encrypted; otherwise, false.
        /// </value>
        [ObjectTypeMember]
        public virtual bool IsEncrypted { get; set; }

        /// <summary>
        /// Gets chunks in binary.
        /// </summary>
        /// <value>
        /// The chunks.
        /// </value>
        [System.Diagnostics.DebuggerDisplay("Count = {Chunks.Count}")]
        public virtual IList<ChunkEntity> Chunks
        {
            get
            {
                return _chunks;
            }
        }

        /// <summary>
        /// Gets or sets repository context.
        /// </summary>
        protected internal virtual RepositoryContext Context { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is deleted.
        /// </summary>
        /// <value>
        /// true if this instance is deleted; otherwise, false.
        /// </value>
        [ObjectTypeMember]
        protected internal virtual bool IsDeleted { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is reassigned
        /// </summary>
        /// <value>
        /// true if this instance is reassigned to new SessionId; otherwise, false.
        /// </value>
        [ObjectTypeMember]
        protected internal virtual bool Reassigned { get; set; }

        /// <summary>
        /// Gets or sets a value indicating the deletion token of the binary.
        /// </summary>
        /// <value> The deletion token of the binary.</value>
        [ObjectTypeMember]
        protected internal virtual Nullable<Guid> DeletionToken { get; set; }

        /// <summary>
        /// Type of deletion scheduled for this binary.
        /// 
        /// </summary>
        /// <value> The type of the deletion.</value>
        [ObjectTypeMember]
        protected internal virtual DeletionType DeletionType { get; set; }

	/// <summary>
        /// Gets or sets a unique identifier that identifies
          /// where this binary is located in a storage system.
	/// This property is primarily used by Cloud-based storages
        /// that use an indexing system to identify binaries. Local
        /// storages would typically not persist anything to this
        /// property
        /// </summary>
        [ObjectTypeMember]
        protected internal virtual string StorageId { get; set; }

        #endregion // Properties

        #region Methods

        /// <summary>
        /// Creates the chunked binary entity.
        /// </summary>
        /// <param name="sessionId">The session id of the binary.</param>
        /// <param name="imageId">The image id.</param>
        /// <param name="isAzure">Whether the binary is stored in Azure.</param>
        /// <returns>The chunked binary entity.</returns>
        public static BinaryEntity CreateChunkedBinaryEntity(string sessionId, string imageId, bool isAzure)
        {
            var retVal = new BinaryEntity()
            {
                _path = isAzure ? Guid.NewGuid().ToString() : null,
                _sqlPath = null,
                _sessionId = sessionId,
                ChunkedDataId = imageId
            };

            return retVal;
        }

        /// <summary>
        /// Creates a binary entity that is backed by SQL FILESTREAM
        /// </summary>
        /// <param name="path">Path to file</param>
        /// <param name="mimeType">MIME type of file</param>
        /// <param name="sessionId">Session id</param>
        /// <returns>A binary entity</returns>
        public static BinaryEntity SqlBinary(string path, string mimeType, string sessionId)
        {
            if (String.IsNullOrEmpty(path))
            {
                throw new ArgumentException(Resources.ArgumentShouldNotBeEmpty, "path");
            }

            return new BinaryEntity(null, path, mimeType, sessionId);
        }

        /// <summary>
        /// Creates a binary entity that is backed by Azure storage
        /// </summary>
        /// <param name="path">Path to file</param>
        /// <param name="mimeType">MIME type of file</param>
        /// <param name="sessionId">Session id</param>
        /// <returns>A binary entity</returns>
        public static BinaryEntity AzureBinary(string path, string mimeType, string sessionId)
        {
            if (String.IsNullOrEmpty(path))
            {
                throw new ArgumentException(Resources.ArgumentShouldNotBeEmpty, "path");
            }

            return new BinaryEntity(path, null, mimeType, sessionId);
        }

        /// <summary>
        /// Adds the chunks.
        /// </summary>
        /// <param name="chunks">
        /// The chunks.
        /// </param>
        public virtual void AddChunks(IEnumerable<ChunkEntity> chunks)
        {
            foreach (var chunk in chunks)
            {
                chunk.ParentBinaryEntity = this;
                Chunks.Add(chunk);
            }
        }

        /// <summary>
        /// Generates the id.
        /// </summary>
        public virtual void GenerateId()
        {
            if (Id != null)
            {
                return;
            }

            var identifierGenerator = new TransferIdentifierGenerator();

            Id = (Guid)identifierGenerator.Generate(null, this);
        }

        /// <summary>
        /// Sets the id.
        /// </summary>
        /// <param name="preservedId">
        /// The preserved id.
        /// </param>
        public virtual void SetId(string preservedId)
        {
            Id = Guid.Parse(preservedId);
        }

        /// <summary>
        /// Clones this
        /// </summary>
        /// <returns>Cloned binary</returns>
        public virtual BinaryEntity Clone()
        {
            var binaryEntity = new BinaryEntity(this.Path, this.SqlPath, this.MimeType, this.SessionId)
            {
                Id = this.Id,
                CreationDate = this.CreationDate,
                ChunkedDataId = this.ChunkedDataId,
                Length = this.Length,
                IsCommitted = this.IsCommitted,
                DeletionToken = this.DeletionToken,
                DeletionType = this.DeletionType,
                IsDeleted = this.IsDeleted,
                IsEncrypted = this.IsEncrypted,
                Reassigned = this.Reassigned,
                Context = this.Context,
                IsOrphan = this.IsOrphan,
                StorageId = this.StorageId
            };

            foreach (var chunk in this.Chunks)
            {
                var newChunk = chunk.Clone();
                newChunk.ParentBinaryEntity = binaryEntity; // maintain the same parent
                binaryEntity.Chunks.Add(newChunk);
            }

            return binaryEntity;
        }

        protected internal override RepositoryContext FindContext()
        {
            return Context;
        }

        protected internal override void CopyMemoryState(Entity<Guid?> source)
        {
            var binary = source as BinaryEntity;
            if (binary != null)
            {
                this.IsDeleted = binary.IsDeleted;
            }
        }

        #endregion // Methods
    }
}
