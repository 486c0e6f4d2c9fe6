using System;
using System.IO;
using System.Linq;
using System.Threading;
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.DataLayer.Caching;
using Galtarix.CEBPM.DataLayer.Extensions;
using Galtarix.CEBPM.ThinClient.DocumentServices.Common.ValidationTools;
using Galtarix.CEBPM.ThinClient.DocumentServices.Configuration;
using Galtarix.CEBPM.ThinClient.DocumentServices.Logging;

namespace Galtarix.TaldeRo.DocumentServices.Context.Implementation.LocalContext
{
    /// <summary>
    /// This class wraps save of folder and documents to cross process shared memory storage
    /// Also it has responsibility to read back folder and documents from cross process shared memory
    /// Open folder and documents properly also. This is responsibility of GetDocumentFromStorage, GetFolderFromStorage, 
    /// PopulateStorage methods.
    /// Because most of time exclusive access to data in shared memory already assured by other Local
    /// storage wide logic implemented in Folder and Document classes - no need to introduce locking here.
    /// For access ordering global Synchronization is used.
    /// Also optional outer lock id used as marker of ownership of object - this is not same as global
    /// synchronization and is used to enable internal document services locks on objects in storage for a long time
    /// While synchronization do reduce contention in concurrent access to storage
    /// </summary>
    internal sealed class OutProcLocalContextStorage : ILocalContextStorage,IDisposable
    {
        /// <summary>
        /// The type name is fed into the storage key, so keys from this storage kind are distinct
        /// from those of other kinds.
        /// </summary>
        private static readonly string StorageType = typeof(OutProcLocalContextStorage).Name;

        /// <summary>
        /// These markers are stored as StorageObject.UserData to tell folders from documents when
        /// reading back.
        /// </summary>
        private const string TypeFolder =@"F";
        private const string TypeDocument = @"D";

        private ConfigurationManager _configurationManager;
        private IRepository _repository;
        private bool  _cachingIsOn = true;

        // Provides intermediate caching of objects in isolated memory space.
        // This significally reduce objects serialization/deserialization ~10 times, deserialization especially
        private CachedObject _cachedObject;
        /// <summary>
        /// A copy of the last object this instance wrote, together with the write time stamp
        /// returned by the storage. It is reused while the storage has not been rewritten since.
        /// </summary>
        private struct CachedObject
        {
            public IFolder Folder;
            public IDocument Document;
            public DateTime CacheTimeStamp;
        }

        private MemoryMappedFileStorage _storageImpl;

        private OutProcLocalContextStorage()
        {
        }

        /// <summary>
        /// Attaching opens no handles. The section and mutex are opened by name later, on each read
        /// or write.
        /// </summary>
        public static OutProcLocalContextStorage AttachToExistingStorage(ConfigurationManager cm, string localContextKey)
        {
            IRepository repository = RepositoryHelper.ContructRepository(cm, RepositoryHelper.GetRepositoryName(cm));
            return new OutProcLocalContextStorage()
            {
                _repository = repository,
                _storageImpl = new MemoryMappedFileStorage(localContextKey, false)
            };
        }

        public static OutProcLocalContextStorage CreateNewStorage(ConfigurationManager cm)
        {
            return CreateNewStorage(cm, true);
        }

        internal static OutProcLocalContextStorage CreateNewStorage(ConfigurationManager cm, bool enableIntermediateCaching)
        {
            Check.Parameter(cm, "configurationManager").IsNotNull();
            // The key is made from the storage type, the tenant and the deployment type.
            string key = StorageKeyGenerator.GenerateStorageKey(StorageType, cm.GetTenantId(), cm.GetDeploymentType());

            var context = new OutProcLocalContextStorage
            {
                _configurationManager = cm,
                _storageImpl = new MemoryMappedFileStorage(key, true),
                _cachingIsOn = enableIntermediateCaching
            };

            return context;
        }

        public static string GenerateStorageKey(string tenantId, string deploymentType)
        {
	        // decoupling from NIntegrator module - 
	        // re-implement VpFolderRepositoryApi.GenerateStorageKey
	         return @"LS~" + tenantId + @"~" + deploymentType + @"~" + Thread.CurrentThread.ManagedThreadId;
        }

        public string GetStorageKey()
        {
            return _storageImpl.StorageKey;
        }

