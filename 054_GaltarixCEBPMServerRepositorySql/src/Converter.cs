using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Projects;
using Galtarix.CEBPM.Server.Repository.ProjectManager.Diagnostics;
using Galtarix.CEBPM.Server.Repository.SqlCommon.Storage;

namespace Galtarix.CEBPM.Server.Repository.SqlCommon
{
    /// <summary>
    /// Static helpers shared by the repository code: value conversions, gzip compression, stream
    /// copying, log-friendly object descriptions and mapping of stored summaries to identity and
    /// summary collections.
    /// </summary>
    internal static class Converter
    {
        #region Fields

        /// <summary>
        /// Bytes in one binary megabyte (1024 * 1024), used by the floored megabyte conversion.
        /// </summary>
        internal const int MegaByte = 1048576;

        private static readonly Logger DebugLog = Logger.GetTransConfLogger();

        #endregion

        #region Methods

        /// <summary>
        /// Only a stored value of exactly 1 maps to true; 0, 2 or -1 all map to false.
        /// Convert.ToInt16 throws on null or DBNull and on values outside the short range.
        /// </summary>
        public static bool ConvertDbShortObjectToBoolean(object databaseValue)
        {
            if (Convert.ToInt16(databaseValue) == 1)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Inverse of ConvertDbShortObjectToBoolean: true is stored as 1 and false as 0.
        /// </summary>
        public static short ConvertBooleanToShort(bool value)
        {
            if (value)
            {
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// Integer division rounds down, so 1048575 bytes gives 0 and 3145727 bytes gives 2.
        /// Negative counts round toward zero.
        /// </summary>
        public static int ConvertByteToMegaByteFloored(long bytesCount)
        {
            return (int)(bytesCount / MegaByte);
        }

        /// <summary>
        /// Gets the decompressed string.
        /// </summary>
        /// <param name="compressedFile">The compressed file.</param>
        /// <returns></returns>
        public static string GetDecompressedString(byte[] compressedFile)
        {
            string decompressedString;

            // The readers are nested so disposing the outer one closes the gzip and memory streams
            // as well. StreamReader detects a byte order mark and otherwise reads UTF-8, which
            // matches what GetGzippedString writes.
            using (var compressedStream = new MemoryStream(compressedFile))
            using (var zipStream = new GZipStream(compressedStream, CompressionMode.Decompress))
            using (var streamReader = new StreamReader(zipStream))
            {
                decompressedString = streamReader.ReadToEnd();
            }

            return decompressedString;
        }

        /// <summary>
        /// Gets the g zip bytes.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <returns></returns>
        public static byte[] GetGzippedString(string text)
        {
            // UTF8Encoding built with the default constructor writes no byte order mark, so the
            // compressed data holds only the text bytes.
            byte[] bytes = new UTF8Encoding().GetBytes(text);
            byte[] compressedReturn;

            using (var compressedStream = new MemoryStream())
            {
                // The gzip stream must be disposed before ToArray so that its final block and
                // trailer are flushed; reading the buffer inside this block would give truncated
                // data.
                using (var zipStream = new GZipStream(compressedStream, CompressionMode.Compress))
                {
                    zipStream.Write(bytes, 0, bytes.Length);
                }
                compressedReturn = compressedStream.ToArray();
            }

            return compressedReturn;
        }

        /// <summary>
        /// Gets the byte array from stream.
        /// </summary>
        /// <param name="stream">The stream.</param>
        /// <returns></returns>
        public static byte[] GetByteFromStream(Stream stream)
        {
            // A null stream gives a null result rather than an exception, so callers must handle
            // null.
            if (stream == null)
            {
                return null;
            }

            using (var td = new MemoryStream())
            {
                // The stream is not rewound here. Reading starts at the current position, so a
                // caller that has already read part of the stream gets an exception instead of a
                // partial copy.
                if (stream.Position != 0)
                {
                    throw new ArgumentException("The stream must be at position 0 so that the project folder can be copied.", "stream");
                }

                stream.CopyTo(td);
                return td.ToArray();
            }
        }

        /// <summary>
        /// Copies the stream to a temporary file and reads the file back into memory. The temporary
        /// file is deleted in the finally block whether or not the read succeeds.
        /// </summary>
        public static byte[] GetByteFromIntermediaryTempFile(Stream stream)
        {
            // Starts empty so that the finally block skips the delete when WriteStreamToTempFile
            // throws before any file name is known.
            string tempFileName = string.Empty;
            try
            {
                tempFileName = WriteStreamToTempFile(stream);

                var sw = Stopwatch.StartNew();

                var contentBytes = File.ReadAllBytes(tempFileName);

                DebugLog.LogInfo("GetByteFromIntermediaryTempFile: Reading the file content into a byte[] took {0:F3}ms.", sw.ElapsedMilliseconds);
                // This is logged before the delete in the finally block actually runs, so the
                // message can appear even if the delete later fails.
                DebugLog.LogInfo("Deleted temporary file '{0}'", tempFileName);

                return contentBytes;
            }
            finally
            {
                if (!string.IsNullOrEmpty(tempFileName))
                {
                    File.Delete(tempFileName);
                }
            }
        }

        /// <summary>
        /// Writes the stream to temporary file.
        /// </summary>
        /// <param name="stream">The stream.</param>
        /// <returns></returns>
        public static string WriteStreamToTempFile(Stream stream)
        {
            // The position check comes before the temporary file is created, so a rejected stream
            // leaves no file on disk.
            if (stream.Position != 0)
            {
                throw new ArgumentException("The stream must be at position 0 so that the project folder can be copied.", "stream");
            }

            // Path.GetTempFileName creates an empty file with a unique name. The caller owns this
            // file and must delete it.
            var tempFileName = Path.GetTempFileName();
            var sw = Stopwatch.StartNew();
            using (var fileStream = System.IO.File.OpenWrite(tempFileName))
            {
                // Copies in 32768-byte chunks.
                stream.CopyTo(fileStream, 32768);
                // The ElapsedMilliseconds value is a whole number of milliseconds, so the F3
                // format always prints .000.
                DebugLog.LogInfo("WriteStreamToTempFile: ('{1}') length = {0}  It took {2:F3}ms.", fileStream.Length, tempFileName, sw.ElapsedMilliseconds);
            }

            return tempFileName;
        }

        /// <summary>
        ///  Pretty print information about the object by including name and version information.
        /// </summary>
        /// <param name="name">Object name.</param>
        /// <param name="id">Object ID.</param>
        /// <param name="version">Object version.</param>
        /// <returns>A string containing the object name and version information.</returns>
        public static string PrettyPrintInfo(string name, string id, double version)
        {
            // Produces text of the form 'Invoices' (ABC/2.500): the name in quotes, then the id
            // and the version with three decimals.
            return string.Format("'{0}' ({1}/{2:F3})", name, id, version);
        }

        /// <summary>
        /// Pretty print information about documentTypeIdentity by including name and version id.
        /// </summary>
        /// <param name="documentTypeIdentity">Object to print.</param>
        /// <returns>A string containing the objects name and version id.</returns>
        public static string PrettyPrintInfo(this DocumentTypeIdentity documentTypeIdentity)
        {
            return PrettyPrintInfo(documentTypeIdentity.Name, documentTypeIdentity.Id, documentTypeIdentity.Version);
        }

        /// <summary>
        /// Pretty print information about documentType by including name and version id.
        /// </summary>
        /// <param name="documentType">Object to print.</param>
        /// <returns>A string containing the objects name and version id.</returns>
        public static string PrettyPrintInfo(this DocumentType documentType)
        {
            return PrettyPrintInfo(documentType.Identity);
        }

        /// <summary>
        /// Pretty print information about documentGroupIdentity by including name and version id.
        /// </summary>
        /// <param name="documentGroupIdentity">Object to print.</param>
        /// <returns>A string containing the objects name and version id.</returns>
        public static string PrettyPrintInfo(this DocumentGroupIdentity documentGroupIdentity)
        {
            // We do not want to print AutomaticallyPopulate flag. So set it to a default value of false
            documentGroupIdentity.AutomaticallyPopulate = false;
            return PrettyPrintInfo(documentGroupIdentity.Name, documentGroupIdentity.Id, documentGroupIdentity.Version);
        }

        /// <summary>
        /// Pretty print information about documentGroup by including name and version id.
        /// </summary>
        /// <param name="documentGroup">Object to print.</param>
        /// <returns>A string containing the objects name and version id.</returns>
        public static string PrettyPrintInfo(this DocumentGroup documentGroup)
        {
            return PrettyPrintInfo(documentGroup.Identity);
        }

        /// <summary>
        /// Pretty print information about classificationGroupIdentity by including name and version id.
        /// </summary>
        /// <param name="classificationGroupIdentity">Object to print.</param>
        /// <returns>A string containing the objects name and version id.</returns>
        public static string PrettyPrintInfo(this ClassificationGroupIdentity classificationGroupIdentity)
        {
            // We do not want to print AutomaticallyPopulate flag. So set it to a default value of false
            classificationGroupIdentity.AutomaticallyPopulate = false;
            return PrettyPrintInfo(classificationGroupIdentity.Name, classificationGroupIdentity.Id, classificationGroupIdentity.Version);
        }

        /// <summary>
        /// Pretty print information about classificationGroup by including name and version id.
        /// </summary>
        /// <param name="classificationGroup">Object to print.</param>
        /// <returns>A string containing the objects name and version id.</returns>
        public static string PrettyPrintInfo(this ClassificationGroup classificationGroup)
        {
            return PrettyPrintInfo(classificationGroup.Identity);
        }

        /// <summary>
        /// Pretty print information about folderTypeIdentity by including name and version id.
        /// </summary>
        /// <param name="folderTypeIdentity">Object to print.</param>
        /// <returns>A string containing the objects name and version id.</returns>
        public static string PrettyPrintInfo(this FolderTypeIdentity folderTypeIdentity)
        {
            // We do not want to print AutomaticallyPopulate flag. So set it to a default value of false
            folderTypeIdentity.AutomaticallyPopulate = false;
            return PrettyPrintInfo(folderTypeIdentity.Name, folderTypeIdentity.Id, folderTypeIdentity.Version);
        }

        /// <summary>
        /// Pretty print information about folderType by including name and version id.
        /// </summary>
        /// <param name="folderType">Object to print.</param>
        /// <returns>A string containing the objects name and version id.</returns>
        public static string PrettyPrintInfo(this FolderType folderType)
        {
            return PrettyPrintInfo(folderType.Identity);
        }

        /// <summary>
        /// Pretty print information about projectIdentity by including name and version id.
        /// </summary>
        /// <param name="projectIdentity">Object to print.</param>
        /// <returns>A string containing the objects name and version id.</returns>
        public static string PrettyPrintInfo(this ProjectIdentity projectIdentity)
        {
            return PrettyPrintInfo(projectIdentity.Name, projectIdentity.Id, projectIdentity.Version);
        }

        /// <summary>
        /// Pretty print information about projectInfo by including name and version id.
        /// </summary>
        /// <param name="projectInfo">Object to print.</param>
        /// <returns>A string containing the objects name and version id.</returns>
        public static string PrettyPrintInfo(this ProjectInfo projectInfo)
        {
            return PrettyPrintInfo(projectInfo.Identity);
        }

        /// <summary>
        /// Pretty print information about projectDefinition by including name and version id.
        /// </summary>
        /// <param name="projectDefinition">Object to print.</param>
        /// <returns>A string containing the objects name and version id.</returns>
        public static string PrettyPrintInfo(this ProjectDefinition projectDefinition)
        {
            return PrettyPrintInfo(projectDefinition.Identity);
        }

        /// <summary>
        /// Generate a new ProjectIdentity object from a FolderTypeIdentity.
        /// </summary>
        /// <param name="folderTypeIdentity">Object to convert from.</param>
        /// <returns>A new ProjectIdentity object.</returns>
        public static ProjectIdentity GetProjectIdentity(FolderTypeIdentity folderTypeIdentity)
        {
            // Only Id, Version and Name are carried over; the other identity fields are not.
            return GetProjectIdentity(folderTypeIdentity.Id, folderTypeIdentity.Version, folderTypeIdentity.Name);
        }

        /// <summary>
        /// Generate a new ProjectIdentity object from a ClassificationGroupIdentity.
        /// </summary>
        /// <param name="classificationGroupIdentity">Object to convert from.</param>
        /// <returns>A new ProjectIdentity object.</returns>
        public static ProjectIdentity GetProjectIdentity(ClassificationGroupIdentity classificationGroupIdentity)
        {
            return GetProjectIdentity(classificationGroupIdentity.Id, classificationGroupIdentity.Version, classificationGroupIdentity.Name);
        }

        /// <summary>
        /// Generate a new ProjectIdentity object from a DocumentGroupIdentity.
        /// </summary>
        /// <param name="documentGroupIdentity">Object to convert from.</param>
        /// <returns>A new ProjectIdentity object.</returns>
        public static ProjectIdentity GetProjectIdentity(DocumentGroupIdentity documentGroupIdentity)
        {
            return GetProjectIdentity(documentGroupIdentity.Id, documentGroupIdentity.Version, documentGroupIdentity.Name);
        }

        /// <summary>
        /// Generate a new DocumentGroupIdentity object from a ProjectIdentity.
        /// </summary>
        /// <param name="projectIdentity">Object to convert from.</param>
        /// <returns>A new DocumentGroupIdentity object.</returns>
        public static DocumentGroupIdentity GetDocumentGroupIdentity(ProjectIdentity projectIdentity)
        {
            return new DocumentGroupIdentity()
            {
                Id = projectIdentity.Id,
                Version = projectIdentity.Version,
                Name = projectIdentity.Name
            };
        }

        /// <summary>
        /// Generate a new DocumentGroupIdentity object from a CaptureObjectSummary.
        /// </summary>
        /// <param name="summary">Object to convert from.</param>
        /// <returns>A new DocumentGroupIdentity object.</returns>
        public static DocumentGroupIdentity GetDocumentGroupIdentity(CaptureObjectSummary summary)
        {
            return new DocumentGroupIdentity()
            {
                Id = summary.Id,
                Version = summary.Version,
                Name = summary.Name
            };
        }

        /// <summary>
        /// Generate a new ClassificationGroupIdentity object from a ProjectIdentity.
        /// </summary>
        /// <param name="projectIdentity">Object to convert from.</param>
        /// <returns>A new ClassificationGroupIdentity object.</returns>
        public static ClassificationGroupIdentity GetClassificationGroupIdentity(ProjectIdentity projectIdentity)
        {
            return new ClassificationGroupIdentity()
            {
                Id = projectIdentity.Id,
                Version = projectIdentity.Version,
                Name = projectIdentity.Name
            };
        }

        /// <summary>
        /// Generate a new ClassificationGroupIdentity object from a CaptureObjectSummary.
        /// </summary>
        /// <param name="summary">Object to convert from.</param>
        /// <returns>A new ClassificationGroupIdentity object.</returns>
        public static ClassificationGroupIdentity GetClassificationGroupIdentity(CaptureObjectSummary summary)
        {
            return new ClassificationGroupIdentity()
            {
                Id = summary.Id,
                Version = summary.Version,
                Name = summary.Name
            };
        }

        /// <summary>
        /// Generate a new ClassificationGroupSummaryCollection object from a CaptureObjectSummary collection.
        /// </summary>
        /// <param name="generalSummaryCollection">Collection to convert from.</param>
        /// <returns>A new ClassificationGroupSummaryCollection object.</returns>
        public static ClassificationGroupSummaryCollection GetClassificationGroupSummaryCollection(
            Collection<CaptureObjectSummary> generalSummaryCollection)
        {
            // A null input gives an empty collection rather than null.
            ClassificationGroupSummaryCollection summaryCollection = new ClassificationGroupSummaryCollection();
            if (generalSummaryCollection == null)
            {
                return summaryCollection;
            }

            // Ordering ignores case and culture, so "alpha" sorts before "Beta". The sort is
            // stable, so items with equal names keep their input order.
            foreach (CaptureObjectSummary summary in generalSummaryCollection.OrderBy(x => x.Name, StringComparer.InvariantCultureIgnoreCase))
            {
                // LockedByUser on the summary maps to LockedBy here.
                ClassificationGroupSummary groupSummary = new ClassificationGroupSummary
                {
                    Id = summary.Id,
                    Version = summary.Version,
                    Name = summary.Name,
                    LockedBy = summary.LockedByUser,
                    LockedByModule = summary.LockedByModule,
                    LastModifiedDate = summary.LastModifiedDate,
                    LastModifiedBy = summary.LastModifiedBy
                };
                summaryCollection.Add(groupSummary);
            }
            return summaryCollection;
        }

        /// <summary>
        /// Generate a new ClassificationGroupIdentityCollection object from a CaptureObjectSummary collection.
        /// </summary>
        /// <param name="groupSummaries">Collection to convert from.</param>
        /// <returns>A new ClassificationGroupIdentityCollection object.</returns>
        public static ClassificationGroupIdentityCollection GetClassificationGroupIdentityCollection(
            Collection<CaptureObjectSummary> groupSummaries)
        {
            // A null input gives an empty collection rather than null, and the result is sorted by
            // name without regard to case.
            ClassificationGroupIdentityCollection identityCollection = new ClassificationGroupIdentityCollection();
            if (groupSummaries == null)
            {
                return identityCollection;
            }

            foreach (CaptureObjectSummary summary in groupSummaries.OrderBy(x => x.Name, StringComparer.InvariantCultureIgnoreCase))
            {
                ClassificationGroupIdentity identity = new ClassificationGroupIdentity
                {
                    Id = summary.Id,
                    Version = summary.Version,
                    Name = summary.Name
                };
                identityCollection.Add(identity);
            }
            return identityCollection;
        }

        /// <summary>
        /// Generate a new DocumentGroupSummaryCollection object from a CaptureObjectSummary collection.
        /// </summary>
        /// <param name="generalSummaryCollection">Collection to convert from.</param>
        /// <returns>A new DocumentGroupSummaryCollection object.</returns>
        public static DocumentGroupSummaryCollection GetDocumentGroupSummaryCollection(
            Collection<CaptureObjectSummary> generalSummaryCollection)
        {
            // A null input gives an empty collection rather than null, and the result is sorted by
            // name without regard to case.
            DocumentGroupSummaryCollection summaryCollection = new DocumentGroupSummaryCollection();
            if (generalSummaryCollection == null)
            {
                return summaryCollection;
            }

            foreach (CaptureObjectSummary summary in generalSummaryCollection.OrderBy(x => x.Name, StringComparer.InvariantCultureIgnoreCase))
            {
                DocumentGroupSummary groupSummary = new DocumentGroupSummary
                {
                    Id = summary.Id,
                    Version = summary.Version,
                    Name = summary.Name,
                    LockedBy = summary.LockedByUser,
                    LockedByModule = summary.LockedByModule,
                    LastModifiedDate = summary.LastModifiedDate,
                    LastModifiedBy = summary.LastModifiedBy
                };
                summaryCollection.Add(groupSummary);
            }
            return summaryCollection;
        }

        /// <summary>
        /// Generate a new DocumentGroupIdentityCollection object from a CaptureObjectSummary collection.
        /// </summary>
        /// <param name="groupSummaries">Collection to convert from.</param>
        /// <returns>A new DocumentGroupIdentityCollection object.</returns>
        public static DocumentGroupIdentityCollection GetDocumentGroupIdentityCollection(
            Collection<CaptureObjectSummary> groupSummaries)
        {
            // A null input gives an empty collection rather than null, and the result is sorted by
            // name without regard to case.
            DocumentGroupIdentityCollection identityCollection = new DocumentGroupIdentityCollection();
            if (groupSummaries == null)
            {
                return identityCollection;
            }

            foreach (CaptureObjectSummary summary in groupSummaries.OrderBy(x => x.Name, StringComparer.InvariantCultureIgnoreCase))
            {
                DocumentGroupIdentity identity = new DocumentGroupIdentity
                {
                    Id = summary.Id,
                    Version = summary.Version,
                    Name = summary.Name,
                };
                identityCollection.Add(identity);
            }
            return identityCollection;
        }

        /// <summary>
        /// Generate a new FolderTypeSummaryCollection object from a CaptureObjectSummary collection.
        /// </summary>
        /// <param name="generalSummaryCollection">Collection to convert from.</param>
        /// <returns>A new FolderTypeSummaryCollection object.</returns>
        public static FolderTypeSummaryCollection GetFolderTypeSummaryCollection(
            Collection<CaptureObjectSummary> generalSummaryCollection)
        {
            // A null input gives an empty collection rather than null, and the result is sorted by
            // name without regard to case.
            FolderTypeSummaryCollection summaryCollection = new FolderTypeSummaryCollection();

            if (generalSummaryCollection == null)
            {
                return summaryCollection;
            }

            foreach (CaptureObjectSummary summary in generalSummaryCollection.OrderBy(x => x.Name, StringComparer.InvariantCultureIgnoreCase))
            {
                FolderTypeSummary groupSummary = new FolderTypeSummary
                {
                    Id = summary.Id,
                    Version = summary.Version,
                    Name = summary.Name,
                    LockedBy = summary.LockedByUser,
                    LockedByModule = summary.LockedByModule,
                    LastModifiedDate = summary.LastModifiedDate,
                    LastModifiedBy = summary.LastModifiedBy
                };
                summaryCollection.Add(groupSummary);
            }
            return summaryCollection;
        }

        /// <summary>
        /// Generate a new FolderTypeIdentityCollection object from a CaptureObjectSummary collection.
        /// </summary>
        /// <param name="generalSummaryCollection">Collection to convert from.</param>
        /// <returns>A new FolderTypeIdentityCollection object.</returns>
        public static FolderTypeIdentityCollection GetFolderTypeIdentityCollection(
            Collection<CaptureObjectSummary> generalSummaryCollection)
        {
            // A null input gives an empty collection rather than null, and the result is sorted by
            // name without regard to case.
            FolderTypeIdentityCollection identityCollection = new FolderTypeIdentityCollection();

            if (generalSummaryCollection == null)
            {
                return identityCollection;
            }

            foreach (CaptureObjectSummary summary in generalSummaryCollection.OrderBy(x => x.Name, StringComparer.InvariantCultureIgnoreCase))
            {
                FolderTypeIdentity identity = new FolderTypeIdentity
                {
                    Id = summary.Id,
                    Version = summary.Version,
                    Name = summary.Name
                };
                identityCollection.Add(identity);
            }

            return identityCollection;
        }

        /// <summary>
        /// Generate a new FolderTypeIdentity object from a CaptureObjectSummary object.
        /// </summary>
        /// <param name="captureObjectSummary">Object to convert from.</param>
        /// <returns>A new FolderTypeIdentity object.</returns>
        public static FolderTypeIdentity GetFolderTypeIdentity(CaptureObjectSummary captureObjectSummary)
        {
            return new FolderTypeIdentity
            {
                Id = captureObjectSummary.Id,
                Version = captureObjectSummary.Version,
                Name = captureObjectSummary.Name
            };
        }

        /// <summary>
        /// Null or empty input returns an empty string. Any other text must parse as a Guid,
        /// otherwise the Guid constructor throws FormatException.
        /// </summary>
        public static string GetTaFormattedGuid(string unformattedGuid)
        {
            if (string.IsNullOrEmpty(unformattedGuid))
            {
                return string.Empty;
            }

            // The N format gives 32 hex digits with no hyphens or braces, and ToUpper makes them
            // upper case.
            return new Guid(unformattedGuid).ToString("N").ToUpper();
        }

        /// <summary>
        /// The version number doubles as a selector: -1 means the absolute latest version, 0 means
        /// the latest released version, and any other value means that exact version. Comparison
        /// goes through Compare.VersionsAreEqual rather than ==.
        /// </summary>
        public static RequestedVersion GetTypeOfRequestedVersion(this double version)
        {
            if (Compare.VersionsAreEqual(version, -1d))
            {
                return RequestedVersion.AbsoluteLatest;
            }

            if (Compare.VersionsAreEqual(version, 0d))
            {
                return RequestedVersion.LatestReleased;
            }

            return RequestedVersion.Specific;
        }

        private static ProjectIdentity GetProjectIdentity(string id, double version, string name)
        {
            return new ProjectIdentity
            {
                Id = id,
                Version = version,
                Name = name
            };
        }
        #endregion Methods
    }
}
