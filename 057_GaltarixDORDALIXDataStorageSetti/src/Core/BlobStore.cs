/*
 * Keeps blobs as files on disk. An identifier "Location:ResourceIdentifier" is parsed back into a
 * location, LocationFolder finds that location's folder, and the resource identifier is combined
 * under it as a relative path. BlobStoreFactory builds FileBlobStore instances rooted at the
 * shared folder, so its stores share the Temporary and DORDALIXTempBlobStore folders and differ
 * only in the folder used for the Server location. Each handle wraps an opened FileStream and
 * closes it on Dispose when it owns it. CommitChunkBlob reads chunk files from the temporary store
 * and writes them through StoreBlob into one server blob.
 */
using System;
using System.IO;
using Galtarix.Common.DataStorage;
using Galtarix.DORDALIX.Utils.IO;

namespace Galtarix.Common.DataStorage
{
    /// <summary>
    /// The location picks a blob's root folder in FileBlobStore.LocationFolder, and its member name
    /// is the prefix of the blob identifier, so renaming a member changes the identifiers that are
    /// written and parsed.
    /// </summary>
    public enum BlobLocation
    {
        Server,
        Temporary,
        DORDALIXTempBlobStore,
    }

    public enum BlobType
    {
        WriteOnce,
        RevisitableWrite,
    }

    /// <summary>
    /// A blob is named by its location and its resource identifier (a relative path); the blob
    /// identifier is the two joined as "Location:ResourceIdentifier".
    /// </summary>
    public interface IBlobIdentifier
    {
        BlobLocation Location { get; }
        BlobType Type { get; }
        string ResourceIdentifier { get; }
        string BlobIdentifier { get; }
    }

    public interface IBlobHandle : IDisposable
    {
        IBlobIdentifier BlobIdentifier { get; }
        Stream Stream { get; }

        /// <summary>
        /// When false, disposing the handle leaves the stream open for the caller.
        /// </summary>
        bool OwnsStream { get; set; }
    }

    public interface IBlobStore
    {
        IBlobIdentifier CreateBlobIdentifier(BlobLocation location, BlobType type, string resourceIdentifier);
        IBlobIdentifier ParseBlobIdentifier(string blobIdentifier);
        IBlobHandle StoreBlob(BlobLocation location, string resourceIdentifier);
        IBlobHandle ReadBlob(string blobIdentifier);
        bool BlobExists(string blobIdentifier);
        void DeleteBlob(string blobIdentifier);
        string GetBlobStorePath(string blobIdentifier);
        string GetBlobStoreDirectory(string blobIdentifier);
        void CopyLocalFileToBlob(string localPath, IBlobIdentifier blobIdentifier);

        /// <summary>
        /// Joins the chunks stored for a name (in name order) into one server blob named by the
        /// name and extension, and returns its blob identifier and size.
        /// </summary>
        Tuple<string, long> CommitChunkBlob(string name, string extension, bool deleteChunks);
    }
}

namespace Galtarix.DORDALIX.DataStorage
{
    /// <summary>
    /// Makes the blob stores: folders under the DORDALIX shared folder ("Blobs" for the server
    /// location, "Temp" for the DORDALIX temporary store, "Packages" for packages) and the system
    /// temporary folder.
    /// </summary>
    public static class BlobStoreFactory
    {
        /// <summary>
        /// The "BlobStoreType" setting: whether image data is stored encrypted.
        /// </summary>
        public static bool IsSecure { get; set; }

        public static IBlobStore CreateBlobStore()
        {
            return CreateBlobStore(IsSecure, false);
        }

        public static IBlobStore CreateBlobStore(bool secure, bool local)
        {
            // Each call makes a new store over the shared folder, and its Server location maps to
            // the "Blobs" subfolder.
            return new FileBlobStore(DordalixPathUtil.GetDordalixSharedFolder(), "Blobs");
        }

        public static IBlobStore CreatePlainBlobStore()
        {
            return CreateBlobStore(false, false);
        }

        public static IBlobStore CreatePackageBlobStore()
        {
            // Same layout as CreateBlobStore, except that Server blobs land in "Packages";
            // Temporary and DORDALIXTempBlobStore blobs use the same folders as the other stores.
            return new FileBlobStore(DordalixPathUtil.GetDordalixSharedFolder(), "Packages");
        }
    }

    internal class FileBlobStore : IBlobStore
    {
        private readonly string _root;
        private readonly string _serverFolder;

        public FileBlobStore(string root, string serverFolder)
        {
            _root = root;
            _serverFolder = serverFolder;
        }

        /// <summary>
        /// BlobIdentifier is computed on each read, so changing Location or ResourceIdentifier
        /// changes it; for example, Server and "images/a.tif" give "Server:images/a.tif".
        /// </summary>
        private class Identifier : IBlobIdentifier
        {
            public BlobLocation Location { get; set; }
            public BlobType Type { get; set; }
            public string ResourceIdentifier { get; set; }

            public string BlobIdentifier
            {
                get { return Location + ":" + ResourceIdentifier; }
            }
        }

        private class Handle : IBlobHandle
        {
            public IBlobIdentifier BlobIdentifier { get; set; }
            public Stream Stream { get; set; }
            public bool OwnsStream { get; set; }