        public void ClearStorage()
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Populate storage with folder\document
        /// </summary>
        /// <param name="objectId"></param>
        /// <param name="objectIsFolder"></param>
        public void PopulateStorage(string objectId, bool objectIsFolder)
        {
            Check.Parameter(objectId, @"objectId").IsValidId();
            // Always builds a new repository, replacing any repository already set. The other
            // PopulateStorage overloads refuse to run if one is set.
            _repository = RepositoryHelper.ContructRepository(_configurationManager, RepositoryHelper.GetRepositoryName(_configurationManager));
            
            if (objectIsFolder)
            {
                SaveFolderToStorage(
                    _repository.GetFolderById(objectId, FolderLockType.LockTypeWrite, GetLockId(_storageImpl.StorageKey)
                    )
                );
            }
            else
            {
                SaveDocumentToStorage(
                    _repository.GetDocumentById(objectId, DocumentLockType.LockTypeWrite, GetLockId(_storageImpl.StorageKey)
                    )
                );
            }
        }

        /// <summary>
        /// Populate storage with document
        /// </summary>
        public void PopulateStorage(IRepository repository, IDocument document)
        {
            Check.Parameter(document, "document").IsNotNull();
            PopulateRepository(repository);
            SaveDocumentToStorage(document);
        }

        /// <summary>
        /// Populate storage with folder
        /// </summary>
        public void PopulateStorage(IRepository repository, IFolder folder)
        {
            Check.Parameter(folder,"folder").IsNotNull();
            PopulateRepository(repository);
            SaveFolderToStorage(folder);
        }

        /// <summary>
        /// Flush storage to database. This is effectively concludes all update operations performed with folder and documents in memory
        /// </summary>
        public void FlushStorageToDatabase()
        {
            // A document is tried first. The folder is committed only when the storage holds no
            // document that can be read back.
            IDocument doc = GetDocumentFromStorage();
            if (doc == null)
            {
                IFolder folder = GetFolderFromStorage();

                if (folder != null)
                {
                    folder.Commit();
                }
            }
            else
            {
                doc.Commit();
            }
        }

        private void PopulateRepository(IRepository repository)
        {
            Check.Parameter(repository, @"repository").IsNotNull();
            // A repository can be set only once through this path, so a second populate with a new
            // repository throws.
            if (_repository != null)
            {
                throw new InvalidOperationException(@"Local storage is already populted. Something went wrong");
            }

            _repository = repository;
        }

        public IRepository GetRepository()
        {
            return _repository;
        }

        public IDocument GetDocumentFromStorage()
        {
            return GetDocumentFromStorage(null);
        }

        /// <summary>
        /// Get document from local storage cache. Document service objects serialization and deserialization is responsibility of
        /// this class also.
        /// </summary>
        /// <returns></returns>
        public IDocument GetDocumentFromStorage(string id)
        {
            IDocument document = null;

            bool useCache;
            string storedId;
            using (MemoryStream objectStream = GetObjectDataFromStorage(false, id, out useCache, out storedId))
            {
                if(useCache)
                {
                    document = _cachedObject.Document;
                }
                else if (objectStream != null)
                {
                    document = _repository.DeserializeDocument(objectStream);
                }
            }

            return document;
        }

        /// <summary>
        /// Save document to storage
        /// </summary>
        /// <param name="document"></param>
        public void SaveDocumentToStorage(IDocument document)
        {
            using (var memoryStream = new MemoryStream())
            {
                _repository.SerializeDocument(document, memoryStream);
                // The time stamp returned by the write becomes the cache time stamp. It must match
                // the header time, or the cache check in GetObjectDataFromStorage fails.
                _cachedObject.CacheTimeStamp = PutObjectDataToStorage(memoryStream, document.Id, false);
                _cachedObject.Document = document;
                _cachedObject.Folder = null;
            }
        }

        public IFolder GetFolderFromStorage()
        {
            return GetFolderFromStorage(null);
        }

        /// <summary>
        /// Get Folder-like thing (folder or batch) from shared memory. It deserialised by Document services logic
        /// </summary>
        /// <returns></returns>
        public IFolder GetFolderFromStorage(string id)
        {
            IFolder folder = null;

            bool useCache;
            string storedId;
            using (MemoryStream objectStream = GetObjectDataFromStorage(true, id, out useCache, out storedId))
            {
                if (useCache)
                {
                    folder = _cachedObject.Folder;
                }
                else if (objectStream != null)
                {
                    // The in-memory store keeps its objects in this process: its own folder is read back under the storage's
                    // lock, as PopulateStorage took it, where a deserialized copy would neither reach its ancestors nor be committed.
                    folder = _repository.IsInMemory()
                        ? _repository.GetFolderById(storedId, FolderLockType.LockTypeWrite, GetLockId(_storageImpl.StorageKey))
                        : _repository.Deserialize(objectStream);
                }
            }

            return folder;
        }

