using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.ThinClient.DocumentServices.Licensing;
using Element = Galtarix.Reporting.Integration.GenericReportWriter.Element;

namespace Galtarix.CEBPM.ThinClient.DocumentServices
{
    /// <summary>
    /// IDocumentServicesAtomic inherits this interface, so any change here must also be implemented
    /// by every atomic service.
    /// </summary>
    public interface IDocumentServicesCommon
    {
        /// <summary>
        /// Get a document by Id
        /// Includes properties, extensions, index field values, image metadata but no files or images
        /// </summary>
        Document GetDocument(CommonInfo info, string docId);

        /// <summary>
        /// Returns the current document file in the MimeType specified. If no mimetype is 
        /// specified, returns the source document file, i.e. file with the highest priority DocumentDataType
        /// in the document. 
        /// </summary>
        Stream GetDocumentFile(CommonInfo info, string docId, out string mimeType, string fileType = null, bool tiffIfNoFileType = false);

        /// <summary>
        /// Gets the renditions file associated with the document.
        /// </summary>
        /// <param name="info">The call information needed to access this document.</param>
        /// <param name="docId">The Id of the requested document.</param>
        /// <param name="mimeType">The formart of the stream returned.</param>
        /// <param name="renditionName">The specific rendition name.</param>
        /// <param name="fileType">The file type. This value signifies the 'type' of the stream requested.
        /// Basically, if you request a pdf file, the method will return a pdf file.  If you were to request
        /// the source file, though, the method will return a jpeg because the Source Image is stored as a jpeg.  The values can
        /// be anything representing various types. If it is not differntiated from image format, then the image format (i.e. pdf, jpeg, tiff) is 
        /// used. Certain file types are reserved for certain tasks, so please understand this before adding a new fileType.
        /// If a fileType value is provided it will override the PartType value.  So, even if you have a document whose source is
        /// a Tiff image and you request a file type of 'Source', a Tiff file will be returned.
        /// A value like 'thumbnail' or 'alerts' will be forced to a jpeg format because that is how they are stored internally.  But
        /// a value like 'pdf' will return a pdf file.
        /// A null or empty fileType and a '_RETURNEDIMAGEFORMAT_' indicates that the source document (i.e. the 'Source' attribute) should
        /// be returned. The files being retrieved are taken from the Imaging DLL and stored in the POWERFORM_ROOT folder.
        /// Reserved file types should be uppercase.
        /// Reserved file types include Source, alerts, pdf, edc, csv, pci, thumbnail, xlsx.
        /// </param>
        /// <param name="tiffIfNoFileType">Flag to specify whether to return tiff if no fileType is given. If this is false and the file type
        /// is an empty string or null, then will return in the file format it was stored.</param>
        /// <returns>The requested file.</returns>        
        Stream GetDocumentRenditionsFile(CommonInfo info, string docId, out string mimeType, string renditionName, string fileType = null, bool tiffIfNoFileType = false);

        /// <summary>
        /// fileType and tiffIfNoFileType have the same defaults as in GetDocumentFile.
        /// preferredDocDataType defaults to AnyAvailable.
        /// </summary>
        DocumentFileData GetDocumentFileData(CommonInfo info, string docId, string fileType = null, bool tiffIfNoFileType = false, DocumentDataType preferredDocDataType = DocumentDataType.AnyAvailable);
        /// <summary>
        /// The caller supplies output streams through streamProvider. Its GetNextStream takes true
        /// for the source document and false for PDFs, and each stream is handed back through
        /// CompleteStream.
        /// </summary>
        IEnumerable<DocumentFileData> GetDocumentFilesForExport(
                                                                    CommonInfo info,
                                                                    IStreamProvider streamProvider,
                                                                    string docId,
                                                                    string renditionName,
                                                                    FileRetrievingOptions options);

        /// <summary>
        /// This overload takes the content as StreamData with an explicit mimeType. The atomic
        /// overload takes a FilePathData instead.
        /// </summary>
        string CreatePage(CommonInfo info, string docId, IEnumerable<FieldIdentityValuePair> properties, StreamData data, string mimeType, int insertIndex = -1);


