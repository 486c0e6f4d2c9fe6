/*
 * Declares a WCF service contract for runtime work on capture batches: storing page images and
 * binary data, building them up from chunks, reading back images, renditions, words and documents,
 * editing pages, redactions and sticky notes, and saving folder hierarchies. Only
 * RemoveSessionOrphans takes a session id. The other operations take ids of documents, pages,
 * images, chunk groups or batches, or the folder and page objects themselves. Large payloads
 * travel either whole, as byte arrays or base64 strings, or in indexed chunks under a shared id.
 * Every operation except SynchronizeFolderAfterReplacePages names CustomExceptionDetail as its
 * fault contract.
 */
using DalsaTix.Core.Model.Capture;
using DalsaTix.Integration.Common.ErrorHandling;
using Galtarix.CEBPM.ThinClient.DocumentServices;
using Galtarix.CEBPM.ThinClient.DocumentServices.Session;
using Galtarix.TaldeRo.DocumentServices.Api;
using Galtarix.TaldeRo.DocumentServices.Api.Structures;
using System.Collections.Generic;
using System.IO;
using System.ServiceModel;
using Word = Galtarix.CEBPM.ThinClient.DocumentServices.Word;
using ImageIdentifier = Galtarix.CEBPM.ThinClient.DocumentServices.ImageIdentifier;
using Page = Galtarix.CEBPM.ThinClient.DocumentServices.Page;
using Folder = Galtarix.CEBPM.ThinClient.DocumentServices.Folder;
using DocumentType = DalsaTix.Core.Model.Capture.DocumentType;

namespace DalsaTix.Core.Model.Interfaces.Services
{
	/// <summary>
	/// MemoryStream is registered as a known type, so the serializer accepts a MemoryStream where
	/// an operation declares Stream.
	/// </summary>
	[ServiceKnownType(typeof(MemoryStream))]
	[ServiceContract]
	public interface ICaptureRuntimeRestService
	{
		[OperationContract, FaultContract(typeof(CustomExceptionDetail))]
		void SavePageImageMapping(string originalImageRendition, string json);

		[OperationContract, FaultContract(typeof(CustomExceptionDetail))]
		BatchEditResults ReplacePage(string documentId, Page page, int replaceIndex);

		/// <summary>
		/// This is the one operation without a fault contract, so its failures do not arrive as a
		/// typed CustomExceptionDetail fault.
		/// </summary>
		[OperationContract]
		Folder SynchronizeFolderAfterReplacePages(Folder folder, string documentId, IList<int> pagesIndexesToDelete);

		[OperationContract, FaultContract(typeof(CustomExceptionDetail))]
		SessionInitResult ResumeBatch(string oldBatchId);

		[OperationContract, FaultContract(typeof(CustomExceptionDetail))]
		Folder SaveFolderHierarchy(Folder folder);
		
		/// <summary>
		/// Only the shared chunkGroupId ties chunks stored here to a later MergeChunks call, which
		/// also supplies the mime type. The contract itself imposes no order of calls.
		/// </summary>
		[OperationContract, FaultContract(typeof(CustomExceptionDetail))]
		void StoreChunk(string chunkGroupId, int chunkIndex, byte[] data, int offset, int length);
		
		[OperationContract, FaultContract(typeof(CustomExceptionDetail))]
		string MergeChunks(string chunkGroupId, string mimeType);
		
		[OperationContract, FaultContract(typeof(CustomExceptionDetail))]
		string StoreBinaryData(byte[] data, string mimeType, int offset, int length);
		
		[OperationContract, FaultContract(typeof(CustomExceptionDetail))]
		void SaveBinaryMappings(string objectId, bool isFolder, string json, string originalImageRendition);
		
		[OperationContract, FaultContract(typeof(CustomExceptionDetail))]
		void RemoveSessionOrphans(string sessionId);
		
		[OperationContract, FaultContract(typeof(CustomExceptionDetail))]
		ImageIdentifier SavePageImages(string base64Image, string base64Thumbnail, string base64OriginalImage, string mimeType);
		
		[OperationContract, FaultContract(typeof(CustomExceptionDetail))]
		Galtarix.CEBPM.ThinClient.DocumentServices.Document ApplyPermanentRedactions(string docId, IList<PageRectangleData> redactions);