        public void SaveFolderToStorage(IFolder folder)
        {
            using (var memoryStream = new MemoryStream())
            {
                _repository.Serialize(folder,memoryStream);
                // Folder and document share one cache entry and one time stamp. Saving either
                // makes the cache serve only that object.
                _cachedObject.Folder = folder;
                _cachedObject.Document = null;
                _cachedObject.CacheTimeStamp = PutObjectDataToStorage(memoryStream,folder.Id,true);
            }
        }

        /// <summary>
        /// Read document of folder content and return as stream for further deserialization
        /// </summary>
        /// <param name="requiredFolder"></param>
        /// <param name="matchedId"></param>
        /// <param name="cacheMustBeUsed"></param>
        /// <returns></returns>
        private MemoryStream GetObjectDataFromStorage(bool requiredFolder, string matchedId, out bool cacheMustBeUsed, out string storedId)
        {
            MemoryStream objectStream = null;
            bool useCache = false;
            string objectId = null;

            try
            {
                _storageImpl.ReadFromStorage(reader =>
                    {
                        // The cache is used when the storage has not been written since this
                        // instance last wrote. A write by another process with a later time forces
                        // deserialization.
                        if (_cachingIsOn && reader.StorageLastWriteAccessTime <= _cachedObject.CacheTimeStamp
                            && CachedObjectMatches(requiredFolder, matchedId))
                        {
                            useCache = true;
                        }
                        else
                        {
                            // Only the first stored object is examined. A type or id mismatch
                            // returns null rather than searching the rest.
                            MemoryMappedFileStorage.StorageObject storageObject = reader.GetStorageObjectsInfo().FirstOrDefault();
                            if (storageObject != null)
                            {
                                bool isFolder = storageObject.UserData == TypeFolder;
                                if (isFolder == requiredFolder)
                                {
                                    //match all objects if matchId is not specified - just return first folder or document, depending on requeredFolder flag - as before
                                    //If matchId is not empty - return first item with required id
                                    if (string.IsNullOrEmpty(matchedId) || storageObject.Id.Equals(matchedId))
                                    {
                                        //Note : only one object is read here. This is the place which is expected to be enhanced in the nearest future 
                                        //to enable batch object operations in single locked section in storage
                                        //(actually firts doc or folder is read only in page server - but code is written in assumption of more than one 
                                        //objects can be stored in storage
                                        objectStream = reader.ReadObjects().First();
                                        objectId = storageObject.Id;
                                    }
                                }
                            }
                        }
                    });

                // Assigned only when the read succeeds. On failure the exception is logged and
                // rethrown, so the caller never sees this value.
                cacheMustBeUsed = useCache;
                storedId = objectId;
            }
            catch (Exception e)
            {
                LogTool.LogExceptionError(e, @"GetObjectDataFromStorage failed");
                throw;
            }

            return objectStream;
        }

        /// <summary>
        /// Save document or folder to storage
        /// </summary>
        /// <param name="objectStream"></param>
        /// <param name="id"></param>
        /// <param name="isFolder"></param>
        /// <returns></returns>
        private DateTime PutObjectDataToStorage(MemoryStream objectStream, string id, bool isFolder)
        {
            string type = isFolder ? TypeFolder : TypeDocument;

            return _storageImpl.WriteToStorage(writer => { 
                    // The stream's internal buffer is written up to Length, so any unused capacity
                    // is never copied into storage.
                    writer.WriteObject(id, type, objectStream.Length, s => s.Write(objectStream.GetBuffer(), 0, (int)objectStream.Length));
                }
            );
        }

        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                _storageImpl.Dispose();
                _storageImpl = null;
            }
        }

        private bool CachedObjectMatches(bool requiredFolder, string matchedId)
        {
            string cachedId = requiredFolder
                ? (_cachedObject.Folder != null ? _cachedObject.Folder.Id : null)
                : (_cachedObject.Document != null ? _cachedObject.Document.Id : null);
            return cachedId != null && (string.IsNullOrEmpty(matchedId) || cachedId.Equals(matchedId));
        }

        // Used to mark underlying document or folder as locked in storage by doc services - use just a different key in Local storage.
        // Doc services Local storage will never flushh folder or document with 'sister' documents.
        private static string GetLockId(string key)
        {
            return string.Concat(key, @"_Lock");
        }
    }
}
