using System;
using System.Collections.Generic;
using System.IO;
using System.IO.MemoryMappedFiles;
using System.Linq;
using System.Threading;
using Galtarix.CEBPM.ThinClient.DocumentServices;
using Galtarix.CEBPM.ThinClient.DocumentServices.Common.Exceptions;
using Galtarix.CEBPM.ThinClient.DocumentServices.Logging;
using ProtoBuf;

namespace Galtarix.TaldeRo.DocumentServices.Context.Implementation.LocalContext
{
    /// <summary>
    /// Impements inter process shared memory storage using shared memory mapped section.
    /// This storage intentionally does not know anything about objects serialization / deserialization at all.
    /// In MemoryMappedFileStorage.StorageReader and MemoryMappedFileStorage.StorageWriter
    /// serialized data can be read and written via Streams only - so serialization / deserialization
    /// activities should be more upper level.
    /// Because in application data has a big size (hundreds of MBytes) we use streams for accessing files
    /// (alternative is to use accessors, but they will require big dynamic blocks of memory for storage data
    /// aggregation and serialization)
    /// This class takes ownership of the MemoryMappedFile instance and disposes it properly, 
    /// thus closing the file on the file system.
    /// </summary>
    internal class MemoryMappedFileStorage : IDisposable
    {
        /// <summary>
        /// Each wait for the storage mutex gives up after one minute; AccessStorage then throws
        /// instead of blocking for ever.
        /// </summary>
        private readonly TimeSpan IOTimeOut = TimeSpan.FromMinutes(1);

        /// <summary>
        /// Fixed capacity of 0x20000000 bytes (512 * 1024 * 1024). The header plus all object
        /// lengths must fit in it, or creating the write view fails.
        /// </summary>
        private const int StorageCapacity = 0x20000000; // 512 MB=536,870,912 bytes
        private bool _isStorageOwner;
        private Mutex _storageSynchronization;
        private string _syncMutexName;
        private MemoryMappedFile _storageFile;

        public string StorageKey { get; private set; }

        /// <summary>
        /// Counts storage as existing only when both the "_SyncMutex" mutex and the mapped section
        /// can be opened by name. A missing section is treated as normal and returns false, and any
        /// other exception is logged and also returns false.
        /// </summary>
        public static bool IsStorageExists(string storageKey)
        {
            try
            {
                Mutex syncMutex;
                if (Mutex.TryOpenExisting(GetSyncMutexName(storageKey), out syncMutex))
                {
                    // Both handles are opened only to probe existence and are closed again at
                    // once, so the probe holds nothing open.
                    using (syncMutex)
                    using (MemoryMappedFile.OpenExisting(storageKey))
                    {
                        return true;
                    }
                }
            }
            catch (FileNotFoundException)//global storage assumed here
            {
            }
            catch (Exception e)
            {
                LogTool.LogDebug("MemoryMappedFileStorage.IsStorageExists has got unexpected exception: {0}", e);
            }

            return false;//global storage assumed here
        }

        /// <summary>
        /// Create new storage
        /// </summary>
        /// <param name="storageKey"></param>
        /// <param name="initializeNewStorage"></param>
        internal MemoryMappedFileStorage(string storageKey, bool initializeNewStorage)
        {
            StorageKey = storageKey;

            _syncMutexName = GetSyncMutexName(StorageKey);

            if (initializeNewStorage)
                InitializeNewStorage();
        }

        /// <summary>
        /// Write object to storage and return client's objects info on stored objects
        /// </summary>
        /// <param name="writeAction"></param>
        /// <returns></returns>
        public DateTime WriteToStorage(Action<StorageWriter> writeAction)
        {
            // Stays DateTime.MinValue unless the write action finishes and the writer is disposed
            // inside the locked section.
            DateTime writeTimeStamp = DateTime.MinValue;
            AccessStorage(
                () =>
                {
                    // The writer lays out the header and the data when it is disposed, so the
                    // using block must close while the mutex is still held.
                    using (var writer = new StorageWriter(StorageKey))
                    {
                        writeAction(writer);
                        // The time stamp is taken before Dispose runs, but it is the same value
                        // that Dispose then writes into the header.
                        writeTimeStamp = writer.StorageWriteAccessTime;
                    }
                });

            return writeTimeStamp;
        }

