namespace Galtarix.TaldeRo.DocumentServices.Context.Implementation.LocalContext
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;

    using Galtarix.CEBPM.DataLayer.Api;
    using Galtarix.CEBPM.DataLayer.Caching;
    using Galtarix.CEBPM.ThinClient.DocumentServices.Common.ValidationTools;
    using Galtarix.CEBPM.ThinClient.DocumentServices.Configuration;
    using Galtarix.CEBPM.ThinClient.DocumentServices.Logging;
    using Galtarix.TaldeRo.DocumentServices.Context.InMemoryContext;

    using FolderInformation = Galtarix.CEBPM.DataLayer.Api.FolderInformation;

    /// <summary>
    /// In wention of existence of Persistant local storage implementation we where forced to create implementation of out of proc in memory storage.
    /// </summary>
    /// <remarks>
    /// Instance of this class assume that it is a part of process witch uses data store by it.
    /// It means that is is not aware about any changes in data storage made by other process accesing to same physical storage
    /// object (memory mapped file, persistant store entry, ets).
    /// 
    /// But on the other hand it can comunicate with other process if such already exist and put data there (when used construction 
    /// with storagekey).
    /// </remarks>
    internal sealed class InMemoryOutProcLocalStorage : ILocalContextStorage
    {
        /// <summary>
        /// The class name is the key prefix, so keys from this storage can be told apart by
        /// KeyBelongsToInMemoryOutProcLocalStorage.
        /// </summary>
        private static readonly string StorageType = typeof(InMemoryOutProcLocalStorage).Name;

        private ConfigurationManager _configurationManager;

        private IRepository _repository;

        private MemoryMappedFileStorage _storageImpl;

        #region Construction & initialization
        private InMemoryOutProcLocalStorage()
        {
        }

        /// <summary>
        /// Create implemntation that aimed to connect to already existing context
        /// </summary>
        public static InMemoryOutProcLocalStorage AttachToExistingStorage(ConfigurationManager cm, string localContextKey)
        {
            // False attaches to a mapped file that another process must already have created under
            // this key.
            return ConctructStorage(cm, localContextKey, false);
        }

        public static InMemoryOutProcLocalStorage CreateNewStorage(ConfigurationManager cm)
        {
            // Tenant and deployment are passed on, but the generated key does not depend on them.
            var storageKey = StorageKeyGenerator.GenerateStorageKey(StorageType, cm.GetTenantId(), cm.GetDeploymentType());
            return ConctructStorage(cm, storageKey, true);
        }

        private static InMemoryOutProcLocalStorage ConctructStorage(
            ConfigurationManager cm, string localContextKey, bool initializeNewStorage)
        {
            var storageImpl = new InMemoryOutProcLocalStorage
                                  {
                                      _configurationManager = cm, 
                                      _storageImpl = new MemoryMappedFileStorage(localContextKey, initializeNewStorage)
                                  };
            // Each storage gets its own in-memory repository; the PopulateStorage overloads that
            // take a repository replace it.
            storageImpl.SetupRepository();
            return storageImpl;
        }

        public static bool KeyBelongsToInMemoryOutProcLocalStorage(string key)
        {
            return StorageKeyGenerator.BelongsToType(StorageType, key);
        }
        #endregion

        #region ILocalContextStorage implementation

        public void PopulateStorage(string objectId, bool objectIsFolder)
        {
            Check.Parameter(objectId, "objectId").IsValidId();
            if (objectIsFolder)
            {
                // The lock id comes from the storage key, so every process attached to the same
                // key uses the same lock owner.
                var folder = _repository.GetFolderById(
                    objectId,
                    FolderLockType.TreeWithOwnerLock,
                    GetLockId(_storageImpl.StorageKey));
                SaveFolderToStorage(folder);
            }
            else
            {
                var document = _repository.GetDocumentById(
                    objectId,
                    DocumentLockType.LockedForWrite,
                    GetLockId(_storageImpl.StorageKey));
                SaveDocumentToStorage(document);
            }
        }

        public void PopulateStorage(IRepository repository, IDocument document)
        {
            Check.Parameter(document, "document").IsNotNull();

            PopulateRepository(repository);
            SaveDocumentToStorage(document);
        }

        public void PopulateStorage(IRepository repository, IFolder folder)
        {
            Check.Parameter(folder, "folder").IsNotNull();

            PopulateRepository(repository);
            SaveFolderToStorage(folder);
        }

        /// <summary>
        /// Intentionally empty: changes reach the data layer when the caller commits the backing
        /// object.
        /// </summary>
        public void FlushStorageToDatabase()
        {
            /*
                Saving changes to DataLayer is done by Context.Save method calling Repository.commit(IDocument) or Repository.commit(IFolder) 
                depending on what is the BackingObject.
                This 'commit' causes import of serialized objects into DataLayer.
            */
        }

        public IRepository GetRepository()
        {
            return _repository;
        }

        public IDocument GetDocumentFromStorage()
        {
            // A null id means the first document of the root folder, or null when the root has
            // none.
            return GetDocumentFromStorage((string)null);
        }

        /// <summary>
        /// Every call deserializes the whole tree from the mapped file again, so returned objects
        /// are not shared between calls.
        /// </summary>
        public IDocument GetDocumentFromStorage(string id)
        {
            IDocument doc = null;
            var rootFolder = GetRootFolderFromStorage();

            if (string.IsNullOrEmpty(id))
            {
                if (rootFolder.Documents.Any())
                {
                    // Just get first doc from root folder
                    doc = rootFolder.Documents.First();
                }
            }
            else
            {
                doc = rootFolder.FindDocument(id);
            }

            return doc;
        }

        public void SaveDocumentToStorage(IDocument document)
        {
            // Saving a document rewrites its entire root folder tree in storage.
            PutRootFolderToStorage(document.RootFolder);
        }

        public IFolder GetFolderFromStorage()
        {
            return GetFolderFromStorage((string)null);
        }

        public IFolder GetFolderFromStorage(string id)
        {
            var container = GetRootFolderFromStorage();

            // GET based on docket URL with child folder ID in query string e.g. c2f=8
            if (!string.IsNullOrEmpty(id) && !container.Id.Equals(id))
            {
                // return KTM container with child folder specified by query string
                container = container.FindSubfolder(id);
            }

            return container;
        }

        public void SaveFolderToStorage(IFolder folder)
        {
            PutRootFolderToStorage(folder);
        }

        public string GetStorageKey()
        {
            return _storageImpl.StorageKey;
        }

        /// <summary>
        /// Intentionally empty; stored data is left for a later write to overwrite.
        /// </summary>
        public void ClearStorage()
        {
            /*
                Time proven things of our Api:
	                - we do not use persistant storage at all
	                - the first Context constructor is with new id, which causes remove of the object somewhere in mapped file
	                - if there will be more effects to the context, we decided to not do anything, because it ist stored in temp,
	                    so it will be overwritten... but we'll observe...
            */
        }

        #endregion ILocalContextStorage

        #region IDisposable implementation

        /// <summary>
        /// IDisposable.Dispose
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion IDisposable

        #region private methods

        private IFolder GetRootFolderFromStorage()
        {
            IFolder folder = null;

            try
            {
                _storageImpl.ReadFromStorage(
                    delegate(MemoryMappedFileStorage.StorageReader reader)
                        {
                            var sfd = new SerializedFolderData
                                          {
                                              BinaryObjects =
                                                  new System.Collections.Generic.Dictionary
                                                      <string, SerializedBinaryData>()
                                          };

                            // The writer stores the folder data first and the binaries after it,
                            // so the first object read is always the folder data.
                            var isFirst = true;
                            // Info and streams are paired by position, which relies on both
                            // enumerations listing the objects in the same order.
                            var list =
                                reader.GetStorageObjectsInfo().Zip(reader.ReadObjects(), (info, stream) => new {info, stream})
                                    .ToList();
                            foreach (var i in list)
                            {
                                if (isFirst)
                                {
                                    // GetBuffer returns the stream's whole internal buffer, which
                                    // can be longer than the data actually written.
                                    sfd.FolderData = i.stream.GetBuffer();
                                    isFirst = false;
                                }
                                else
                                {
                                    sfd.BinaryObjects.Add(
                                        i.info.Id,
                                        new SerializedBinaryData(i.info.Id, i.info.UserData, i.stream.GetBuffer()));
                                }
                            }

                            try
                            {
                                // The same lock id as PopulateStorage keeps the imported tree
                                // owned by this storage key.
                                folder = InMemorySerialization.DeSerializeFolder(_repository, sfd, GetLockId(_storageImpl.StorageKey));
                            }
                            finally
                            {
                                // The streams are disposed even if deserialization fails.
                                list.ForEach(obj => obj.stream.Dispose());
                            }
                        });
            }
            catch (Exception ex)
            {
                // The error is logged here and rethrown unchanged to the caller.
                LogTool.LogExceptionError(ex, "GetObjectDataFromStorage failed");
                throw;
            }

            return folder;
        }

        private void PutRootFolderToStorage(IFolder folder)
        {
            _storageImpl.WriteToStorage(
                writer =>
                    {
                        // The whole root tree is written, not just the folder passed in.
                        IRootFolder rootFolder = folder.RootFolder ?? folder as IRootFolder;

                        FolderInformation folderData = _repository.Export(rootFolder);
                        // The folder data has no MIME type; the reader tells it apart only by its
                        // position as the first object.
                        writer.WriteObject(
                            folder.Id, 
                            null, 
                            folderData.Data.Length, 
                            stream => stream.Write(folderData.Data, 0, folderData.Data.Length));

                        foreach (KeyValuePair<string, string> keyValue in folderData.BinaryMappings)
                        {
                            string mappingKey = keyValue.Key;
                            IBinaryData binaryData = _repository.BinaryStorage.Find(mappingKey);

                            writer.WriteObject(
                                mappingKey, 
                                binaryData.MimeType, 
                                binaryData.Length, 
                                delegate(Stream stream) { binaryData.DownloadTo(stream); });
                        }
                    });
        }

        private void SetupRepository()
        {
            this.PopulateRepository(RepositoryHelper.ContructInMemoryRepository(this._configurationManager, RepositoryHelper.GetInMemoryRepositoryName(_configurationManager)));
        }

        private void PopulateRepository(IRepository repository)
        {
            Check.Parameter(repository, "repository").IsNotNull();
            _repository = repository;
        }

        /// <summary>
        /// Local storage itself disposal.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                // After disposal _storageImpl is null, so any further storage call throws.
                _storageImpl.Dispose();
                _storageImpl = null;
            }
        }

        private static string GetLockId(string key)
        {
            // For example, key "abc" gives the lock id "abc_Lock".
            return key + "_Lock";
        }

        #endregion private methods
    }
}
