using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using DalsaTix.Common.Configuration;
    using DalsaTix.Common.Utilities;
    using Enumerations;
    using Galtarix.CEBPM.ThinClient.DocumentServices;

    /// <summary>
    /// Represents the optional parameters used to configure the output of the document file/folder
    /// </summary>
    [DataContract]
    public class DocumentFileOptions
    {
        #region Properties

        /// <summary>
        /// Gets or sets the type of file.
        /// </summary>
        /// <value>
        /// The type of the file.
        /// </value>
        [DataMember]
        public string FileType { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether annotations should be included in generated PDF
        /// </summary>
        /// <value>
        /// Yes, No or Auto
        /// </value>
        [DataMember]
        public IncludeAnnotationOption IncludeAnnotations { get; set; }

        #endregion
    }

    /// <summary>
    /// <see cref="IStreamProvider.GetNextStream"/> implementation that stores each generated artifact
    /// in a local file stream.
    /// </summary>
    public class DocumentFileOptionsStreamProvider : IStreamProvider
    {
        #region Fields

        /// <summary>
        /// Holds the output location, file name and preferred file type used for every generated
        /// stream.
        /// </summary>
        private DocumentAsFileOptions _options;
        /// <summary>
        /// Only the most recent stream is kept; earlier ones are disposed when the next is
        /// requested.
        /// </summary>
        private FileStream _lastStream;

        #endregion

        #region Constructor

        /// <summary>
        /// Creates a new instance of the provider using the specified file output options.
        /// </summary>
        /// <param name="options">The options to use when generating file streams.</param>
        public DocumentFileOptionsStreamProvider(DocumentAsFileOptions options)
        {
            _options = options;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the last <see cref="FileStream"/> created by this provider.
        /// </summary>
        /// <returns>The <see cref="FileStream"/> or null if none has been created.</returns>
        public FileStream LastStream
        {
            get
            {
                return _lastStream;
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Implements <see cref="IStreamProvider.GetNextStream"/> of the document services: a source
        /// document request or the next main data stream, length not known.
        /// </summary>
        public Stream GetNextStream(bool isSrcDoc = false)
        {
            return this.GetNextStream(isSrcDoc ? StreamProviderRequest.SourceDocument : StreamProviderRequest.MainData, -1);
        }

        /// <summary>
        /// Implements <see cref="IStreamProvider.GetNextStream"/>.
        /// </summary>
        /// <param name="target">The type of stream requested (main data, volume, attachment, etc.)</param>
        /// <param name="expectedStreamLength">The expected length of the stream to be generated.  Use -1
        /// when the length is not known.</param>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "OK")]
        public Stream GetNextStream(StreamProviderRequest target, long expectedStreamLength)
        {
            // Requesting a new stream disposes the previous one, so callers must finish with a
            // stream before asking for the next.
            if (_lastStream != null)
            {
                _lastStream.Dispose();
            }

            string folderPath = _options.FileLocation;
            // On Azure the configured file name is ignored and a generated name is always used.
            string filename = ConfigSettings.IsAzure() ? string.Empty : _options.FileName;
            if (string.IsNullOrWhiteSpace(filename))
            {
                // An empty or whitespace name falls back to a generated identifier so a file is
                // still produced.
                filename = BinaryConverter.GenerateGuid();
            }

            string extension = string.Empty;
            // The split uses the last dot, so "report.v2.pdf" gives base "report.v2" and
            // Path.GetExtension returns ".pdf". A leading dot (index 0) is not treated as an
            // extension.
            int dotIndex = filename.LastIndexOf(".", StringComparison.OrdinalIgnoreCase);
            if (dotIndex > 0)
            {
                extension = Path.GetExtension(filename);
                filename = filename.Substring(0, dotIndex);
            }

            // FileType wins over the name's own extension; for FileType "tif" and name "scan.pdf"
            // the result is "scan.tif".
            string preferredExtension = string.IsNullOrWhiteSpace(_options.FileType) ? string.Empty : "." + _options.FileType;
            // The original extension is kept only when no FileType is set; with neither, the file
            // has no extension.
            if (string.IsNullOrWhiteSpace(preferredExtension) && !string.IsNullOrWhiteSpace(extension))
            {
                filename += extension;
            }
            else
            {
                filename += preferredExtension;
            }

            string fileFullName = FileAccessor.GetDocumentOutputFilePath(folderPath, filename);
            // Any existing file at the target path is removed so output always starts from an
            // empty file.
            if (File.Exists(fileFullName))
            {
                File.Delete(fileFullName);
            }

            FileStream stream = new FileStream(fileFullName, FileMode.Create, FileAccess.ReadWrite);
            // The stream is remembered so it can be disposed on the next request and exposed
            // through LastStream.
            return _lastStream = stream;
        }

        /// <summary>
        /// Implements <see cref="IStreamProvider.CompleteStream"/>.
        /// </summary>
        /// <param name="stream">The <see cref="Stream"/> to complete.</param>
        public void CompleteStream(Stream stream)
        {
            // Rewinds seekable streams so a reader starts from the beginning of the written
            // content; non-seekable or null streams are left alone.
            if (stream != null && stream.CanSeek)
            {
                stream.Seek(0, SeekOrigin.Begin);
            }
        }

        #endregion
    }
}
