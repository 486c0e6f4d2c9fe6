using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace DalsaTix.Core
{
    /// <summary>
    /// Writes files into and reads them back from an export package: a zip archive whose entries
    /// are grouped in folders ("Processes", "Images", ...).
    /// </summary>
    public class PackageHelper
    {
        /// <summary>
        /// Adds a text file to the package held in the given stream and returns that stream.
        /// </summary>
        public Stream CreatePackageStreamFromString(string fileName, string content, Stream packageStream, string folderName)
        {
            return this.CreatePackageStreamFromByteStream(fileName, Encoding.UTF8.GetBytes(content ?? string.Empty), packageStream, folderName);
        }

        /// <summary>
        /// Adds a binary file to the package held in the given stream and returns that stream.
        /// </summary>
        public Stream CreatePackageStreamFromByteStream(string fileName, byte[] content, Stream packageStream, string folderName)
        {
            using (MemoryStream contentStream = new MemoryStream(content ?? new byte[0]))
            {
                return this.CreatePackageStreamFromStream(fileName, contentStream, packageStream, folderName);
            }
        }

        /// <summary>
        /// Adds the content of a stream as a file to the package held in the given stream and
        /// returns that stream. A file of the same name in the same folder is replaced.
        /// </summary>
        public Stream CreatePackageStreamFromStream(string fileName, Stream content, Stream packageStream, string folderName)
        {
            string entryName = string.IsNullOrEmpty(folderName) ? fileName : folderName.Trim('/', '\\') + "/" + fileName;
            using (ZipArchive archive = new ZipArchive(packageStream, packageStream.Length == 0 ? ZipArchiveMode.Create : ZipArchiveMode.Update, true))
            {
                ZipArchiveEntry existing = archive.Mode == ZipArchiveMode.Update ? archive.GetEntry(entryName) : null;
                if (existing != null)
                {
                    existing.Delete();
                }

                using (Stream entryStream = archive.CreateEntry(entryName).Open())
                {
                    if (content.CanSeek)
                    {
                        content.Position = 0;
                    }

                    content.CopyTo(entryStream);
                }
            }

            return packageStream;
        }

        /// <summary>
        /// Copies the source stream from its start to the target; nothing is copied when both are
        /// the same stream.
        /// </summary>
        public void CopyStream(Stream source, Stream target)
        {
            if (source == null || target == null || ReferenceEquals(source, target))
            {
                return;
            }

            if (source.CanSeek)
            {
                source.Position = 0;
            }

            source.CopyTo(target);
        }

        /// <summary>
        /// Returns the text files of a folder of the package, keyed by file name.
        /// </summary>
        public Dictionary<string, string> ExtractPackageToStringCollection(Stream package, string folderName)
        {
            Dictionary<string, string> files = new Dictionary<string, string>();
            foreach (KeyValuePair<string, byte[]> file in this.ExtractPackageToStringByteCollection(package, folderName))
            {
                using (StreamReader reader = new StreamReader(new MemoryStream(file.Value), Encoding.UTF8))
                {
                    files[file.Key] = reader.ReadToEnd();
                }
            }

            return files;
        }

        /// <summary>
        /// Returns the text of the first file of a folder of the package, or an empty string.
        /// </summary>
        public string ExtractPackageToString(Stream package, string folderName)
        {
            foreach (string content in this.ExtractPackageToStringCollection(package, folderName).Values)
            {
                return content;
            }

            return string.Empty;
        }

        /// <summary>
        /// Returns the files of a folder of the package as bytes, keyed by file name.
        /// </summary>
        public Dictionary<string, byte[]> ExtractPackageToStringByteCollection(Stream package, string folderName)
        {
            Dictionary<string, byte[]> files = new Dictionary<string, byte[]>();
            string prefix = folderName.Trim('/', '\\') + "/";
            foreach (ZipArchiveEntry entry in OpenForReading(package).Entries)
            {
                string entryName = entry.FullName.Replace('\\', '/').TrimStart('/');
                if (entryName.StartsWith(prefix, StringComparison.OrdinalIgnoreCase) && entry.Name.Length > 0)
                {
                    files[entry.Name] = ReadEntry(entry);
                }
            }

            return files;
        }

        /// <summary>
        /// Returns the named file of the package as a stream, or null when the package has none.
        /// </summary>
        public Stream ExtractPackageStream(Stream package, string fileName)
        {
            string name = fileName.Replace('\\', '/').TrimStart('/');
            foreach (ZipArchiveEntry entry in OpenForReading(package).Entries)
            {
                if (string.Equals(entry.FullName.Replace('\\', '/').TrimStart('/'), name, StringComparison.OrdinalIgnoreCase))
                {
                    return new MemoryStream(ReadEntry(entry));
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the text of the package file at the given path, or of every file under it when
        /// the path names a folder, keyed by the full path with a leading slash
        /// ("/Images/ImagesInfo.xml"). A path that the package lacks gives an empty collection.
        /// </summary>
        public Dictionary<string, string> ExtractFileToStringCollection(Stream package, string filePath)
        {
            Dictionary<string, string> files = new Dictionary<string, string>();
            string name = filePath.Replace('\\', '/').Trim('/');
            foreach (ZipArchiveEntry entry in OpenForReading(package).Entries)
            {
                string entryName = entry.FullName.Replace('\\', '/').TrimStart('/');
                if (entry.Name.Length > 0
                    && (string.Equals(entryName, name, StringComparison.OrdinalIgnoreCase) || entryName.StartsWith(name + "/", StringComparison.OrdinalIgnoreCase)))
                {
                    using (StreamReader reader = new StreamReader(new MemoryStream(ReadEntry(entry)), Encoding.UTF8))
                    {
                        files["/" + entryName] = reader.ReadToEnd();
                    }
                }
            }

            return files;
        }

        private static ZipArchive OpenForReading(Stream package)
        {
            if (package.CanSeek)
            {
                package.Position = 0;
            }

            return new ZipArchive(package, ZipArchiveMode.Read, true);
        }

        private static byte[] ReadEntry(ZipArchiveEntry entry)
        {
            using (Stream entryStream = entry.Open())
            using (MemoryStream buffer = new MemoryStream())
            {
                entryStream.CopyTo(buffer);
                return buffer.ToArray();
            }
        }
    }
}