            /// <summary>
            /// Only owning handles close the stream; a caller that sets OwnsStream to false takes
            /// over closing it.
            /// </summary>
            public void Dispose()
            {
                if (OwnsStream && Stream != null)
                {
                    Stream.Dispose();
                }
            }
        }

        /// <summary>
        /// Server, and any value not listed, falls through to the store's own folder under the
        /// root; Temporary lives under the system temp path, outside the root.
        /// </summary>
        private string LocationFolder(BlobLocation location)
        {
            switch (location)
            {
                case BlobLocation.Temporary:
                    return Path.Combine(Path.GetTempPath(), "DORDALIX");
                case BlobLocation.DORDALIXTempBlobStore:
                    return Path.Combine(_root, "Temp");
                default:
                    return Path.Combine(_root, _serverFolder);
            }
        }

        public IBlobIdentifier CreateBlobIdentifier(BlobLocation location, BlobType type, string resourceIdentifier)
        {
            return new Identifier { Location = location, Type = type, ResourceIdentifier = resourceIdentifier };
        }

        public IBlobIdentifier ParseBlobIdentifier(string blobIdentifier)
        {
            // The first colon splits the text, so a resource identifier may itself contain colons;
            // Enum.TryParse is case-sensitive here and also accepts a numeric location.
            int colon = blobIdentifier.IndexOf(':');
            BlobLocation location;
            if (colon < 0 || !Enum.TryParse(blobIdentifier.Substring(0, colon), out location))
            {
                throw new ArgumentException("Not a blob identifier: " + blobIdentifier);
            }

            // The type is not part of the identifier text, so a parsed identifier reports
            // WriteOnce whatever type it was created with.
            return CreateBlobIdentifier(location, BlobType.WriteOnce, blobIdentifier.Substring(colon + 1));
        }

        private string PathOf(IBlobIdentifier id)
        {
            return Path.Combine(LocationFolder(id.Location), id.ResourceIdentifier);
        }

        public IBlobHandle StoreBlob(BlobLocation location, string resourceIdentifier)
        {
            var id = CreateBlobIdentifier(location, BlobType.WriteOnce, resourceIdentifier);
            var path = PathOf(id);
            // The parent folder is made first because the resource identifier may name subfolders,
            // as in "images/<id>".
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            // FileMode.Create truncates an existing file of the same name, so storing twice
            // replaces the blob; the caller disposes the returned handle to close the file.
            return new Handle { BlobIdentifier = id, Stream = new FileStream(path, FileMode.Create, FileAccess.ReadWrite), OwnsStream = true };
        }

        public IBlobHandle ReadBlob(string blobIdentifier)
        {
            var id = ParseBlobIdentifier(blobIdentifier);
            // FileShare.Read lets several readers open the same blob while writers are refused; a
            // missing file makes the FileStream constructor throw.
            return new Handle { BlobIdentifier = id, Stream = new FileStream(PathOf(id), FileMode.Open, FileAccess.Read, FileShare.Read), OwnsStream = true };
        }

        public bool BlobExists(string blobIdentifier)
        {
            return File.Exists(GetBlobStorePath(blobIdentifier));
        }

        public void DeleteBlob(string blobIdentifier)
        {
            var path = GetBlobStorePath(blobIdentifier);
            // Deleting a missing blob does nothing, but a malformed identifier still throws from
            // ParseBlobIdentifier.
            if (File.Exists(path))
            {
                File.Delete(path);
            }
        }

        public string GetBlobStorePath(string blobIdentifier)
        {
            return PathOf(ParseBlobIdentifier(blobIdentifier));
        }

        public string GetBlobStoreDirectory(string blobIdentifier)
        {
            return Path.GetDirectoryName(GetBlobStorePath(blobIdentifier));
        }

        public void CopyLocalFileToBlob(string localPath, IBlobIdentifier blobIdentifier)
        {
            var path = PathOf(blobIdentifier);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            // The last argument lets the copy overwrite an existing blob file.
            File.Copy(localPath, path, true);
        }

        public Tuple<string, long> CommitChunkBlob(string name, string extension, bool deleteChunks)
        {
            // Chunks are the files under Temp/chunks/<name> of the root. A missing folder yields
            // no chunks and still produces an empty server blob of length 0.
            var chunkFolder = Path.Combine(LocationFolder(BlobLocation.DORDALIXTempBlobStore), "chunks", name);
            var chunks = Directory.Exists(chunkFolder) ? Directory.GetFiles(chunkFolder) : new string[0];
            // An ordinal sort of the full paths sets the join order: "part10" sorts before
            // "part2", so chunk names must sort correctly as text, for example by using
            // zero-padded numbers.
            Array.Sort(chunks, StringComparer.Ordinal);
            using (var handle = StoreBlob(BlobLocation.Server, name + extension))
            {
                foreach (var chunk in chunks)
                {
                    using (var input = File.OpenRead(chunk))
                    {
                        input.CopyTo(handle.Stream);
                    }
                }

                // The chunk folder is removed only after every chunk has been copied without an
                // exception, and is left alone when there were no chunks.
                if (deleteChunks && chunks.Length > 0)
                {
                    Directory.Delete(chunkFolder, true);
                }

                // Length is read while the handle is still open, before the using block disposes
                // the stream. It equals the sum of the chunk sizes, so chunks of 4 and 6 bytes
                // give 10.
                return Tuple.Create(handle.BlobIdentifier.BlobIdentifier, handle.Stream.Length);
            }
        }
    }
}
