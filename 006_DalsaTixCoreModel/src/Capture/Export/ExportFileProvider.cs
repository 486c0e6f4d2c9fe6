/*
 * Stream provider that creates the files a document service writes during export. Each request
 * chooses a path: source documents and generated PDFs go to fixed paths, while main data goes
 * under the images path as one numbered file per request unless pages are combined. Any existing
 * file at that path is deleted and its directory is created before a new file stream is returned.
 * CompleteStream flushes and disposes a stream that holds data.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Galtarix.CEBPM.ThinClient.DocumentServices;

namespace DalsaTix.Core.Model.Capture.Export
{       
    [Serializable]
    [DataContract]
    public class ExportFileProvider : IStreamProvider
    {
        private string imagesPath = string.Empty;
        private string sourceDocPath = string.Empty;
        private string generatedPdfPath = string.Empty;
        private bool combinedPages = false;
        private string fileType = string.Empty;
        /// <summary>
        /// Counts main data streams across calls and only grows, so each instance numbers its files
        /// from 1.
        /// </summary>
        private int currentStreamIndex;

        public ExportFileProvider(string imagesOutPath, string sourceDocOutPath, string generatedPdfOutPath, bool combinedPages, string fileType)
        {
            imagesPath = imagesOutPath;
            sourceDocPath = sourceDocOutPath;
            generatedPdfPath = generatedPdfOutPath;
            this.combinedPages = combinedPages;
            this.fileType = fileType;

        }

        /// <summary>
        /// Implements <see cref="IStreamProvider.GetNextStream"/> of the document services: a source
        /// document request or the next main data stream, length not known.
        /// </summary>
        public Stream GetNextStream(bool isSrcDoc = false)
        {
            return this.GetNextStream(isSrcDoc ? StreamProviderRequest.SourceDocument : StreamProviderRequest.MainData, -1);
        }

        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "OK")]
        public Stream GetNextStream(StreamProviderRequest target, long expectedStreamLength = 0)
        {
            string savePath;
            if (target == StreamProviderRequest.SourceDocument)
            {
                savePath = sourceDocPath;
            }
            else if (target == StreamProviderRequest.GeneratedPdf)
            {
                savePath = generatedPdfPath;
            }
            else
            {
                savePath = imagesPath;
                string fileName = string.Empty;
                // Example with fileType tif: the first call makes 1.tif and the eleventh makes
                // B.tif, because the index is written in hexadecimal. When pages are combined the
                // file name is empty and Path.Combine returns imagesPath itself, so imagesPath
                // must then be the full file path.
                if (!combinedPages)
                {
                    currentStreamIndex++;
                    fileName = currentStreamIndex.ToString("X", CultureInfo.InvariantCulture) + "." + fileType;
                }
                savePath = Path.Combine(savePath, fileName);
            }

            if (File.Exists(savePath))
            {
                File.Delete(savePath);
            }

            // Creating the directory first lets File.Create succeed when the folders in the path
            // do not exist yet.
            Directory.CreateDirectory(Path.GetDirectoryName(savePath));
            return File.Create(savePath);
        }

        public void CompleteStream(Stream stream)
        {
            // Only a stream with data is flushed and disposed here.
            if (stream != null && stream.Length > 0)
            {
                stream.Flush();
                stream.Dispose();
            }
        }
    }
}
