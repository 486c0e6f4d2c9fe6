using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Galtarix.CEBPM.DataLayer.Api;

namespace Galtarix.CEBPM.DataLayer.Extensions
{
    /// <summary>
    /// The online learning folder: a root folder into which validated documents are moved as new
    /// samples. Samples are downloaded as a zip of their extraction-engine files (one directory
    /// per document, written by <see cref="Converter.SaveToDisk"/>); the ids handed out are
    /// recorded on the folder until they are deleted or the download is reset.
    /// </summary>
    public static class OnlineLearning
    {
        /// <summary>Text extension of the online learning folder holding the maximum number of samples kept.</summary>
        public const string MaxNewSamplesExtensionName = "Galtarix.CEBPM.DataLayer.Extensions.OnlineLearning.MaxNewSamples";

        /// <summary>
        /// Creates an online learning root folder that keeps at most <paramref name="maxSamples"/> samples.
        /// </summary>
        public static IRootFolder CreateOnlineLearningFolder(IRepository repository, int maxSamples)
        {
            CheckRepository(repository);
            var folder = repository.CreateRootFolder();
            folder.SetTextExtension(MaxNewSamplesExtensionName, maxSamples.ToString(CultureInfo.InvariantCulture));
            folder.Commit();
            return folder;
        }

        /// <summary>
        /// Sets the maximum number of samples kept; the oldest samples beyond it are deleted.
        /// </summary>
        public static void UpdateMaxNewSamples(IRepository repository, string onlineLearningFolderId, int maxNewSamples)
        {
            CheckRepository(repository);
            var folder = repository.GetFolderById(onlineLearningFolderId, FolderLockType.Exclusive, LockId);
            try
            {
                folder.SetTextExtension(MaxNewSamplesExtensionName, maxNewSamples.ToString(CultureInfo.InvariantCulture));
                folder.Commit();
            }
            finally
            {
                repository.UnlockFolder(folder);
            }

            var samples = Samples(repository, onlineLearningFolderId);
            var ids = samples.GetDocumentIds().ToList();
            if (maxNewSamples >= 0 && ids.Count > maxNewSamples)
            {
                samples.DeleteDocuments(ids.Take(ids.Count - maxNewSamples));
            }
        }

        /// <summary>
        /// Gets the number of samples not downloaded yet.
        /// </summary>
        public static int AvailableNewSamples(IRepository repository, string onlineLearningFolderId)
        {
            CheckRepository(repository);
            var samples = Samples(repository, onlineLearningFolderId);
            var downloaded = new HashSet<string>(samples.GetDownloadedDocumentIds());
            return samples.GetDocumentIds().Count(id => !downloaded.Contains(id));
        }

        /// <summary>
        /// Gets every sample not downloaded yet as one zip stream.
        /// </summary>
        public static Stream GetNewSamples(IRepository repository, string onlineLearningFolderId)
        {
            return new MemoryStream(GetNewSampleChunk(repository, onlineLearningFolderId, false, int.MaxValue, int.MaxValue));
        }

        /// <summary>
        /// Gets the next samples not downloaded yet as a zip: at most <paramref name="maxDocs"/>
        /// documents, and no more once the zip has reached <paramref name="maxSize"/> bytes (at
        /// least one document is always returned). An empty array means no samples are left.
        /// With <paramref name="restart"/> the download begins again with the first sample.
        /// </summary>
        public static byte[] GetNewSampleChunk(IRepository repository, string onlineLearningFolderId, bool restart, int maxSize, int maxDocs)
        {
            CheckRepository(repository);
            var samples = Samples(repository, onlineLearningFolderId);
            var downloaded = restart ? new List<string>() : samples.GetDownloadedDocumentIds().ToList();
            var pending = samples.GetDocumentIds().Except(downloaded).Take(Math.Max(maxDocs, 0)).ToList();
            if (pending.Count == 0)
            {
                if (restart)
                {
                    samples.RecordDownloadedDocumentIds(downloaded.ToArray());
                }

                return new byte[0];
            }

            var tempPath = Path.Combine(Path.GetTempPath(), "NewSamples" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(tempPath);
            try
            {
                using (var zipStream = new MemoryStream())
                {
                    using (var zip = new ZipArchive(zipStream, ZipArchiveMode.Create, true))
                    {
                        foreach (var documentId in pending)
                        {
                            var documentPath = Path.Combine(tempPath, documentId);
                            Directory.CreateDirectory(documentPath);
                            Converter.SaveToDisk(repository.GetDocumentById(documentId), documentPath, ConvertOptions.None, new Dictionary<string, string>());
                            foreach (var file in Directory.GetFiles(documentPath, "*", SearchOption.AllDirectories))
                            {
                                zip.CreateEntryFromFile(file, documentId + "/" + file.Substring(documentPath.Length + 1).Replace('\\', '/'));
                            }

                            downloaded.Add(documentId);
                            if (zipStream.Length >= maxSize)
                            {
                                break;
                            }
                        }
                    }

                    samples.RecordDownloadedDocumentIds(downloaded.ToArray());
                    return zipStream.ToArray();
                }
            }
            finally
            {
                Directory.Delete(tempPath, true);
            }
        }

        /// <summary>
        /// Forgets which samples were downloaded, so the next download starts again.
        /// </summary>
        /// <returns>the number of samples available</returns>
        public static int ResetNewSamples(IRepository repository, string onlineLearningFolderId)
        {
            CheckRepository(repository);
            var samples = Samples(repository, onlineLearningFolderId);
            samples.RecordDownloadedDocumentIds(new string[0]);
            return samples.Count;
        }

        /// <summary>
        /// Deletes the samples already downloaded.
        /// </summary>
        /// <returns>the number of samples left</returns>
        public static int DeleteDownloadedNewSamples(IRepository repository, string onlineLearningFolderId)
        {
            CheckRepository(repository);
            var samples = Samples(repository, onlineLearningFolderId);
            while (samples.DeleteDownloadedDocuments() > 0)
            {
            }

            return samples.Count;
        }

        private const string LockId = "OnlineLearning";

        private static NewSamples Samples(IRepository repository, string onlineLearningFolderId)
        {
            return new NewSamples(repository, onlineLearningFolderId, onlineLearningFolderId);
        }

        private static void CheckRepository(IRepository repository)
        {
            if (repository == null)
            {
                throw new ArgumentNullException("repository");
            }
        }
    }
}
