/*
 * Exposes thin-client web operations that edit, upload, merge and download scanned documents, each
 * checking a thin-client permission before touching data. Pages are loaded through DAOs, and their
 * image files live in a blob store. Rotate, redact and annotate all follow the same route: write
 * the edited image to a temporary blob, rebuild the preview and thumbnail from that temporary
 * blob, delete the processed blob, then move the temporary file onto the processed file's path.
 * Upload and download return JSON or PDF streams rather than typed responses, so errors are
 * serialized into the stream with an HTML content type.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.InteropServices;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.ServiceModel.Web;
using System.Text;
using Galtarix.Common.ImageProcessing;
using Galtarix.Common.ImageProcessing.PDF;
using Galtarix.Common.Logging;
using Galtarix.Common.Utils.Json;
using Galtarix.DORDALIX.DataManager;
using Galtarix.DORDALIX.DataManager.Coordinator;
using Galtarix.DORDALIX.DataManager.Interfaces;
using Galtarix.DORDALIX.DataModel.Common.Document;
using Galtarix.DORDALIX.DataModel.Common.Setup;
using Galtarix.DORDALIX.DataModel.Helpers;
using Galtarix.DORDALIX.DataModel.WCF.Administrative;
using Galtarix.DORDALIX.DataModel.WCF.Client;
using Galtarix.DORDALIX.DataModel.WCF.Content;
using Galtarix.DORDALIX.DataModel.WCF.Thinclient;
using Galtarix.DORDALIX.Destinations.Coordinator;
using Galtarix.Common.Destinations.GaltarixCapture;
using Galtarix.DORDALIX.DataStorage;
using Galtarix.DORDALIX.DataStorage.Settings;
using Galtarix.DORDALIX.DataModel.Common.Process;
using Galtarix.DORDALIX.Queue;
using Galtarix.DORDALIX.Security;
using Galtarix.DORDALIX.Services.Contracts.ThinClient;
using Galtarix.DORDALIX.Services.Implementation.Administrative.Helpers;
using Galtarix.DORDALIX.Services.Implementation.Content;
using Galtarix.DORDALIX.Services.Implementation.Helper;
using Galtarix.DORDALIX.Services.Implementation.ThinClient.Helpers;
using Galtarix.DORDALIX.Utils;
using Galtarix.DORDALIX.Utils.IO;
using Galtarix.Common.DataStorage;
using Galtarix.Common.Destinations;
using Galtarix.DORDALIX.Services.Implementation.Resources;

namespace Galtarix.DORDALIX.Services.Implementation.ThinClient
{
	[ServiceBehavior(Name = "DocumentService", Namespace = "http://www.galtarix.com/DORDALIX/")]
	[AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
	public class DocumentService : RestHtmlServiceBase, IDocumentService
    {
        /// <summary>
        /// Used only by GetEDoc to trace the remote content it fetches and returns.
        /// </summary>
        private static readonly IGaltarixLogger Logger = GaltarixLogger.GetLoggerFor(typeof(DocumentService));

		/// <summary>
		/// Compared against the lowercased request rotation in mapRotation.
		/// </summary>
		private const string RotateClockwise = "clockwise";
		private const string RotateCounterClockwise = "counterclockwise";
		/// <summary>
		/// Suffix appended to the processed blob's resource identifier to name the temporary
		/// redacted output before it replaces the original.
		/// </summary>
		private const string RedactTemp = ".redact_temp";
		/// <summary>
		/// Compared against the uppercased request colour in RedactPage, and case-insensitively
		/// when choosing which redaction permission is required.
		/// </summary>
		private const string ColorWhite = "WHITE";
		private const string ColorBlack = "BLACK";
        /// <summary>
        /// Extension passed to GetContentType when the remote eDoc reports no file extension.
        /// </summary>
        private const string DefaultContentType = ".bin";

		/// <summary>
		/// Deletion is only scheduled on the queue, and "success" is returned once it is queued,
		/// not after the page is actually removed.
		/// </summary>
		public GenericResponse DeletePage(string sessionID, string pageID)
		{
			//check permission on Delete Page
			if (!ThinClientPermissionsCheck.HasPermission(ThinClientPermission.DeletePage))
			{
				return new GenericResponse { ErrorCode = -1, ErrorMessage = ThinClientResources.Permissions_Insufficient_Page_Delete };
			}

			// The page is fetched and handed to the scheduler without a null check on the result.
			var pageDao = DAOClassFactory.DefaultClassFactory.GetPageDAO();
			var item = pageDao.Get(pageID);
			QueueScheduler.Instance.SchedulePageDeletion(item, true);
			return new GenericResponse() { resultString = "success" };
		}

		public GenericResponse SplitPages(string sessionID, PageSplitRequest pageSplitRequest)
		{
			//check permission on Document Split
			if (!ThinClientPermissionsCheck.HasPermission(ThinClientPermission.DocumentSplit))
			{
					return new GenericResponse { ErrorCode = -1, ErrorMessage = ThinClientResources.Permissions_Insufficient_Document_Split };
			}

			// The helper's result counts as success whenever it is non-null; its contents are not
			// inspected.
			if (ThinclientPageHelper.SplitPages(pageSplitRequest) != null)
			{
				return new GenericResponse() {resultString = "success" };
			}

			return new GenericResponse() {resultString = "failed" };
		}

	    public GenericResponse OrderPages(string sessionID, PageOrderRequest pageOrderRequest)
	    {
			//check permission on Page reordering
			if (!ThinClientPermissionsCheck.HasPermission(ThinClientPermission.PageReorder))
			{
				return new GenericResponse { ErrorCode = -1, ErrorMessage = ThinClientResources.Permissions_Insufficient_Page_Reorder };
			}

	        var pageDao = DAOClassFactory.DefaultClassFactory.GetPageDAO();
	        // Only pages already in the collection are renumbered; IDs in the request that match
	        // no page are ignored.
	        var pages = pageDao.GetPagesByCollectionID(new Guid(pageOrderRequest.PageCollectionID));

	        //Now we basically have a list of pages and the existing ordinals.
	        //Simplified algorithm: go through each of the pages, look up its place in the pageOrderList to arrive at the new ordinal.
	        foreach (var page in pages)
	        {
				// FindIndex returns -1 for an ID missing from the list, which gives 0 and skips
				// the page. For example, with list [B, A], page A has index 1 and gets ordinal 2.
				var newordinal = pageOrderRequest.PageOrderList.FindIndex(s => s == page.GlobalID.ToString()) + 1;
	            // Pages whose position is unchanged are not written back, so only moved pages cost
	            // an update.
	            if (newordinal > 0 && newordinal != page.Ordinal)
	            {
	                page.Ordinal = newordinal;
	                pageDao.Update(page);
	            }
	        }
	        return new GenericResponse() {resultString = "success" };
	    }


		/// <summary>
		/// The multipart body carries the file plus optional form values. The result is always a
		/// JSON stream, either a ContentTransaction describing the created pages or a
		/// GenericResponse error.
		/// </summary>
		public Stream UploadFile(Stream fileContents)
		{			
#region try
            try
			{
				// Stays true throughout, so every page created here takes the first audit branch
				// in the loop below.
				bool isScan = true;
				using (var multipartRequestParser = new MultipartRequestParser())
				{
				// The parser is given the raw incoming request so it can read the multipart
				// boundary before parsing the body.
				multipartRequestParser.ParseMultiPartRequest(WebOperationContext.Current.IncomingRequest, fileContents);

				// Every form value is optional at lookup time: TryGetValue leaves the variable
				// null when the field is absent, and later code checks for null before using most
				// of them.
				MultipartRequestParameter transactionId;
				multipartRequestParser.RequestParameters.TryGetValue("transactionID", out transactionId);
				MultipartRequestParameter buttonId;
				multipartRequestParser.RequestParameters.TryGetValue("buttonID", out buttonId);
				MultipartRequestParameter buttonContext;
				multipartRequestParser.RequestParameters.TryGetValue("buttonContext", out buttonContext);
				MultipartRequestParameter sessionIdParam;
				multipartRequestParser.RequestParameters.TryGetValue("sessionID", out sessionIdParam);
				MultipartRequestParameter pageIndex;
				multipartRequestParser.RequestParameters.TryGetValue("pageIndex", out pageIndex);
				MultipartRequestParameter KCPntype;
				multipartRequestParser.RequestParameters.TryGetValue("IndexFields", out KCPntype);
			
				ClientButton clientButton = null; 

				// A button is built only when both ID and context are present and non-empty. A
				// non-numeric context makes Convert.ToInt32 throw, and the outer catch turns that
				// into an error response.
				if (buttonId != null && buttonContext != null && buttonId.Value.Length > 0 && buttonContext.Value.Length > 0)
				{
					clientButton = new ClientButton
					{
						ButtonID = buttonId.Value,
						ButtonContext = Convert.ToInt32(buttonContext.Value)
					};
				}

				MultipartRequestParameter fileName;
				multipartRequestParser.RequestParameters.TryGetValue("Filedata", out fileName);
                // The Filedata value is treated as a file path. It supplies the extension, the
                // display name and the file opened for the compression check and for persisting.
                var fileExtention = Path.GetExtension(fileName.Value);
				// The stored name is a fresh GUID plus the original extension, so repeated uploads
				// of the same file never collide in the images folder.
				var remoteFileName = Guid.NewGuid() + fileExtention;

                var enableRestrictFileUploadsExtensions = SettingsManager.Instance.DordalixSystem.EnableRestrictFileUploadExtensions;
                var enableRestrictFileUploadCompressionType = SettingsManager.Instance.DordalixSystem.EnableRestrictFileUploadCompressionType;
                var restrictedFileUploadExtensions = SettingsManager.Instance.DordalixSystem.RestrictedFileUploadExtensions;
                var restrictedFileUploadCompressionTypes = SettingsManager.Instance.DordalixSystem.RestrictedFileUploadCompressionTypes;

                // When enabled, the extension without its dot must match a configured entry,
                // compared trimmed and case-insensitively. For example, ".TIF" becomes "TIF" and
                // matches an entry of " tif ".
                if (enableRestrictFileUploadsExtensions && 
                    !restrictedFileUploadExtensions.Any(e => fileExtention.Trim('.').Equals(e.Trim(), StringComparison.OrdinalIgnoreCase)))
                { 
                    throw new Exception(ThinClientResources.Error_Restricted_FileFormat_Or_CompressionType);
                }

                // Only files whose TIFF compression tag can be read are checked. A known
                // compression is accepted only if it appears in the configured list and is not
                // CCITT3; unknown compression passes untouched.
                if (enableRestrictFileUploadCompressionType)
                {
                    var tagInfo = new ImageTagInfo();
                    // Opened with shared read, so the file can be opened again later for
                    // persisting.
                    using (var inputFile = new FileStream(fileName.Value, FileMode.Open, FileAccess.Read, FileShare.Read))
                    {
                        TiffCompressionTag compressionType = tagInfo.GetTiffCompression(inputFile);
                        if(TiffCompressionTag.COMPRESSION_UNKNOWN != compressionType)
                        {
                             bool isRestrictedCompressionType = restrictedFileUploadCompressionTypes.Any(tiffCompression => tiffCompression.Trim().Equals(compressionType.ToString(), StringComparison.OrdinalIgnoreCase));
                            if (TiffCompressionTag.COMPRESSION_CCITT3 == compressionType || !isRestrictedCompressionType)
                            {
                                throw new Exception(ThinClientResources.Error_Restricted_FileFormat_Or_CompressionType);
                            }
                        }
                    }
                }

				// Page Collection gets created under the transaction, which can be retrieved.
				var pageCollectionDao = DAOClassFactory.DefaultClassFactory.GetPageCollectionDAO();
				PageCollection pageCollection = null;
				// A null transaction here means a new job will be created; a found one means the
				// upload adds pages to an existing job.
				var transaction = default(Transaction);
				var transactionDao = DAOClassFactory.DefaultClassFactory.GetTransactionDAO();

				// Try to get the existing transaction using the transaction ID.
				if (transactionId != null && transactionId.Value.Length > 0)
				{
					transaction = transactionDao.GetTransactionByUniqueID(transactionId.Value);
				}

				// Creating a job needs the document-upload permission, while adding to an existing
				// job needs the page-upload permission. The two checks are on separate branches.
				if (transaction == null)
				{
					// Check that the user has permissions to create a document.
					if (!ThinClientPermissionsCheck.HasPermission(ThinClientPermission.DocumentUpload))
					{
						var errorResponse = new GenericResponse
						{
							ErrorCode = -1,
							ErrorMessage = ThinClientResources.Permissions_Insufficient_Document_Upload
						};

						// The error is serialized into a fresh stream and rewound so the caller
						// reads it from the start.
						var stream = new MemoryStream();
						JsonSerializerUtil.ToJsonDataContract(errorResponse, stream);
						stream.Position = 0;

						SetContentType("text/html"); // IE needs this

						return stream;
					}

					// If it's not already there then create a new job for it.
					var trans = new List<string>();
					// The uploading user is recorded as the only associated user of the new job.
					trans.Add(DordalixSession.CurrentSession.CurrentUserIdentity);

					transaction = transactionDao.CreateNewModelObject();
					transaction.UniqueID = Guid.NewGuid().ToString();
					transaction.State = StatusType.Active;
					transaction.AssociatedUsers = trans;

					if (clientButton != null)
					{
						// The job's destination comes from the button. With no button,
						// DestinationID is left as the model object's default.
						transaction.DestinationID = DestinationServiceHelper.GetDestination(clientButton).GlobalID;

						// The destination assigned to the job comes from the button found by the code above. If the button context is shortcut mode
						// then the destination ID is retrieved from the shortcut.
						if (clientButton.ButtonContext == 1)
						{
							transaction.ShortcutID = DestinationServiceHelper.GetShortcutID(clientButton);
						}
					}

				    // Builds a default name from the client host, or its IP address if the host
				    // name is empty, plus the file name. For example, host "scan01" and file
				    // "C:\tmp\a.tif" give "scan01-a.tif"; with neither host nor IP, the name is
				    // just "a.tif".
				    if (string.IsNullOrEmpty(transaction.Name))
				    {
				        var host = DordalixSession.CurrentSession.RemoteHostName;
				        if (string.IsNullOrEmpty(host))
				        {
				            host = DordalixSession.CurrentSession.RemoteIPAddress;
				        }

				        string filename;
				        if (string.IsNullOrEmpty(host))
				        {
				            filename = Path.GetFileName(fileName.Value);
				        }
				        else
				        {
				            filename = host + "-" + Path.GetFileName(fileName.Value);
				        }
				        transaction.Name = filename;
				    }

				    // Inserted before any document is created, because the new document references
				    // this transaction.
				    transaction = transactionDao.Insert(transaction);

				}
                else
                {
                    // Check that the user has permissions to modify an existing document (upload must target existing document).
                    if (!ThinClientPermissionsCheck.HasPermission(ThinClientPermission.PageUpload))
                    {
                        var errorResponse = new GenericResponse
                        {
                            ErrorCode = -1,
                            ErrorMessage = ThinClientResources.Permissions_Insufficient_Page_Upload
                        };

                        var stream = new MemoryStream();
                        JsonSerializerUtil.ToJsonDataContract(errorResponse, stream);
                        stream.Position = 0;
                        SetContentType("text/html"); // IE needs this
                        return stream;
                    }
                    else
                    {
                        if (transaction.Documents != null && transaction.Documents.Count > 0)
                        {
                            // An existing job always receives pages into its first document; any
                            // later documents are never targeted by an upload.
                            pageCollection = transaction.Documents[0];
                        }
                    }
                }

				// Create a new document in the job if we haven't used up the first document already.
				if (pageCollection == null)
				{
					// Runs both for a brand-new job and for an existing job that has no documents
					// yet.
					pageCollection = pageCollectionDao.CreateNewModelObject();
					pageCollection.GlobalID = Guid.NewGuid();
					pageCollection.Name = transaction.Name;
					pageCollection.Transaction = transaction;
					pageCollection = pageCollectionDao.Insert(pageCollection);
                    // An empty page list is set after insert so the index-field step below can
                    // copy it without a null check.
                    pageCollection.Pages = new List<Page>();

					// Report new document created only
					var operationAudit = Reporting.RPReporting.Reporting.CreateOperationAudit();
					operationAudit.CreateDocument(pageCollection);
				}

                // The file is stored under the document's images resource folder using the
                // GUID-based name.
                var destinationFilePath = Path.Combine(DordalixPathUtil.GetImagesResourceIdentifier(pageCollection.GlobalID.ToString()), remoteFileName);

                string persistedFile = null;
                using (var inputStream = new FileStream(fileName.Value, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                     // PersistImage returns the stored location, which is what PageCreator
                     // receives, not the uploaded path.
                     persistedFile = SharedServices.PersistImage(destinationFilePath, inputStream);
                }
                
				ContentTransaction newContentTransaction = new ContentTransaction()
				{
					ID = transaction.UniqueID,
					Documents = new List<ContentDocument>(),
					DateCreated = transaction.Created
				};

				ContentDocument contentDocument = new ContentDocument()
				{
					ID = pageCollection.GlobalID.ToString(),
					Name = pageCollection.Name,
					Pages = new List<ContentPage>()
				};

				// Once we've persisted the image, we need to run it through a queue.
                var locPageNumber = pageCollection.GetNextOrdinal();

                if ((pageIndex != null) && (pageIndex.Value.Length > 0))
                {
                    int parsedPageNumber;
                    if (int.TryParse(pageIndex.Value, out parsedPageNumber))
                    {
                        locPageNumber = parsedPageNumber;
                    }
                }
				PageCreator pageCreator = new PageCreator();
				// A single file may yield several pages (for example a multipage TIFF), and each
				// one is audited and echoed back in the response.
				var pages = pageCreator.CreatePages(pageCollection, false, persistedFile, true, locPageNumber);
				foreach (Page page in pages)
				{
					// Report Audit Data for page data only
					var operationAudit = Reporting.RPReporting.Reporting.CreateOperationAudit();
					if (isScan)
					{
						operationAudit.ImportPage(page);
					}
					else
					{
						operationAudit.ScanPage(page);
					}

					// The response lists only the pages created by this upload, not the document's
					// earlier pages.
					ContentPage contentPage = new ContentPage()
					{
						ID = page.GlobalID.ToString(),
						File = page.OriginalFile,
						eDoc = PageCreator.IsPageEDoc(page),
						Ordinal = page.Ordinal
					};

					contentDocument.Pages.Add(contentPage);
				}

				contentDocument.PageCount = contentDocument.Pages.Count;
				newContentTransaction.Documents.Add(contentDocument);

				// Index fields are processed only when the form supplied them, the client is not
				// local, and the capture component is installed. Even then, only the button's
				// destination of one specific unique type name is handled.
				if (KCPntype != null)
				{
					if (!DordalixEnvironment.IsLocalClient && CaptureEnvironment.IsCaptureInstalled)
					{
						// Getting KC Pntype configuration
                        var destination = DestinationServiceHelper.GetDestination(clientButton);
                        if (destination.UniqueTypeName == "{2928510F-A5BD-4919-A840-35E9661E1F63}")
                        {
                            DestinationCoordinator destinationCoordinator = new DestinationCoordinator();
                            // The destination plugin is looked up by its unique type name and cast
                            // to the capture destination type it is known to be.
                            IDestination2 destinationPlugin = destinationCoordinator.AvailableDestinations[destination.UniqueTypeName].InstantiateDestination(null) as IDestination2;
                            GaltarixCaptureDestination kcDestination = (GaltarixCaptureDestination)destinationPlugin;
                            // converting JSON into IList since data contract serializer is not supporting deserialization for IList
                            IList<AdminDestinationField> fieldList = JsonSerializerUtil.FromJsonDataContract<IList<AdminDestinationField>>(KCPntype.Value);
                            var devErrorFields = AdminDestinationFieldHelper.Instance.Convert(fieldList);

                            // Barcodes are read across both the document's existing pages and the
                            // new ones, so index values can come from any page.
                            var localPages = new List<Page>(pageCollection.Pages);
                            localPages.AddRange(pages);
                            var allBarcodes = kcDestination.GetPageLevelBarcodes(localPages, devErrorFields);

                            kcDestination.PerformPageLevelBarcodes(devErrorFields, allBarcodes);
                            // The fields filled in from page barcodes are converted back and
                            // returned to the client with the transaction.
                            newContentTransaction.IndexFields = AdminDestinationFieldHelper.Instance.Convert(devErrorFields);
                        }
					}
				}

				// Serialized into a rewound memory stream. The HTML content type is set because
				// the response is read as text by the browser upload path.
				var memoryStream = new MemoryStream();
				JsonSerializerUtil.ToJsonDataContract(newContentTransaction, memoryStream);
				memoryStream.Position = 0;
				SetContentType("text/html"); // IE needs this
				return memoryStream;
				}
			}
			catch (Exception ex)
			{
				// Any failure in the upload, including validation failures thrown above, reaches
				// the client as ErrorCode -1 with the exception message.
				var response = new GenericResponse {ErrorCode = -1, ErrorMessage = ex.Message};

				var memoryStream = new MemoryStream();
				JsonSerializerUtil.ToJsonDataContract(response, memoryStream);
				memoryStream.Position = 0;
				SetContentType("text/html"); // IE needs this
				return memoryStream;
			}

#endregion
        }


		// Rotation is counter-clockwise in the ImageRotator and clockwise in the UI so map them appropriately
		private ImageRotator.Rotation mapRotation(string rotation)
		{
			// Any other value maps to NONE, including an unknown or differently spelled direction.
			// For example, "Clockwise" lowercases to a match and yields QUADRANT1, while "flip"
			// yields NONE.
			if (rotation.ToLower() == RotateClockwise)
			{
				return ImageRotator.Rotation.QUADRANT1;
			}
			else if (rotation.ToLower() == RotateCounterClockwise)
			{
				return ImageRotator.Rotation.QUADRANT3;
			}
			else
			{
				return ImageRotator.Rotation.NONE;
			}
		}

		public GenericResponse RotatePage(string sessionID, PageRotateRequest request)
		{
			//check permission on Rotate Page
			if (!ThinClientPermissionsCheck.HasPermission(ThinClientPermission.PageRotate))
			{
				return new GenericResponse { ErrorCode = -1, ErrorMessage = ThinClientResources.Permissions_Insufficient_Page_Rotate };
			}

			// A NONE result is reported as error code 1 before any page lookup.
			var rotation = mapRotation(request.Rotation);

			if (rotation != ImageRotator.Rotation.NONE)
			{
				// Get the page
				var pageDAO = DAOClassFactory.DefaultClassFactory.GetPageDAO();
				var page = pageDAO.Get(request.PageID);

				// A missing page still returns ErrorCode 0, so the client cannot tell it apart
				// from a successful rotation.
				if (page != null)
				{
					var blobStore = BlobStoreFactory.CreateBlobStore();

					RotatePage(blobStore, page, rotation);
				}
			}
			else
			{
				return new GenericResponse { ErrorCode = 1, ErrorMessage = ThinClientResources.RotatPage_Error };
			}

			return new GenericResponse { ErrorCode = 0 };
		}

		/// <summary>
		/// Does nothing, including no audit, when the processed blob is absent from this server's
		/// store.
		/// </summary>
		private void RotatePage(IBlobStore blobStore, Page page, ImageRotator.Rotation rotation)
		{
			var processedFile = page.ProcessedFile;

			// Check the file exists on this server. Otherwise return
			if (blobStore.BlobExists(processedFile))
			{
				// The processed blob's local path is captured before deletion so the rotated file
				// can be moved into the same place.
				var path = blobStore.GetBlobStorePath(processedFile);
				string localPath;

				// The temporary output sits at the same location with a ".rotate_temp" suffix, so
				// it lands on the same store as the processed file.
				using (var inputHandle = blobStore.ReadBlob(processedFile))
				using (var outputHandle = blobStore.StoreBlob(inputHandle.BlobIdentifier.Location, inputHandle.BlobIdentifier.ResourceIdentifier + ".rotate_temp"))
				{
					var imageRotator = new ImageRotator();
					imageRotator.Rotate(inputHandle.Stream, outputHandle.Stream, rotation);

					localPath = blobStore.GetBlobStorePath(outputHandle.BlobIdentifier.BlobIdentifier);

					// Previews are rebuilt from the still-open output handle, whose stream holds
					// the rotated image.
					UpdatePageImages(blobStore, page, outputHandle);
				}

				// The original is deleted before the move because File.Move fails when the
				// destination file already exists.
				blobStore.DeleteBlob(processedFile);

				// Runs after the using block so both handles are released and the temporary file
				// can be moved.
				File.Move(localPath, path);

				// Add audit record.
				var operationAudit = Reporting.RPReporting.Reporting.CreateOperationAudit();
				operationAudit.RotatePage(page);
			}
		}

		public GenericResponse RedactPage(string sessionID, PageRedactRequest request)
		{
			//check permission on Page Redacting

		    var permission = ThinClientPermission.PageRedactBlack;
		    // Black is the default requirement; any colour other than white, including an
		    // unrecognized one, needs the black-redaction permission.
		    var errorMessage = ThinClientResources.Permissions_Insufficient_Page_Readact_Black;

		    if (request.Color.Equals(ColorWhite, StringComparison.InvariantCultureIgnoreCase))
		    {
		        permission = ThinClientPermission.PageRedactWhite;
                errorMessage = ThinClientResources.Permissions_Insufficient_Page_Redact_White;
		    }

            if (!ThinClientPermissionsCheck.HasPermission(permission))
            {
                return new GenericResponse { ErrorCode = -1, ErrorMessage = errorMessage };
            }

            // Get the page
			var pageDAO = DAOClassFactory.DefaultClassFactory.GetPageDAO();
			// As with rotation, a missing page still returns ErrorCode 0.
			var page = pageDAO.Get(request.PageID);

			if (page != null)
			{
				var blobStore = BlobStoreFactory.CreateBlobStore();

				RedactPage(blobStore, page, request);
			}

			return new GenericResponse { ErrorCode = 0 };
		}

		private void RedactPage(IBlobStore blobStore, Page page, PageRedactRequest redactRequest)
		{
			var processedFile = page.ProcessedFile;

			// Check the file exists on this server. Otherwise return
			if (blobStore.BlobExists(processedFile))
			{
				// Colour values other than WHITE or BLACK, compared uppercase, keep Transparent,
				// which the redactor uses as a crop.
				var color = Color.Transparent; // Default color is to crop

				if (redactRequest.Color.ToUpper() == ColorWhite)
				{
					color = Color.White;
				}
				else if (redactRequest.Color.ToUpper() == ColorBlack)
				{
					color = Color.Black;
				}

				var path = blobStore.GetBlobStorePath(processedFile);
				string localPath;

				using (var inputHandle = blobStore.ReadBlob(processedFile))
				using (var outputHandle = blobStore.StoreBlob(inputHandle.BlobIdentifier.Location, inputHandle.BlobIdentifier.ResourceIdentifier + RedactTemp))
				{
					var imageRedactor = new ImageRedactor();
					// The rectangle from the request is passed through as given; this method
					// applies no range check to it.
					imageRedactor.RedactImage(inputHandle.Stream, outputHandle.Stream, color, redactRequest.Left, redactRequest.Top, redactRequest.Width, redactRequest.Height);

					localPath = blobStore.GetBlobStorePath(outputHandle.BlobIdentifier.BlobIdentifier);
					// Preview and thumbnail are regenerated from the redacted output while its
					// handle is still open.
					UpdatePageImages(blobStore, page, outputHandle);
				}

				// Same order as rotation: delete the processed blob, then move the temporary file
				// onto its path.
				blobStore.DeleteBlob(processedFile);

				File.Move(localPath, path);

				// Add audit record.
				var operationAudit = Reporting.RPReporting.Reporting.CreateOperationAudit();
				// The audit records whether this was a black redaction; white and crop are both
				// reported as not black.
				operationAudit.RedactPage(page, color == Color.Black);
			}
		}

		/// <summary>
		/// Update the thumbnail and preview images after a rotation or redaction.
		/// </summary>
		/// <param name="blobStore"></param>
		/// <param name="page"></param>
		/// <param name="outputHandle"></param>
		private static void UpdatePageImages(IBlobStore blobStore, Page page, IBlobHandle outputHandle)
		{
			// Update the preview (updated rotated/redacted file size may get larger than preview max size)
			var inputPath = blobStore.GetBlobStorePath(page.PreviewFile);
			// Holds the local path of each temporary image so it can be moved after its handles
			// are disposed.
			string localPath;

			var imageResizer = new ImageResizer();

			// The temporary blob is named after the existing preview's resource identifier but
			// placed at the edited output's location.
			using (var inputHandle = blobStore.ReadBlob(page.PreviewFile))
			using (var previewHandle = blobStore.StoreBlob(outputHandle.BlobIdentifier.Location, inputHandle.BlobIdentifier.ResourceIdentifier + ".preview_temp"))
			{
			    // Seek to the beginning as the call to StoreBlob above should have
                // moved the file navigator to the end.
			    outputHandle.Stream.Position = 0;
                
				// The preview is regenerated with 0 by 0 size arguments, unlike the fixed 170 by
				// 170 thumbnail below.
				imageResizer.CreateThumbnail(outputHandle.Stream, previewHandle.Stream, 0, 0);

                localPath = blobStore.GetBlobStorePath(previewHandle.BlobIdentifier.BlobIdentifier);
            }

            // The old preview is deleted first so the move onto its path does not collide with an
            // existing file.
            blobStore.DeleteBlob(page.PreviewFile);
            File.Move(localPath, inputPath);

			// inputPath is reused for the thumbnail, so the preview's path must already be
			// consumed by the move above.
			inputPath = blobStore.GetBlobStorePath(page.ThumbnailFile);

			using (var inputHandle = blobStore.ReadBlob(page.ThumbnailFile))
			using (var previewHandle = blobStore.StoreBlob(outputHandle.BlobIdentifier.Location, inputHandle.BlobIdentifier.ResourceIdentifier + ".thumb_temp"))
			{
			    // Seek to the beginning as the call to StoreBlob above should have
			    // moved the file navigator to the end.
                outputHandle.Stream.Position = 0;
                
                // The thumbnail is produced at 170 by 170 from the same edited output, which is
                // rewound again just before.
                imageResizer.CreateThumbnail(outputHandle.Stream, previewHandle.Stream, 170, 170);

                localPath = blobStore.GetBlobStorePath(previewHandle.BlobIdentifier.BlobIdentifier);
            }

            // Same delete-then-move replacement as for the preview.
            blobStore.DeleteBlob(page.ThumbnailFile);
            File.Move(localPath, inputPath);
		}

		public GenericResponse AnnotatePage(string sessionID, PageAnnotateRequest request)
		{
			//check permission on Page Annotiation
			if (!ThinClientPermissionsCheck.HasPermission(ThinClientPermission.PageAnnotate))
			{
				return new GenericResponse { ErrorCode = -1, ErrorMessage = ThinClientResources.Permissions_Insufficient_Page_Annotate };
			}

			// Get the page
			var pageDAO = DAOClassFactory.DefaultClassFactory.GetPageDAO();
			// A missing page still returns ErrorCode 0.
			var page = pageDAO.Get(request.PageID);

			if (page != null)
			{
				var blobStore = BlobStoreFactory.CreateBlobStore();

				AnnotatePage(blobStore, page, request);
			}

			return new GenericResponse { ErrorCode = 0 };
		}

		public GenericResponse SetDocumentAttributes(string sessionID, DocumentAttributesRequest request)
		{
			// ErrorCode 0 means the document was updated; 1 means no document had the given ID.
			var response = new GenericResponse();

			// The name, note and job history updates all happen within one transaction context,
			// which is committed only on the paths that reach Commit.
			using (var transactionContext = TransactionContextFactory.CreateTransactionContext())
			{
				var pageCollectionDao = DAOClassFactory.DefaultClassFactory.GetPageCollectionDAO();
				var pageCollection = pageCollectionDao.Get(request.DocumentID);

				//check permission on Document Edit Note
				if (pageCollection != null && request.Note != pageCollection.Note && !ThinClientPermissionsCheck.HasPermission(ThinClientPermission.DocumentEditNote))
				{
					return new GenericResponse { ErrorCode = -1, ErrorMessage = ThinClientResources.Permissions_Insufficient_Document_EditNote };
				}
				if (pageCollection != null && request.Name != pageCollection.Name && !ThinClientPermissionsCheck.HasPermission(ThinClientPermission.DocumentRename))
				{
					return new GenericResponse { ErrorCode = -1, ErrorMessage = ThinClientResources.Permissions_Insufficient_Document_Rename };
				}

				if (pageCollection != null)
				{
					// Report whether a page was renamed or not
					var isRenamed = pageCollection.Name != request.Name;
                    // Since we are allowing Document Note to have 255Chars, While saving to local folders we are limiting it to 80.
                    //So for loose pages if the Note is > 80 chars, will be return error.
					if (pageCollection.Transaction.ShortcutID != null && request.Note != null && request.Note.Length>80)
					{
					    var errFormType = FormTypeValidation.GetLoosePagesFormTypeOnSetDocumentAttributes(pageCollection.Transaction.ShortcutID);					    
                        if (!string.IsNullOrEmpty(errFormType))
					    {
                            return new GenericResponse { ErrorCode = -1, ErrorMessage = string.Format(ThinClientResources.ErrorMsgValidateLoosePages, errFormType) };
					    }					    
					}
					// Update the job note and name with whatever is in our packet.
					pageCollection.Note = request.Note;
					pageCollection.Name = request.Name;
					// The job's name is kept equal to the document name, and job history is
					// renamed with it.
					pageCollection.Transaction.Name = request.Name;

					var jobHistoryDAO = DAOClassFactory.DefaultClassFactory.GetJobHistoryDAO();
					jobHistoryDAO.UpdateJobName(pageCollection.Transaction.UniqueID, request.Name);

					pageCollectionDao.Update(pageCollection);
					if (isRenamed)
						Reporting.RPReporting.Reporting.CreateOperationAudit().RenameDocument(pageCollection);
					response.ErrorCode = 0;
				}
				else
				{
					response.ErrorCode = 1;
				}
				// Commit runs on both the found and not-found paths; the permission and validation
				// failures return before this line.
				transactionContext.Commit();

				return response;
			}
		}

		public GenericResponse GetDocumentNote(string sessionID, string documentID)
		{
			var response = new GenericResponse();

			var pageCollectionDao = DAOClassFactory.DefaultClassFactory.GetPageCollectionDAO();
			var pageCollection = pageCollectionDao.Get(documentID);

			// A missing document returns ErrorCode 1 with no resultString.
			if (pageCollection != null)
			{
				response.resultString = pageCollection.Note;
				response.ErrorCode = 0;
			}
			else
			{
				response.ErrorCode = 1;
			}

			return response;
		}

		/// <summary>
		/// Same temp-blob replacement pattern as RotatePage, with the note text drawn into the
		/// requested rectangle of the processed image.
		/// </summary>
		private void AnnotatePage(IBlobStore blobStore, Page page, PageAnnotateRequest annotateRequest)
		{
			var processedFile = page.ProcessedFile;

			// Check the file exists on this server. Otherwise return
			if (blobStore.BlobExists(processedFile))
			{
				var path = blobStore.GetBlobStorePath(processedFile);
				string localPath;

				using (var inputHandle = blobStore.ReadBlob(processedFile))
				using (var outputHandle = blobStore.StoreBlob(inputHandle.BlobIdentifier.Location, inputHandle.BlobIdentifier.ResourceIdentifier + ".annotate_temp"))
				{
					var imageAnnotator = new ImageAnnotator();
					imageAnnotator.AnnotateImage(inputHandle.Stream, outputHandle.Stream, annotateRequest.Note, annotateRequest.Left, annotateRequest.Top, annotateRequest.Width, annotateRequest.Height);
					
					localPath = blobStore.GetBlobStorePath(outputHandle.BlobIdentifier.BlobIdentifier);

					// The preview and thumbnail show the annotated image because they are rebuilt
					// from the output stream.
					UpdatePageImages(blobStore, page, outputHandle);
				}

				blobStore.DeleteBlob(processedFile);

				File.Move(localPath, path);

				// Add audit record.
				var operationAudit = Reporting.RPReporting.Reporting.CreateOperationAudit();
				operationAudit.AnnotatePage(page);
			}
		}            
		
		/// <summary>
		/// Returns a PDF of every original page in the job's first document, or a JSON error stream
		/// with an HTML content type.
		/// </summary>
		public Stream Download(string sessionID, string transactionID)
		{
			//check permission on Document Download
			if (!ThinClientPermissionsCheck.HasPermission(ThinClientPermission.DocumentDownload))
			{
				var errorResponse = new GenericResponse { ErrorCode = -1, ErrorMessage = ThinClientResources.Permissions_Insufficient_Document_Download };
				var errorStream = new MemoryStream();
				JsonSerializerUtil.ToJsonDataContract(errorResponse, errorStream);
				errorStream.Position = 0;
				SetContentType("text/html"); //IE needs this

				return errorStream;
			}

			// Get the transaction
			var inputHandles = new List<Stream>();

			
			var blobStore = BlobStoreFactory.CreateBlobStore();

			var transactionDAO = DAOClassFactory.DefaultClassFactory.GetTransactionDAO();
			var transaction = transactionDAO.GetTransactionByUniqueID(transactionID);

			// An unknown job ID yields ErrorCode 1, distinct from the -1 used for a permission
			// failure.
			if (transaction == null)
			{
				var errorResponse = new GenericResponse { ErrorCode = 1 };
				var errorStream = new MemoryStream();
				JsonSerializerUtil.ToJsonDataContract(errorResponse, errorStream);
				errorStream.Position = 0;
				SetContentType("text/html"); //IE needs this

				return errorStream;
			}

			// The PDF is built fully in memory before any of the source files are released.
			Stream stream = new MemoryStream();
			var blobHandles = new List<IBlobHandle>();
			try
			{
				// gather all the pages from the transaction 
				foreach (var p in transaction.Documents[0].Pages)
				{
					var inputHandle = blobStore.ReadBlob(p.OriginalFile);
					blobHandles.Add(inputHandle);
					inputHandles.Add(inputHandle.Stream);
				}

				var pdfGenerator = new ImageOnlyPdfGenerator();
				// The stream list keeps the page order, so the PDF's pages follow the same order.
				pdfGenerator.CreatePdf(inputHandles, stream, false);
			}
			finally
			{
				// The finally block releases every stream and handle opened so far, even when a
				// blob read or PDF generation throws partway.
				foreach (var inputHandle in inputHandles)
				{
					inputHandle.Dispose();
				}

				foreach (var blobHandle in blobHandles)
				{
					blobHandle.Dispose();
				}
			}

			SetContentType("application/pdf");
			WebOperationContext.Current.OutgoingResponse.Headers.Add("Content-Disposition", "attachment; filename=document.pdf");
			// The cookie expires two minutes from now, formatted in RFC 1123 form by the "R"
			// format, and is sent together with the attachment header.
			WebOperationContext.Current.OutgoingResponse.Headers.Add("Set-Cookie: fileDownload=true; path=/; expires=" + DateTime.UtcNow.AddMinutes(2).ToString("R") + ";");
			// Rewound because PdfGenerator left the position at the end of the written data.
			stream.Position = 0;

			return stream;
		}

        public GenericResponse Merge(string sessionID, DocumentMergeRequest request)
        {
			//check permission on Document Merge
			if (!ThinClientPermissionsCheck.HasPermission(ThinClientPermission.DocumentMerge))
			{
				return new GenericResponse { ErrorCode = -1, ErrorMessage = ThinClientResources.Permissions_Insufficient_Document_Merge };
			}
            var transactionDAO = DAOClassFactory.DefaultClassFactory.GetTransactionDAO();
            // The target job is resolved once, and each source is merged into its first document
            // in request order.
            var targetTransaction = transactionDAO.GetTransactionByUniqueID(request.TargetTransactionId);

            foreach (var sourceTransactionId in request.SourceTransactionIds)
            {
                var sourceTransaction = transactionDAO.GetTransactionByUniqueID(sourceTransactionId);
                // Pages are copied before the source is closed, so the source files still exist
                // when CopyPage reads them.
                MergeDocuments(targetTransaction, sourceTransaction);

                var jobHistoryDAO = DAOClassFactory.DefaultClassFactory.GetJobHistoryDAO();
                // Each source job is marked completed in job history and then queued for deletion,
                // so its data is removed later rather than during the merge.
                jobHistoryDAO.UpdateStatus(sourceTransaction.UniqueID, StatusType.Completed);

                QueueScheduler.Instance.ScheduleTransactionDeletion(sourceTransaction);
            }
            return new GenericResponse();
        }

        private  void MergeDocuments(Transaction targetTransaction, Transaction sourceTransaction)
        {
            var pageDAO = DAOClassFactory.DefaultClassFactory.GetPageDAO();

            // All source documents are flattened into the target's first document.
            PageCollection targetDocument = targetTransaction.Documents[0];
            var operationAudit = Reporting.RPReporting.Reporting.CreateOperationAudit();

            foreach (var sourceDocument in sourceTransaction.Documents)
            {
                operationAudit.MergeDocument(sourceDocument, targetDocument);

                // The next ordinal is read once per source document; each page then takes the next
                // consecutive number, keeping the source page order after the target's existing
                // pages.
                var ordinal = targetDocument.GetNextOrdinal();
                foreach (var page in sourceDocument.Pages)
                {
                    Page newPage = CopyPage(page, targetDocument.GlobalID.ToString());
                    newPage.Ordinal = ordinal++;
                    // The copy gets a new ID and points at the target document, so it is a
                    // separate row from the source page.
                    newPage.GlobalID = Guid.NewGuid();
                    newPage.Document = targetDocument;
                    pageDAO.Insert(newPage);
                    targetDocument.Pages.Add(newPage);
                }
                // The source's in-memory page list is emptied after copying; the source job itself
                // is deleted by the scheduled deletion in Merge.
                sourceDocument.Pages.Clear();
            }
        }

        /// <summary>
        /// The Ordinal copied here is overwritten by MergeDocuments, its only caller.
        /// </summary>
        private Page CopyPage(Page page, string pageCollectionID)
        {
            var imagesFolder = DordalixPathUtil.GetImagesResourceIdentifier(pageCollectionID);
            
            // Copy the page
            var newPage = new Page
                              {
                                  Ordinal = page.Ordinal
                              };
            // Original and processed files are copied into the target document's images folder,
            // processed files into its "Processed" subfolder.
            newPage.OriginalFile = ThinclientPageHelper.CopyPage(page.OriginalFile, imagesFolder);
            newPage.ProcessedFile = ThinclientPageHelper.CopyPage(page.ProcessedFile, Path.Combine(imagesFolder, "Processed"));
            var previewfolder = Path.Combine("Processed", "previews");
            var thumbnailfolder = Path.Combine("Processed", "thumbnails");

            // eDoc cannot be resized, so use original documents.
            if (!PageCreator.IsPageEDoc(page))
            {
                newPage.PreviewFile = ThinclientPageHelper.CopyPage(page.PreviewFile, Path.Combine(imagesFolder, previewfolder));
                newPage.ThumbnailFile = ThinclientPageHelper.CopyPage(page.ThumbnailFile, Path.Combine(imagesFolder, thumbnailfolder));
            }
            else
            {
                // eDoc pages reuse the source's preview and thumbnail references instead of
                // copying them.
                newPage.PreviewFile = page.PreviewFile;
                newPage.ThumbnailFile = page.ThumbnailFile;
            }

            return newPage;
        }

		public Stream GetEDoc(bool isDownload, string sessionID, string transactionID, string documentID, string pageID)
		{
			// The content is fetched through ContentService, which looks it up by job, document
			// and page.
			Logger.Debug("Getting remote...");

            ContentService contentService = new ContentService();
			var remote = contentService.GetEDocInternal(transactionID, documentID, pageID);

			Logger.Debug("Received remote content type {0}", remote.FileExtension);

            if (remote.FileExtension == null)
            {
                // Without an extension, the response falls back to the content type for ".bin".
                SetContentType(GetContentType(DefaultContentType));
            }
            else
            {
                SetContentType(GetContentType(remote.FileExtension));
            }

            Logger.Debug("returning content");
		    try
		    {
		        Logger.Debug("Content is null: {0}", remote.Content == null);
		        if (remote.Content != null)
		        {
                    Logger.Debug("Typeof {0}", remote.Content.GetType().Name);
                }
		        // With isDownload the browser is told to save the file; otherwise it is shown
		        // inline. Either way it is named "document" plus the remote extension.
		        var fileDispositionType = isDownload ? "attachment" : "inline";
		        WebOperationContext.Current.OutgoingResponse.Headers.Add("Content-Disposition", fileDispositionType + "; filename=document" + remote.FileExtension);
		        // Same short-lived download cookie as Download, expiring two minutes from now.
		        WebOperationContext.Current.OutgoingResponse.Headers.Add("Set-Cookie: fileDownload=true; path=/; expires=" + DateTime.UtcNow.AddMinutes(2).ToString("R") + ";");
		        // The remote stream is returned as is, without being copied or rewound here.
		        return remote.Content;
		    }
		    finally
		    {
                // Logged when the method exits, after the headers are added and the stream is
                // handed back.
                Logger.Debug("returned content");
		    }
		}
	}
}
