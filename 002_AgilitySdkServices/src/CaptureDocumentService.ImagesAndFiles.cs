using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces.Services;
using Agility.Sdk.Model.Capture;
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.ServiceModel.Activation;
using System.Web;

namespace Agility.Sdk.Services
{
	/// <summary>
	/// This class represents the CaptureDocument service.
	/// </summary>
	[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling",
		Justification = "Class need to have more methods")]
	public partial class CaptureDocumentService : DefaultSdkServiceBehavior, Agility.Sdk.Model.Interfaces.Services.ICaptureDocumentService
	{
		#region capture document methods

		/// <summary>
		/// This method saves a page text extension.
		/// </summary>
		/// <param name="sessionId">The ID of the session</param>
		/// <param name="reportingData">The reporting data</param>
		/// <param name="documentId">The ID of the document</param>
		/// <param name="pageId">The ID of the page</param>
		/// <param name="name">The name</param>
		/// <param name="text">The text to save</param>
		public void SavePageTextExtension(string sessionId, ReportingData reportingData, string documentId, string pageId, 
			string name, string text)
		{
			try
			{
				// Validation runs before the factory is created, so invalid ids or names fail
				// without contacting the core service. sessionId is passed through unchecked here
				// and in every other method.
				ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
				ArgumentValidator.ValidateStringForNotNullOrEmpty("pageId", pageId);
				ArgumentValidator.ValidateStringForNotNullOrEmpty("name", name);
				// Text only has to be non-null, so an empty string is accepted and sent to the
				// core service.
				ArgumentValidator.ValidateForNotNull("text", text);

				// A channel factory is created for each call and disposed when the using block
				// ends, so no channel is kept between calls.
				using (CoreServiceChannelFactory<ICaptureDocumentService> channelFactory = 
					CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
				{
					ICaptureDocumentService captureDocumentService = channelFactory.CreateChannel();
					global::DalsaTix.Core.Model.Capture.ReportingData coreReportingData = 
						new DalsaTix.Core.Model.Capture.ReportingData();
					// When the caller sends no reporting data, a new, empty core ReportingData is
					// sent instead, so the core service never receives null for this argument.
					// Every method that takes reporting data repeats this default.
					if(reportingData != null) {
						coreReportingData = reportingData.ConvertToCoreModel(); 
					}
					captureDocumentService.SavePageTextExtension(sessionId, coreReportingData, documentId, pageId, name, text);
				}
			}
			catch (Exception ex)
			{
				// Every exception, including argument validation failures, is turned into a
				// service fault by ProcessExceptionAsFault and thrown, so callers see only faults
				// from this service. The method throws the value the handler returns.
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
		}

		/// <summary>
		/// This method retrieves a page text extension.
		/// </summary>
		/// <param name="sessionId">The ID of the session</param>
		/// <param name="documentId">The ID of the document</param>
		/// <param name="pageId">The ID of the page</param>
		/// <param name="name">The name</param>
		/// <returns>The text</returns>
		public string GetPageTextExtension(string sessionId, ReportingData reportingData, string documentId,  
			string pageId, string name)
		{
			// The default empty string is only returned if the core call is skipped without an
			// exception. Any failure is rethrown as a fault, so on error no value is returned.
			string text = string.Empty;
			try
			{
				ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
				ArgumentValidator.ValidateStringForNotNullOrEmpty("pageId", pageId);
				ArgumentValidator.ValidateStringForNotNullOrEmpty("name", name);

				using (CoreServiceChannelFactory<ICaptureDocumentService> channelFactory = 
					CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory()) 
				{
					ICaptureDocumentService captureDocumentService = channelFactory.CreateChannel();
					global::DalsaTix.Core.Model.Capture.ReportingData coreReportingData = 
						new DalsaTix.Core.Model.Capture.ReportingData();
					if (reportingData != null)
					{
						coreReportingData = reportingData.ConvertToCoreModel();
					}
					// The core result is returned as given, including null.
					text = captureDocumentService.GetPageTextExtension(sessionId, coreReportingData, documentId, pageId, name);
				}
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
			return text;
		}

		/// <summary>
		/// This method gets the page text extensions.
		/// </summary>
		/// <param name="sessionId">The ID of the session</param>
        /// <param name="reportingData">The reporting data</param>
		/// <param name="documentId">The ID of the document</param>
		/// <param name="pageId">The ID of the page</param>
		/// <param name="names">The names</param>
		/// <returns>The text collection</returns>
		public Agility.Sdk.Model.Server.StringCollection GetPageTextExtensions(string sessionId, ReportingData reportingData, string documentId, string pageId, 
			string[] names)
		{
			try
			{
				ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
				ArgumentValidator.ValidateStringForNotNullOrEmpty("pageId", pageId);
				// The list must be non-null and non-empty, and each name inside it must also be
				// non-empty. An empty array or a single empty name fails before any channel is
				// opened. The array is then passed to the core unchanged.
				ArgumentValidator.ValidateListForNotNullOrEmpty("names", names);
				foreach (string name in names)
				{
					ArgumentValidator.ValidateStringForNotNullOrEmpty("name", name);
				}

				using (CoreServiceChannelFactory<ICaptureDocumentService> channelFactory = 
					CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
				{
					ICaptureDocumentService captureDocumentService = channelFactory.CreateChannel();
					
					global::DalsaTix.Core.Model.Capture.ReportingData coreReportingData = 
						new DalsaTix.Core.Model.Capture.ReportingData();
					if (reportingData != null)
					{
						coreReportingData = reportingData.ConvertToCoreModel();
					}
					
					DalsaTix.Core.Model.StringCollection coreTextCollection = captureDocumentService.GetPageTextExtensions(sessionId, 
						coreReportingData, documentId, pageId, names);
					Agility.Sdk.Model.Server.StringCollection textCollection = new Agility.Sdk.Model.Server.StringCollection();
					foreach (string text in coreTextCollection)
					{
						// Null entries from the core become empty strings rather than being
						// dropped, so the result keeps one entry per core entry. Callers can then
						// read results by position against the names they sent, for example names
						// {"a","b"} with core results {null,"x"} give {"", "x"}.
						textCollection.Add(text ?? string.Empty); // want to make sure we always return strings, even empty ones
					}
					return textCollection;
				}
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
		}

		/// <summary>
		/// This method deletes a page extension.
		/// </summary>
		/// <param name="sessionId">The ID of the session</param>
        /// <param name="reportingData">The reporting data</param>
		/// <param name="documentId">The ID of the document</param>
		/// <param name="pageId">The ID of the page</param>
		/// <param name="extensionName">The extension name</param>
		public void DeletePageExtension(string sessionId, ReportingData reportingData, 
			string documentId,  string pageId, string extensionName)
		{
			try
			{
				ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
				ArgumentValidator.ValidateStringForNotNullOrEmpty("pageId", pageId);
				ArgumentValidator.ValidateStringForNotNullOrEmpty("extensionName", extensionName);

				using (CoreServiceChannelFactory<ICaptureDocumentService> channelFactory = 
					CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
				{
					ICaptureDocumentService captureDocumentService = channelFactory.CreateChannel();
					global::DalsaTix.Core.Model.Capture.ReportingData coreReportingData =
						new DalsaTix.Core.Model.Capture.ReportingData();
					if (reportingData != null)
					{
						coreReportingData = reportingData.ConvertToCoreModel();
					}
					captureDocumentService.DeletePageExtension(sessionId, coreReportingData, documentId, 
						pageId, extensionName);
				}
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
		}

        /// <summary>
        /// This method gets the page image.
        /// </summary>
        /// <param name="sessionId">The ID of the session</param>
        /// <param name="docId">The ID of the document</param>
        /// <param name="pageId">The ID of the page</param>
        /// <param name="desiredWidth">The desired width</param>
        /// <param name="desiredHeight">The desired height</param>
        /// <param name="desiredFormat">The desired format</param>
        /// <returns>The page image</returns>
        public Stream GetPageImage(string sessionId, string docId, string pageId, int desiredWidth, int desiredHeight, 
            string desiredFormat)
        {
            try
            {
                ArgumentValidator.ValidateStringForNotNullOrEmpty("docId", docId);
				ArgumentValidator.ValidateStringForNotNullOrEmpty("pageId", pageId);

                using (CoreServiceChannelFactory<ICaptureDocumentService> channelFactory = 
                    CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
                {
                    ICaptureDocumentService captureDocumentService = channelFactory.CreateChannel();
                    // Page id, size and format are forwarded as given, and the stream from the
                    // core is returned directly without wrapping. This method takes no reporting
                    // data.
                    return captureDocumentService.GetPageImage(sessionId, docId, pageId, desiredWidth, desiredHeight, desiredFormat);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

		/// <summary>
		/// Gets the document image file.
		/// </summary>
		/// <param name="sessionId">The session id.</param>
		/// <param name="reportingData">The reporting data.</param>
		/// <param name="imageId">The image id.</param>
		/// <param name="desiredWidth">The desired width.</param>
		/// <param name="desiredHeight">The desired height.</param>
		/// <param name="desiredFormat">The desired format.</param>
		/// <returns>The stream containing the image.</returns>
		public DocumentImage GetImage(string sessionId, ReportingData reportingData, string imageId, 
			int desiredWidth, int desiredHeight, string desiredFormat)
		{
			DocumentImage documentImage = null;
			try
			{
				ArgumentValidator.ValidateStringForNotNullOrEmpty("imageId", imageId);
				//NOTE: don't care if desiredFormat == null, because that's the signal to not alter the source format

				using (CoreServiceChannelFactory<ICaptureDocumentService> channelFactory =
					CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
				{
					ICaptureDocumentService captureDocumentService = channelFactory.CreateChannel();
					global::DalsaTix.Core.Model.Capture.ReportingData coreReportingData =
						new DalsaTix.Core.Model.Capture.ReportingData();
					if (reportingData != null)
					{
						coreReportingData = reportingData.ConvertToCoreModel();
					}
					// Width, height and format go to the core unchecked, so zero or negative sizes
					// are left for the core service to handle.
					DalsaTix.Core.Model.Capture.DocumentImage coreImage =
						captureDocumentService.GetImage(sessionId, coreReportingData, imageId, desiredWidth, desiredHeight, desiredFormat);

					// A null core image yields a null result rather than an empty DocumentImage,
					// so callers must check for null.
					if (coreImage != null)
					{
						documentImage = new DocumentImage();
						documentImage.ConvertFromCoreModel(coreImage);
					}
				}
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
			return documentImage;
		}

		/// <summary>
		/// Saves a new page for an existing document.
		/// </summary>
		/// <param name="sessionId">The session id.</param>
		/// <param name="batchId">The batch id (LEGACY -- pass null to create a new batch).</param>
		/// <param name="data">The page image.</param>
		/// <param name="mimeType">Type of the file.</param>
		/// <returns>The page image data.</returns>
		public PageImageData SavePageImage(string sessionId, string batchId, byte[] data, string mimeType)
		{
			PageImageData pageImageData = null;
			try
			{
				// Only the MIME type is checked. Data and batch id may be null and are passed to
				// the core as they are.
				ArgumentValidator.ValidateStringForNotNullOrEmpty("mimeType", mimeType);

				using (CoreServiceChannelFactory<ICaptureDocumentService> channelFactory =
					CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
				{
					ICaptureDocumentService captureDocumentService = channelFactory.CreateChannel();
					// The legacy overload derives the batch-initialization flag from the batch id:
					// a null batchId asks the core to initialize a new batch, any other value
					// reuses it. The trailing true is the one argument that separates this call
					// from SavePageImage2, which passes false, so the two entry points must keep
					// these flags distinct.
					DalsaTix.Core.Model.Capture.PageImageData data2 = captureDocumentService.SavePageImage(sessionId, batchId, data, mimeType, batchId == null, true);

					// A null core result is returned as null, and a non-null one is copied into
					// the public model.
					if (data2 != null)
					{
						pageImageData = new PageImageData();
						pageImageData.ConvertFromCoreModel(data2);
					}
				}
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
			return pageImageData;
		}

		/// <summary>
		/// Saves a new page for an existing document, or sets a newly-created batch source image.
		/// </summary>
		/// <param name="sessionId">The session id.</param>
		/// <param name="batchId">The batch id (NEW -- pass null to use the current session batch or to create a new batch).</param>
		/// <param name="data">The page image.</param>
		/// <param name="mimeType">Type of the file.</param>
		/// <param name="initializeBatch">indicates whether to initialize the batch</param>
		/// <returns>The page image data.</returns>
		public PageImageData SavePageImage2(string sessionId, string batchId, byte[] data, string mimeType, bool initializeBatch)
		{
			PageImageData pageImageData = null;
			try
			{
				ArgumentValidator.ValidateStringForNotNullOrEmpty("mimeType", mimeType);

				using (CoreServiceChannelFactory<ICaptureDocumentService> channelFactory =
					CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
				{
					ICaptureDocumentService captureDocumentService = channelFactory.CreateChannel();
					// Unlike SavePageImage, the caller chooses initializeBatch directly, and a
					// null batchId is not turned into a flag here. The trailing false marks this
					// as the newer call path to the core service.
					DalsaTix.Core.Model.Capture.PageImageData data2 = captureDocumentService.SavePageImage(sessionId, batchId, data, mimeType, initializeBatch, false);

					if (data2 != null)
					{
						pageImageData = new PageImageData();
						pageImageData.ConvertFromCoreModel(data2);
					}
				}
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
			return pageImageData;
		}

		/// <summary>
		/// Gets the source file for a document.
		/// </summary>
		/// <param name="sessionId">The session id.</param>
		/// <param name="reportingData">The reporting data.</param>
		/// <param name="documentId">The document id.</param>
		/// <returns>The source file stream.</returns>
		public DocumentSourceFile GetSourceFile(string sessionId, ReportingData reportingData, string documentId)
		{
			global::DalsaTix.Core.Model.Capture.DocumentSourceFile coreSourceFile = null;
			DocumentSourceFile sourceFile = null;
			try
			{
				ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);

				using (CoreServiceChannelFactory<ICaptureDocumentService> channelFactory =
					CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
				{
					ICaptureDocumentService captureDocumentService = channelFactory.CreateChannel();
					global::DalsaTix.Core.Model.Capture.ReportingData coreReportingData =
						new DalsaTix.Core.Model.Capture.ReportingData();
					if (reportingData != null)
					{
						coreReportingData = reportingData.ConvertToCoreModel();
					}
					coreSourceFile = captureDocumentService.GetSourceFile(sessionId, coreReportingData, documentId);
					// A missing source file in the core comes back as null, not as an empty
					// DocumentSourceFile.
					if(coreSourceFile != null)
					{
						sourceFile = new DocumentSourceFile();
						sourceFile.ConvertFromCoreModel(coreSourceFile);
					}
				}
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
			return sourceFile;
		}

		/// <summary>
		/// Gets the source document as a FILE.
		/// </summary>
		/// <param name="sessionId">The session Id.</param>
		/// <param name="documentId">The document Id.</param>
		/// <returns></returns>
		public string GetDocumentAsFile(string sessionId, string documentId, string fileLocation, string fileName)
		{
			global::DalsaTix.Core.Model.Capture.DocumentSourceFile coreSourceFile = null;
			try
			{
				ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);

				using (CoreServiceChannelFactory<ICaptureDocumentService> channelFactory =
					CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
				{
					ICaptureDocumentService captureDocumentService = channelFactory.CreateChannel();
					// The options sent to the core are fixed to TIFF output, and the location and
					// name are passed through unchecked. Callers that need another file type or
					// more options go through GetDocumentAsFile2.
					DalsaTix.Core.Model.Capture.DocumentAsFileOptions options = new DalsaTix.Core.Model.Capture.DocumentAsFileOptions
					{
						FileLocation = fileLocation,
						FileName = fileName,
						FileType = "tiff"
					};
					// The final true is passed the same way in both file-path overloads, so both
					// request the same core behaviour and differ only in how the options are
					// built.
					coreSourceFile = captureDocumentService.GetDocumentAsFile(sessionId, documentId, options, true);					
				}
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
			finally
			{
				// This finally block runs on success and on failure, so the source file stream is
				// released whether or not the core call threw. Only the stream is disposed; the
				// core result object stays referenced so its FilePath can still be read for the
				// return value.
				if(coreSourceFile != null && coreSourceFile.SourceFile != null)
				{
					// The stream is closed before the method returns because the caller gets only
					// a path, not the stream.
					coreSourceFile.SourceFile.Dispose(); // important to close out the file access so that other
														// processes can access the file as needed.
				}
			}

			return coreSourceFile != null ? coreSourceFile.FilePath : null;
		}

		public string GetDocumentAsFile2(string sessionId, string documentId, DocumentAsFileOptions options)
		{
			global::DalsaTix.Core.Model.Capture.DocumentSourceFile coreSourceFile = null;
			try
			{
				ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
				// Options are required here, whereas GetDocumentFile2 substitutes defaults when
				// its options are null.
				ArgumentValidator.ValidateForNotNull("options", options);

				using (CoreServiceChannelFactory<ICaptureDocumentService> channelFactory =
					CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
				{
					ICaptureDocumentService captureDocumentService = channelFactory.CreateChannel();
					DalsaTix.Core.Model.Capture.DocumentAsFileOptions options2 = options.ConvertToCoreModel();
					coreSourceFile = captureDocumentService.GetDocumentAsFile(sessionId, documentId, options2, true);
				}
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
			finally
			{
				// Same rule as GetDocumentAsFile: release the stream in every case and keep the
				// path.
				if (coreSourceFile != null && coreSourceFile.SourceFile != null)
				{
					coreSourceFile.SourceFile.Dispose(); // important to close out the file access so that other
														 // processes can access the file as needed.
				}
			}

			return coreSourceFile != null ? coreSourceFile.FilePath : null;
		}
		
		/// <summary>
		/// Updates the source file for a document.
		/// </summary>
		/// <param name="sessionId">The session id.</param>
		/// <param name="reportingData">The reporting data.</param>
		/// <param name="documentId">The document id.</param>
		/// <param name="sourceFile">The source file stream.</param>
		public void UpdateSourceFile(string sessionId, ReportingData reportingData, string documentId, DocumentSourceFile sourceFile)
		{
			try
			{
				ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
				ArgumentValidator.ValidateForNotNull("sourceFile", sourceFile);

				using (CoreServiceChannelFactory<ICaptureDocumentService> channelFactory =
					CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
				{
					ICaptureDocumentService captureDocumentService = channelFactory.CreateChannel();
					global::DalsaTix.Core.Model.Capture.ReportingData coreReportingData =
						new DalsaTix.Core.Model.Capture.ReportingData();
					if (reportingData != null)
					{
						coreReportingData = reportingData.ConvertToCoreModel();
					}
					// The public source file is converted only after the null check above, so the
					// conversion always has an instance to work on.
					var coreSourceFile = sourceFile.ConvertToCoreModel();
					captureDocumentService.UpdateSourceFile(sessionId, coreReportingData, documentId, coreSourceFile);
				}
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
		}

		/// <summary>
		/// Updates the source file for a document by retrieving same from the TFS file id, i.e. to support submitted files that have been externalized.
		/// </summary>
		/// <param name="sessionId">The session id.</param>
		/// <param name="reportingData">The reporting data.</param>
		/// <param name="documentId">The document id.</param>
		public void UpdateSourceFileUsingFileId(string sessionId, ReportingData reportingData, string documentId, string sourceFileId)
		{
			try
			{
				ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
				// Both the document id and the file id must be non-empty, because the core fetches
				// the replacement source by file id instead of receiving the file contents.
				ArgumentValidator.ValidateStringForNotNullOrEmpty("sourceFileId", sourceFileId);

				using (CoreServiceChannelFactory<ICaptureDocumentService> channelFactory =
					CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
				{
					ICaptureDocumentService captureDocumentService = channelFactory.CreateChannel();
					global::DalsaTix.Core.Model.Capture.ReportingData coreReportingData =
						new DalsaTix.Core.Model.Capture.ReportingData();
					if (reportingData != null)
					{
						coreReportingData = reportingData.ConvertToCoreModel();
					}
					
					captureDocumentService.UpdateSourceFileUsingFileId(sessionId, coreReportingData, documentId, sourceFileId);
				}
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
		}
				
		/// <summary>
		/// Deletes the source file for a document.
		/// </summary>
		/// <param name="sessionId">The session id.</param>
		/// <param name="reportingData">The reporting data.</param>
		/// <param name="documentId">The document id.</param>
		public void DeleteSourceFile(string sessionId, ReportingData reportingData, string documentId)
		{
			try
			{
				ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);

				using (CoreServiceChannelFactory<ICaptureDocumentService> channelFactory =
					CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
				{
					ICaptureDocumentService captureDocumentService = channelFactory.CreateChannel();
					global::DalsaTix.Core.Model.Capture.ReportingData coreReportingData =
						new DalsaTix.Core.Model.Capture.ReportingData();
					if (reportingData != null)
					{
						coreReportingData = reportingData.ConvertToCoreModel();
					}
					captureDocumentService.DeleteSourceFile(sessionId, coreReportingData, documentId);
				}
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
		}

		/// <summary>
		/// Gets the document file.
		/// </summary>
		/// <param name="sessionId">The session id.</param>
		/// <param name="reportingData">The reporting data.</param>
		/// <param name="documentId">The document id.</param>
		/// <param name="fileType">Type of the file.</param>
		/// <returns>The stream containing the file.</returns>
		public Stream GetDocumentFile(string sessionId, ReportingData reportingData, string documentId, string fileType)
		{
			Stream documentFile = null;
			try
			{
				ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);

				using (CoreServiceChannelFactory<ICaptureDocumentService> channelFactory =
					CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
				{
					ICaptureDocumentService captureDocumentService = channelFactory.CreateChannel();
					global::DalsaTix.Core.Model.Capture.ReportingData coreReportingData =
						new DalsaTix.Core.Model.Capture.ReportingData();
					if (reportingData != null)
					{
						coreReportingData = reportingData.ConvertToCoreModel();
					}
					// The single fileType is wrapped in the public options model and converted, so
					// both document-file overloads reach the core through the same conversion and
					// the same core operation. A null fileType is passed on inside the options.
					DalsaTix.Core.Model.Capture.DocumentFileOptions options = 
						new DocumentFileOptions { FileType = fileType } 
						.ConvertToCoreModel();
					documentFile = captureDocumentService.GetDocumentFile(sessionId, coreReportingData, documentId, options);
				}
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
			return documentFile;
		}

		/// <summary>
		/// Gets the document file, version 2.
		/// </summary>
		/// <param name="sessionId">The session id.</param>
		/// <param name="reportingData">The reporting data.</param>
		/// <param name="documentId">The document id.</param>
		/// <param name="documentFileOptions">the description of the document file request</param>
		/// <returns>The stream containing the file.</returns>
		public Stream GetDocumentFile2(string sessionId, ReportingData reportingData, string documentId, DocumentFileOptions documentFileOptions)
		{
			Stream documentFile = null;
			try
			{
				ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);

				using (CoreServiceChannelFactory<ICaptureDocumentService> channelFactory =
					CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
				{
					ICaptureDocumentService captureDocumentService = channelFactory.CreateChannel();
					global::DalsaTix.Core.Model.Capture.ReportingData coreReportingData =
						new DalsaTix.Core.Model.Capture.ReportingData();
					if (reportingData != null)
					{
						coreReportingData = reportingData.ConvertToCoreModel();
					}
					// Null options fall back to a default-constructed core options object instead
					// of failing, so this overload accepts a missing options argument.
					DalsaTix.Core.Model.Capture.DocumentFileOptions options = (documentFileOptions == null)
						? new DalsaTix.Core.Model.Capture.DocumentFileOptions()
						: documentFileOptions.ConvertToCoreModel();
					documentFile = captureDocumentService.GetDocumentFile(sessionId, coreReportingData, documentId, options);
				}
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
			return documentFile;
		}

		/// <summary>
		/// Gets the document renditions.
		/// </summary>
		/// <param name="sessionId">The session id.</param>
		/// <param name="documentId">The document id.</param>
		/// <param name="renditionName">The rendition name.</param>
		/// <param name="fileType">Type of the file.</param>
		/// <returns>The stream containing the file.</returns>
		public Stream GetDocumentRenditionsFile(string sessionId, string documentId, string renditionName, string fileType)
		{
			Stream renditionsFile = null;
			try
			{
				ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);

				using (CoreServiceChannelFactory<ICaptureDocumentService> channelFactory =
					CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
				{
					ICaptureDocumentService captureDocumentService = channelFactory.CreateChannel();
					// Rendition name and file type are not validated and go to the core as given;
					// only the document id is required.
					renditionsFile = captureDocumentService.GetDocumentRenditionsFile(sessionId, documentId, renditionName, fileType);
				}
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
			return renditionsFile;
		}

		/// <summary>
		/// Saves the specified rendition for a page.
		/// </summary>
		/// <param name="sessionId">The session id.</param>
		/// <param name="documentId">The document id.</param>
		/// <param name="pageId">The page id.</param>
		/// <param name="renditionNumber">The rendition number.</param>
		/// <param name="mimeType">The mime type.</param>
		/// <param name="imageStream">The image stream.</param>
		public void SavePageRendition(string sessionId, string documentId, string pageId, short renditionNumber, 
			string mimeType, byte[] imageStream)
		{
			try
			{
				ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
				ArgumentValidator.ValidateStringForNotNullOrEmpty("pageId", pageId);
				// Rendition numbers must be greater than zero. Zero and negative values are
				// rejected before the image is sent. The image bytes themselves are not validated.
				ArgumentValidator.ValidateCountGreaterThanZero("renditionNumber", renditionNumber);
				ArgumentValidator.ValidateStringForNotNullOrEmpty("mimeType", mimeType);

				using (CoreServiceChannelFactory<ICaptureDocumentService> channelFactory =
					CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
				{
					ICaptureDocumentService captureDocumentService = channelFactory.CreateChannel();
					captureDocumentService.SavePageRendition(sessionId, documentId, pageId, renditionNumber, mimeType, imageStream);
				}
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
		}

		/// <summary>
		/// Gets the specified rendition for a page.
		/// </summary>
		/// <param name="sessionId">The session id.</param>
		/// <param name="documentId">The document id.</param>
		/// <param name="pageId">The page id.</param>
		/// <param name="renditionNumber">The rendition number.</param>
		/// <returns>The array of bytes for the rendition.</returns>
		public byte[] GetPageRendition(string sessionId, string documentId, string pageId, short renditionNumber)
		{
			try
			{
				ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
				ArgumentValidator.ValidateStringForNotNullOrEmpty("pageId", pageId);
				// The same positive rendition-number rule as SavePageRendition applies on read.
				ArgumentValidator.ValidateCountGreaterThanZero("renditionNumber", renditionNumber);

				using (CoreServiceChannelFactory<ICaptureDocumentService> channelFactory =
					CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
				{
					ICaptureDocumentService captureDocumentService = channelFactory.CreateChannel();
					return captureDocumentService.GetPageRendition(sessionId, documentId, pageId, renditionNumber);
				}
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
		}

		/// <summary>
		/// Sets the page source image from the rendition specified.
		/// </summary>
		/// <param name="sessionId">The session id.</param>
		/// <param name="documentId">The document id.</param>
		/// <param name="pageId">The page id.</param>
		/// <param name="renditionNumber">The rendition number.</param>
		public void SetPageSourceImageFromRendition(string sessionId, string documentId, string pageId, short renditionNumber)
		{
			try
			{
				ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
				ArgumentValidator.ValidateStringForNotNullOrEmpty("pageId", pageId);
				// The same positive rendition-number rule applies before the core replaces the
				// page source image.
				ArgumentValidator.ValidateCountGreaterThanZero("renditionNumber", renditionNumber);

				using (CoreServiceChannelFactory<ICaptureDocumentService> channelFactory =
					CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
				{
					ICaptureDocumentService captureDocumentService = channelFactory.CreateChannel();
					captureDocumentService.SetPageSourceImageFromRendition(sessionId, documentId, pageId, renditionNumber);
				}
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
		}

		/// <summary>
		/// Deletes the specified rendition for a page.
		/// </summary>
		/// <param name="sessionId">The session id.</param>
		/// <param name="documentId">The document id.</param>
		/// <param name="pageId">The page id.</param>
		/// <param name="renditionNumber">The rendition number.</param>
		public void DeletePageRendition(string sessionId, string documentId, string pageId, short renditionNumber)
		{
			try
			{
				ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
				// Only the document and page ids are checked here, and the rendition number is
				// passed to the core as given.
				ArgumentValidator.ValidateStringForNotNullOrEmpty("pageId", pageId);

				using (CoreServiceChannelFactory<ICaptureDocumentService> channelFactory =
					CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
				{
					ICaptureDocumentService captureDocumentService = channelFactory.CreateChannel();
					captureDocumentService.DeletePageRendition(sessionId, documentId, pageId, renditionNumber);
				}
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
		}
		
		/// <summary>
		/// Adds a page mask for field.
		/// </summary>
		/// <param name="sessionId">The session id.</param>
		/// <param name="documentId">The document id.</param>
		/// <param name="pageIndex">Index of the page.</param>
		/// <param name="fieldName">Name of the field.</param>
		/// <param name="color">The color.</param>
		/// <returns>True if the page mask was added successfully.  Otherwise False.</returns>
		public bool AddPageMaskForField(string sessionId, string documentId, int pageIndex, string fieldName, int color)
		{
			try
			{
				ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
				// The page index goes through the negative-number validator. The color value is
				// passed through unchecked, and the core's boolean result is returned as is.
				ArgumentValidator.ValidateNumberForNegative("pageIndex", pageIndex);
				ArgumentValidator.ValidateStringForNotNullOrEmpty("fieldName", fieldName);

				using (CoreServiceChannelFactory<ICaptureDocumentService> channelFactory =
					CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
				{
					ICaptureDocumentService captureDocumentService = channelFactory.CreateChannel();
					return captureDocumentService.AddPageMaskForField(sessionId, documentId, pageIndex, fieldName, color);
				}
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
		}

		/// <summary>
		/// Adds the page mask for region.
		/// NOTE: currently only supports masking a single rectangular region.
		/// </summary>
		/// <param name="sessionId">The session id.</param>
		/// <param name="documentId">The document id.</param>
		/// <param name="pageIndex">Index of the page.</param>
		/// <param name="left">The left.</param>
		/// <param name="top">The top.</param>
		/// <param name="right">The right.</param>
		/// <param name="bottom">The bottom.</param>
		/// <param name="color">The color.</param>
		/// <returns></returns>
		public bool AddPageMaskForRegion(string sessionId, string documentId, int pageIndex, int left, int top,
			int right, int bottom, int color)
		{
			try
			{
				ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
				ArgumentValidator.ValidateNumberForNegative("pageIndex", pageIndex);
				// Each region coordinate is checked on its own for being negative. Whether left
				// lies before right or top before bottom is not checked here and is left to the
				// core service.
				ArgumentValidator.ValidateNumberForNegative("left", left);
				ArgumentValidator.ValidateNumberForNegative("top", top);
				ArgumentValidator.ValidateNumberForNegative("right", right);
				ArgumentValidator.ValidateNumberForNegative("bottom", bottom);

				using (CoreServiceChannelFactory<ICaptureDocumentService> channelFactory =
					CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
				{
					ICaptureDocumentService captureDocumentService = channelFactory.CreateChannel();
					// The core's success flag is returned unchanged, so false from the core
					// reaches the caller as false, not as a fault.
					return captureDocumentService.AddPageMaskForRegion(sessionId, documentId, pageIndex, left, top, right, bottom, color);
				}
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
		}

		/// <summary>
		/// Removes all page masks in the rectangular region.
		/// NOTE: Only complete masks are removed.
		/// </summary>
		/// <param name="sessionId">The session id.</param>
		/// <param name="documentId">The document id.</param>
		/// <param name="pageIndex">Index of the page.</param>
		/// <param name="left">The left.</param>
		/// <param name="top">The top.</param>
		/// <param name="right">The right.</param>
		/// <param name="bottom">The bottom.</param>
		/// <returns>Indicates the number of masks removed.</returns>
		public int RemovePageMasks(string sessionId, string documentId, int pageIndex, int left, int top,
			int right, int bottom)
		{
			try
			{
				ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
				ArgumentValidator.ValidateNumberForNegative("pageIndex", pageIndex);
				// The same per-coordinate checks as AddPageMaskForRegion apply, and the ordering
				// of the edges is again left to the core.
				ArgumentValidator.ValidateNumberForNegative("left", left);
				ArgumentValidator.ValidateNumberForNegative("top", top);
				ArgumentValidator.ValidateNumberForNegative("right", right);
				ArgumentValidator.ValidateNumberForNegative("bottom", bottom);

				using (CoreServiceChannelFactory<ICaptureDocumentService> channelFactory =
					CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
				{
					ICaptureDocumentService captureDocumentService = channelFactory.CreateChannel();
					// The count of removed masks comes straight from the core, so zero means no
					// complete mask matched the region.
					return captureDocumentService.RemovePageMasks(sessionId, documentId, pageIndex, left, top, right, bottom);
				}
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
		}

		/// <summary>
		/// Removes all page masks for the current page.
		/// </summary>
		/// <param name="sessionId">The session id.</param>
		/// <param name="documentId">The document id.</param>
		/// <param name="pageIndex">Index of the page.</param>
		/// <returns>Indicates that all page masks were cleared successfully.</returns>
		public bool RemoveAllPageMasks(string sessionId, string documentId, int pageIndex)
		{
			try
			{
				ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);
				// Only the page index is bounded here. The core decides what happens for an index
				// past the last page.
				ArgumentValidator.ValidateNumberForNegative("pageIndex", pageIndex);

				using (CoreServiceChannelFactory<ICaptureDocumentService> channelFactory =
					CoreServicesCommunicator.CreateCoreCaptureDocumentServiceChannelFactory())
				{
					ICaptureDocumentService captureDocumentService = channelFactory.CreateChannel();
					// The core's result is passed back directly, so a failed clear shows up as
					// false, not as a fault.
					return captureDocumentService.RemoveAllPageMasks(sessionId, documentId, pageIndex);
				}
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
		}
		#endregion
	}
}