        /// <summary>
        /// These calls address a single page by pageId. The atomic interface has batch forms that
        /// take page indexes.
        /// </summary>
        void RejectPage(CommonInfo info, string docId, string pageId, string rejectionNote);
        void UnrejectPage(CommonInfo info, string docId, string pageId);

        /// <summary>
        /// Returns the same AvailableVolume type that IGaltarixLicensing reports.
        /// </summary>
        AvailableVolume GetAvailablePageVolume();

        /// <summary>
        /// Stores a stream of binary data and associates it with the current document so it will be stored 
        /// when the Document is committed to the Repository.
        /// </summary>
        /// <param name="stream">The binary data stream</param>
        /// <param name="mimeType">The stream's MIME type. If none is given, it will be based on the 
        /// source file type specified when the session was created.</param>
        /// <param name="generateThumbnail">If true, the image identifer returned will have the thumbnail file, if any, as its file type.</param>
        /// <returns>A object of type 'ImageIdentifier' which describes the image added.</returns>
        ImageIdentifier SaveBinary(Stream stream, string mimeType, bool generateThumbnail = false, bool includeImageInfo = false);

        /// <summary>
        /// Stores a stream of binary data as a file data and associates it with the current document so it will be stored 
        /// when the Document is committed to the Repository.
        /// </summary>
        /// <param name="stream">The binary data stream</param>
        /// <param name="mimeType">The stream's MIME type. If none is given, it will be based on the 
        /// source file type specified when the session was created.</param>
        /// <returns>Data file Id assigned to passed file.</returns>
        string SaveBinaryData(Stream stream, string mimeType);

        /// <summary>
        /// Stores a stream of binary data and associates it with the current document so it will be stored 
        /// when the Document is committed to the Repository.
        /// </summary>
        /// <param name="stream">The binary data stream</param>
        /// <param name="mimeType">The stream's MIME type. If none is given, it will be based on the 
        /// source file type specified when the session was created.</param>
        /// <param name="includeImageInfo">Returns the server side file path of the thumbnail</param>
        /// <returns>A object of type 'ImageIdentifier'.</returns>
        ImageIdentifier SaveBinaryDataAndThumbnail(Stream stream, string mimeType, bool includeImageInfo = false);

        /// <summary>
        /// Chunks are keyed by chunkId, and each one carries its own chunkIndex.
        /// </summary>
        int GetImageChunkCount(string chunkId);
        /// <summary>
        /// Following the usual .NET buffer convention, only count bytes of buffer starting at
        /// offset belong to the chunk. For example, with an 8192-byte buffer, offset 0 and count
        /// 5000, only 5000 bytes are stored.
        /// </summary>
        void StoreImageChunk(string chunkId, int chunkIndex, byte[] buffer, int offset, int count);
        /// <summary>
        /// Returns a string id, like SaveBinaryData.
        /// </summary>
        string CommitImageChunks(string chunkId, string mimeType);
        /// <summary>
        /// Returns an ImageIdentifier, like SaveBinaryDataAndThumbnail. includeImageInfo likewise
        /// defaults to false.
        /// </summary>
        ImageIdentifier CommitImageChunksAndThumbnail(string chunkId, string mimeType, bool includeImageInfo = false);

        /// <summary>
        /// A public method that converts an image stream to a new mime type and/or size.
        /// If you pass in 'null' for the mime type, it will use the stream's current mimetype.
        /// </summary>
        /// <param name="stream">The stream you wish to convert.</param>
        /// <param name="mimeType">The new ImageMIME type you want the stream to be.  Use a null to use the current stream type.</param>
        /// <param name="tiffIfNoMimeType">If the mime type is not given, will set it using the mime type in the stream. If this flag is still false and the mime type is not given, it will automatically use a tiff.</param>
        /// <param name="pixelFormat">Used to control the output format (ARGB/Gray/Binary/Indixed). Null or unset = no change. Ignored if mimeType is not image/tiff.</param>
        /// <returns>A new stream containing the newly converted image.  
        /// The mime type returned is the 'mimeType' parameter.  If the returned stream has a size of 0, it means there was an empty image
        /// in the original stream, and the new stream is empty as well.</returns>
        Stream ConvertImage(Stream stream, string mimeType = null, bool tiffIfNoMimeType = false, Size? size = null, ImagePixelFormat? pixelFormat = null);
    }
}