        /// <summary>
        /// Read objects from shared memory.
        /// </summary>
        /// <param name="readAction"></param>
        public void ReadFromStorage(Action<StorageReader> readAction)
        { 
			AccessStorage(
                () =>
                    {
                        // The reader deserializes the header in its constructor, so the header is
                        // read under the same lock as the object data.
                        using (var reader = new StorageReader(StorageKey))
                        {
                            readAction(reader);
                        }
                    });
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private static string GetSyncMutexName(string key)
        {
            // Every process derives the mutex name from the storage key in the same way, so they
            // all guard one section with one lock.
            return key + @"_SyncMutex";
        }

        private void InitializeNewStorage()
        {
            _isStorageOwner = true;

            // CreateNew throws if a section with this name already exists, so two owners can never
            // share one key.
            _storageFile = MemoryMappedFile.CreateNew(StorageKey, StorageCapacity);
            _syncMutexName = GetSyncMutexName(StorageKey);

            bool createdNew;
            // The mutex is created owned and then released straight away. This leaves a named,
            // unowned mutex that other processes can open.
            _storageSynchronization = new Mutex(true, _syncMutexName, out createdNew);
            _storageSynchronization.ReleaseMutex();
        }

        /// <summary>
        /// Do storage file IO within single locked section - that provides interprocess share access to shared memory file
        /// </summary>
        /// <param name="accessAction"></param>
        private void AccessStorage(Action accessAction)
        {
            // A fresh handle is opened on every access. This throws if the owner has already
            // disposed the mutex and no other handle keeps it alive.
            Mutex syncMutex = Mutex.OpenExisting(_syncMutexName);
            if (!syncMutex.WaitOne(IOTimeOut))
            {
                syncMutex.Dispose();
                throw new DocumentServicesExceptionEx(DSErrorCode.ERROR_PUT_DATA_TO_DB_CACHE, @"ERROR_PUT_DATA_TO_DB_CACHE")
                {
                    UserMessage = "MemoryMappedFileStorage waiting for mutex acquire timeout occurred. Something bad happened"
                };
            }

            // The handle is disposed only after ReleaseMutex in the finally block, so the lock is
            // released even when the action throws.
            using (syncMutex)
            {
                try
                {
                    accessAction();
                }
                finally
                {
                    syncMutex.ReleaseMutex();
                }
            }
        }

        private void Dispose(bool disposing)
        {
            // Only the creating instance closes the section and the mutex. Attached instances
            // leave them open for the owner.
            if (disposing && _isStorageOwner)
            {
                //let's recheck that mutex was not occupied outside this class
                if (_storageSynchronization != null)
                {
                    // Waits with a zero timeout so that Dispose never blocks. If the wait
                    // succeeds, this thread acquires the mutex and releases it again before
                    // disposing it.
                    bool wasAvailableMutex = _storageSynchronization.WaitOne(0);//just check immediately that mutex was not occupied - not block on mutex waiting here
                    if (!wasAvailableMutex)//mutex was obviously not available - real usage problem - just log it
                    {
                        LogTool.LogError(@"MemoryMappedFileStorage.Dispose found that local storage is still in use outside this class. This should indicate severe error in program flow");
                    }
                    else
                    {
                        _storageSynchronization.ReleaseMutex();
                    }

                    _storageSynchronization.Dispose();
                }

                if (_storageFile != null)
                {
                    _storageFile.Dispose();
                }
            }
        }

        [ProtoContract]
        internal class StorageObject
        {
            /// <summary>
            /// The number of raw bytes that follow in the data area for this object. Readers
            /// consume exactly this many bytes, in list order.
            /// </summary>
            [ProtoMember(1)] public Int64 Length; //Length of stored object data in bytes
            [ProtoMember(2)]public string Id;
            [ProtoMember(3)]public string UserData;
        }

        /// <summary>
        /// This is header of storage which is written in MemoryMappedFileStorage.StorageWriter.Dispose
        /// And readen in MemoryMappedFileStorage.StorageReader constructor
        /// </summary>
        [ProtoContract]
        private class StorageContent
        {
            [ProtoMember(1)]public DateTime LastWriteAccessTime;
            /// <summary>
            /// Object data follows the header back to back, in the same order as this list.
            /// </summary>
            [ProtoMember(2)]public List<StorageObject> StoredObjects;
        }

        internal class StorageReader : IDisposable
        {
            private readonly MemoryMappedFile _storageFile;//owned object
            private readonly StorageContent _header;//accessed from outside
            private readonly MemoryMappedViewStream _readStream;//owned object, created by _storageFile

            public StorageReader(string key)
            {
                //init storage
                _storageFile = MemoryMappedFile.OpenExisting(key);
                // Size 0 maps the view from offset 0 to the end of the section, so it covers the
                // full capacity.
                _readStream = _storageFile.CreateViewStream(0, 0, MemoryMappedFileAccess.Read);
                // The header is the first thing in the section, prefixed by a fixed 4-byte length.
                // After this call the stream is positioned at the data of the first object.
                _header = Serializer.DeserializeWithLengthPrefix<StorageContent>(_readStream, PrefixStyle.Fixed32);
            }

            /// <summary>
            /// Storage last write access time
            /// </summary>
            public DateTime StorageLastWriteAccessTime
            {
                get{return _header.LastWriteAccessTime; }
            }

            /// <summary>
            /// Get objects info data
            /// </summary>
            /// <returns></returns>
            public ICollection<StorageObject> GetStorageObjectsInfo()
            {
                return _header.StoredObjects;
            }

            /// <summary>
            /// Read objects by streams
            /// </summary>
            /// <returns></returns>
            public IEnumerable<MemoryStream> ReadObjects()
            {
                // The enumeration is lazy and reads sequentially from the shared stream. Skipping
                // an object or reading out of order yields the wrong bytes.
                foreach (StorageObject storageObject in _header.StoredObjects)
                {
                    byte[] buffer = new byte[storageObject.Length];
                    // Read may return fewer bytes than requested. The return value is ignored, so
                    // any bytes not read stay zero in the buffer.
                    _readStream.Read(buffer, 0, buffer.Length);//as much bytes stored in buffer as was actually read from current readstream
                    // The stream is publicly visible, so GetBuffer works on it, and it is
                    // read-only over the copied bytes.
                    yield return new MemoryStream(buffer, 0, buffer.Length, false, true);
                }
            }

            public void Dispose()
            {
                _readStream.Dispose();
                _storageFile.Dispose();
            }
        }

        internal class StorageWriter : IDisposable
        {
            private readonly MemoryMappedFile _storageFile;//owned object
            private readonly StorageContent _header;//accessed from outside
            private Int64 _allObjectsSize; //size of all objects in bytes
            private readonly List<Action<Stream>> _writers = new List<Action<Stream>>();//Actions stores anonymous objects serialization to streams - these also used relative to stream position

            public StorageWriter(string key)
            {
                //init storage
                _storageFile = MemoryMappedFile.OpenExisting(key);
                // The time stamp is fixed when the writer is created, not when the data is
                // written. Readers compare it with their cached time stamp to decide whether to
                // reuse the cache.
                _header = new StorageContent() { StoredObjects = new List<StorageObject>() ,
                    LastWriteAccessTime = DateTime.Now };//optimistically suppose exclusive access to storage in this constructor and local storage creation except of global storage update scenario
            }

            /// <summary>
            /// Storage last write access time
            /// </summary>
            public DateTime StorageWriteAccessTime
            {
                get { return _header.LastWriteAccessTime; }
            }

            internal void WriteObject(string id, string userData, Int64 size, Action<Stream> writer)
            {
                _header.StoredObjects.Add(new StorageObject { Id = id, Length = size, UserData = userData});
                // The view size is computed from these declared sizes. A writer delegate that
                // writes more bytes than it declared overruns the view.
                _allObjectsSize += size;
                _writers.Add(writer);
            }

            /// <summary>
            /// Everything is written only at Dispose: the header is serialized first so that its
            /// length is known, then the view is sized to the header plus the data and filled.
            /// </summary>
            public void Dispose()
            {
                try
                {
                //0) get header size
                using (var headerStream = new MemoryStream())
                {
                    Serializer.SerializeWithLengthPrefix(headerStream, _header, PrefixStyle.Fixed32);
                    // Example: a 40-byte header (including the 4-byte prefix) plus one 1,000-byte
                    // object gives a 1,040-byte view.
                    long fileSize = headerStream.Length + _allObjectsSize;

                    //write header
                    using (MemoryMappedViewStream writeStream = _storageFile.CreateViewStream(0, fileSize, MemoryMappedFileAccess.Write))//with capacity remaining, i.e. capacity=capacity-position
                    {
                        writeStream.Write(headerStream.GetBuffer(), 0, (int)headerStream.Length);
                        // The delegates run in the order they were added, which matches the order
                        // of StoredObjects in the header.
                        _writers.ForEach(writer => writer(writeStream));
                    }
                }
                }
                finally
                {
                _storageFile.Dispose();
                }
            }
        }
    }
}