		[OperationContract, FaultContract(typeof(CustomExceptionDetail))]
		ImageIdentifier SaveBase64Data(string base64Data, string mimeType, bool isDocumentSourceFile);
		
		/// <summary>
		/// This is the base64 counterpart of StoreChunk. Chunks are keyed by imageId and
		/// chunkIndex, and a CommitImageChunks call with the same imageId returns the
		/// ImageIdentifier.
		/// </summary>
		[OperationContract, FaultContract(typeof(CustomExceptionDetail))]
		void SaveBase64Chunk(string imageId, int chunkIndex, string base64Chunk);
		
		[OperationContract, FaultContract(typeof(CustomExceptionDetail))]
		ImageIdentifier CommitImageChunks(string imageId, string mimeType);
		
		/// <summary>
		/// The snippet is given as integer x, y, width and height, and the contract fixes neither
		/// their units nor their origin.
		/// </summary>
		[OperationContract, FaultContract(typeof(CustomExceptionDetail))]
		string GetPageImageSnippetAsBase64(string documentId, string pageId, string renditionName, int snippetX, int snippetY, int snippetWidth, int snippetHeight);
		
		[OperationContract, FaultContract(typeof(CustomExceptionDetail))]
		DocumentSourceFile GetDocumentSource(string documentId, string sourceFileId, bool download);
		
		/// <summary>
		/// Pages are named here in one string whose format the contract does not fix, while
		/// GetPageAsImage takes a single int index.
		/// </summary>
		[OperationContract, FaultContract(typeof(CustomExceptionDetail))]
		Stream GetDocumentPagesAsImage(string documentId, string renditionName, string listOfPages, bool includeAnnotations, string fileType);
		
		[OperationContract, FaultContract(typeof(CustomExceptionDetail))]
		Stream GetPageAsImage(string documentId, string renditionName, int pageIndex, bool includeAnnotations, string fileType, AutoRotationType rotationType);
		
		[OperationContract, FaultContract(typeof(CustomExceptionDetail))]
		DocumentImage GetThumbnail(string pageImageId, string thumbnailId, int desiredWidth, int desiredHeight, string desiredFormat);
		
		[OperationContract, FaultContract(typeof(CustomExceptionDetail))]
		DocumentImage GetImage(string imageId, int desiredWidth, int desiredHeight, string desiredFormat);
		
		[OperationContract, FaultContract(typeof(CustomExceptionDetail))]
		DocumentImage GetPageRendition(string docId, string pageId, string imageId, string renditionImageId, string renditionName, string desiredFormat);
		
		[OperationContract, FaultContract(typeof(CustomExceptionDetail))]
		IList<Page> GetDocumentRenditionsInfo(string docId);
		
		[OperationContract, FaultContract(typeof(CustomExceptionDetail))]
		StickyNote CreateStickyNote(string docId, string pageId, StickyNote stickyNote);
		
		[OperationContract, FaultContract(typeof(CustomExceptionDetail))]
		StickyNote SaveStickyNote(string docId, string pageId, int stickyNoteIndex, StickyNote stickyNote);
		
		/// <summary>
		/// This returns a bool rather than the note, unlike the create and save operations, which
		/// return the resulting StickyNote.
		/// </summary>
		[OperationContract, FaultContract(typeof(CustomExceptionDetail))]
		bool DeleteStickyNote(string docId, string pageId, int stickyNoteIndex);
		
		[OperationContract, FaultContract(typeof(CustomExceptionDetail))]
		DocumentDataContainer GetDocument(string docId);
		
		[OperationContract, FaultContract(typeof(CustomExceptionDetail))]
		IList<Word> GetWords(string docId, int pageIndex, string wordsId);
		
		[OperationContract, FaultContract(typeof(CustomExceptionDetail))]
		BatchChanges GetBatchChanges(Folder folder, bool fullBatchUpdate);
		
		[OperationContract, FaultContract(typeof(CustomExceptionDetail))]
		DocumentType GetDocumentType(DocumentTypeIdentity docTypeId);
		
		[OperationContract, FaultContract(typeof(CustomExceptionDetail))]
		void UpdateStationId(string stationId);
		
		[OperationContract, FaultContract(typeof(CustomExceptionDetail))]
		void RemoveAbandonedBatchSession(string batchId);
	}
}
