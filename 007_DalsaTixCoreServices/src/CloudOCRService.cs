/*
 * Exposes Cloud OCR operations as a WCF service: managing customer API keys and licenses,
 * reporting license volume, page counts and supported languages, and running OCR on a submitted
 * document either as a queued operation fetched later by id or in one synchronous call. Every
 * public method follows the same path: log with the API key masked, validate keys and inputs
 * through the private helpers, create a fresh CloudOCRReader, CloudOCRWriter, CloudOCRHelper or
 * TransformationServerCommunicator, and delegate to it. Any exception raised inside a public
 * method's try block is logged and rethrown as a fault by LogAndThrowError, so the null or zero
 * returned after each catch is never reached. Administrative operations check the system admin API
 * key first, while customer calls check the caller's key format and expiry. The class declares no
 * fields, so no state is shared between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Agility.Common.Validation;
using DalsaTix.Common.Constants;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Logging;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.CloudOCR;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.CloudOCR;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.TransformationServer;
namespace DalsaTix.Core.Services
{
    using Exception = System.Exception;
    /// <summary>
    /// implement CloudOCR service
    /// </summary>
    [System.ServiceModel.Activation.AspNetCompatibilityRequirements(RequirementsMode = System.ServiceModel.Activation.AspNetCompatibilityRequirementsMode.Allowed)]
	public class CloudOCRService : DefaultServiceBehavior, ICloudOCRService
    {
		/// <summary>
		/// Returns page volume details for a specific API key.
		/// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "Should catch all errors")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization",
            "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)",
            Justification = "its for logging")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "GetLicenseVolume",
            Justification = "Its for logging")]
        public LicenseVolume GetLicenseVolume(string APIKey)
		{
			// Logged before the try, with MaskAPIKey keeping at most the last four characters, so
			// even a null or malformed key produces a log entry without exposing the full key.
			Logger.LogMessage("GetLicenseVolume() >> Getting license volume for " + MaskAPIKey(APIKey));
			try
			{
				// An empty or non-GUID key is rejected here with the generic
				// CloudOCROperationFailed code before any reader is created; validateAPIKey is not
				// used, so the error code differs from the one the admin operations report for the
				// same bad input.
				if (string.IsNullOrEmpty(APIKey) || !BinaryConverter.IsValidGuid(APIKey))
				{
					throw ExceptionHandler.CreateUserException(ErrorCode.CloudOCROperationFailed, null);
				}

				// Passes false for validateProductionValue, as GetSupportedLanguages does, whereas
				// ValidateInputs and GetResult pass true.
				ValidateAPIKeyAndExpiryDate(APIKey, false);
				CloudOCRReader cloudOCRReader = new CloudOCRReader();
				return cloudOCRReader.GetLicenseVolume(APIKey);
			}
			catch (Exception ex)
			{
				// LogAndThrowError always throws, so the return below exists only to satisfy the
				// compiler.
				LogAndThrowError("Error while getting license volume: ", ex);
			}

			return null;
		}
		/// <summary>
		/// Generates the API key
		/// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "Should catch all errors")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization",
            "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)",
            Justification = "its for logging")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "GenerateAPIKey",
            Justification = "Its for logging")]
        public string GenerateAPIKey(string adminAPIKey, CustomerLicenseDetails customerLicenseDetails)
		{
			try
			{
				// Sits inside the try, so a null details object is logged and converted to a fault
				// like any other failure; it must also precede the next line, which reads
				// CustomerId from it.
				ArgumentValidator.ValidateForNotNull("customerLicenseDetails", customerLicenseDetails);
				Logger.LogMessage("GenerateAPIKey() >> Generating API key for " + customerLicenseDetails.CustomerId);
				// ValidateLicenseDetails checks the admin key as well as the dates, reset period
				// and page allocation; the writer is created only after all of them pass.
				ValidateLicenseDetails(adminAPIKey, customerLicenseDetails);

				CloudOCRWriter cloudOCRWriter = new CloudOCRWriter();
                return cloudOCRWriter.GenerateAPIKey(customerLicenseDetails);
            }
			catch (Exception ex)
			{
				LogAndThrowError("Error while generating API key: ", ex);
			}
			return null;
		}

		/// <summary>
		/// Deletes the API key.
		/// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "Should catch all errors")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization",
            "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)",
            Justification = "its for logging")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "DeleteAPIKey",
            Justification = "Its for logging")]
        public void DeleteAPIKey(string adminAPIKey, string APIKey)
		{
			Logger.LogMessage("DeleteAPIKey() >> Deleting API key for " + MaskAPIKey(APIKey));
			try
			{
				// The admin key is checked before the target key, so a caller without a valid
				// admin key is refused before the format of the key to delete is even examined.
				ValidateSystemAdminAPIKey(adminAPIKey);
				// Only the GUID format is checked locally; whether the key actually exists is left
				// to CloudOCRWriter.
				validateAPIKey(APIKey);

				CloudOCRWriter cloudOCRWriter = new CloudOCRWriter();
				cloudOCRWriter.DeleteAPIKey(APIKey);
			}
			catch (Exception ex)
			{
				LogAndThrowError("Error while deleting API key: ", ex);
			}
		}

		/// <summary>
		/// Updates the license details
		/// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "Should catch all errors")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization",
            "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)",
            Justification = "its for logging")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "UpdateAPIKey",
            Justification = "Its for logging")]
        public void UpdateAPIKey(string adminAPIKey, string APIKey, CustomerLicenseDetails customerLicenseDetails)
		{
			// Runs before the try, so a null details argument propagates directly without being
			// logged or converted by LogAndThrowError; it must stay ahead of
			// ValidateLicenseDetails, which dereferences the details.
			ArgumentValidator.ValidateForNotNull("customerLicenseDetails", customerLicenseDetails);
			Logger.LogMessage("UpdateAPIKey() >> Updating API key for " + MaskAPIKey(APIKey));
			try
			{
				// Unlike DeleteAPIKey, the license details and admin key are validated before the
				// format of the key being updated.
				ValidateLicenseDetails(adminAPIKey, customerLicenseDetails);
				validateAPIKey(APIKey);
				CloudOCRWriter cloudOCRWriter = new CloudOCRWriter();
				cloudOCRWriter.UpdateAPIKey(APIKey, customerLicenseDetails);
			}
			catch (Exception ex)
			{
				LogAndThrowError("Error while updating API key: ", ex);
			}
		}
		/// <summary>
		/// CloudOCR- gets the customer license details.
		/// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "Should catch all errors")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization",
            "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)",
            Justification = "its for logging")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly",
            MessageId = "GetCustomerLicenseDetails", Justification = "Its for logging")]
        public CustomerLicenseDetails GetCustomerLicenseDetails(string adminAPIKey, string APIKey)
        {
	        Logger.LogMessage("GetCustomerLicenseDetails() >> Getting customer license details for " + MaskAPIKey(APIKey));
            try
            {
                // Admin key first, then the target key's format, the same order as DeleteAPIKey.
                ValidateSystemAdminAPIKey(adminAPIKey);
                this.validateAPIKey(APIKey);
                var cloudOCRReader = new CloudOCRReader();
                return cloudOCRReader.GetCustomerLicenseDetails(APIKey);
            }
            catch (Exception ex)
            {
               LogAndThrowError("Error while getting customer license details: ", ex);
            }

            return null;
        }

        /// <summary>
        /// Gets API keys for customer.
        /// </summary>     
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "Should catch all errors")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization",
            "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)",
            Justification = "its for logging")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly",
            MessageId = "GetAPIKeysForCustomer", Justification = "Its for logging")]
        public CustomerLicenseDetailsCollection GetAPIKeysForCustomer(string adminAPIKey, string customerId)
        {
            Logger.LogMessage("GetAPIKeysForCustomer() >> Getting API keys for customer " + customerId);
            try
            {
                // The customer id is handed to the reader without any local check, so an empty or
                // unknown id is dealt with by CloudOCRReader.
                ValidateSystemAdminAPIKey(adminAPIKey);
                var cloudOCRReader = new CloudOCRReader();
                return cloudOCRReader.GetAPIKeysForCustomer(customerId);
            }
            catch (Exception ex)
            {
                LogAndThrowError("Error while getting API keys for customer: ", ex);
            }

            return null;
        }

        /// <summary>
        /// Gets supported languages from the transformation server.
        /// </summary>
        /// <returns> string collection of 3 letter language codes e.g.eng</returns>     
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "Should catch all errors")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization",
            "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)",
            Justification = "its for logging")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly",
            MessageId = "GetSupportedLanguages", Justification = "Its for logging")]
        public StringCollection GetSupportedLanguages(string apiKey)
        {
            Logger.LogMessage("GetSupportedLanguages() >> Getting supported languages for " + MaskAPIKey(apiKey));
            try
            {
                // Same local format gate and error code as GetLicenseVolume, followed by the same
                // non-production expiry validation.
                if (string.IsNullOrEmpty(apiKey) || !BinaryConverter.IsValidGuid(apiKey))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.CloudOCROperationFailed, null);
                }

                ValidateAPIKeyAndExpiryDate(apiKey, false);
                // The language list is fetched from the transformation server on each call;
                // nothing is cached in this class.
                var languages = new TransformationServerCommunicator().GetRecognitionLanguages();
                // Sorted in place using the current thread culture before returning, so the order
                // callers see can depend on the server's culture settings.
                languages.Sort(StringComparer.CurrentCulture);
                return languages;
            }
            catch (Exception ex)
            {
                LogAndThrowError("Error while getting supported languages: ", ex);
            }

            return null;
        }

        /// <summary>
        /// Returns total page count for given date range.
        /// </summary>  
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "Should catch all errors")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization",
            "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)",
            Justification = "its for logging")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "GetPageCount",
            Justification = "Its for logging")]
        public int GetPageCount(string adminAPIKey, string customerId, string apiKey, DateTime? startDate, DateTime? endDate)
        {
            Logger.LogMessage("GetPageCount() >> Getting page count for api key " + MaskAPIKey(apiKey) + " and customer " +
                                       customerId);
            try
            {
                // Admin key first; validateCustomerId then requires at least one of customerId or
                // apiKey, while the start and end dates are passed through unchecked, nulls
                // included.
                ValidateSystemAdminAPIKey(adminAPIKey);
                validateCustomerId(customerId, apiKey);
                var cloudOCRReader = new CloudOCRReader();
                return cloudOCRReader.GetPageCount(customerId, apiKey, startDate, endDate);
            }
            catch (Exception ex)
            {
                LogAndThrowError("Error while getting page count: ", ex);
            }

            return 0;
        }


        /// <summary>
        /// Performs the ocr asynchronously for given document.
        /// </summary>
        /// <param name="apiKey">The API key to be used to call asynchronous methods.</param>
        /// <param name="mimeType">The mime type of the document.</param>
        /// <param name="document">The binary data of the document.</param>
        /// <param name="language">The language to be used for OCR.</param>
        /// <param name="createPdf">If set to true, the server also responds with a PDF of the document, 
        /// otherwise only structured OCR data is returned.</param>
        /// <param name="ocrMode">If set to BarcodeRecognition the service will return the list of barcode values(if present) , 
        /// returns OCR data for all  other options.</param>
        /// <param name="imagePerfection">Set this flag to true, if image perfection is required.</param>
        /// <param name="returnPerfectedImage">Set this flag to true, to return perfected image.</param>
        /// <param name="orientationDetection">Enable/Disable Orientation detection.</param>
        /// <param name="returnOCRData">Set this flag to true, if OCR data is required in the response.</param>
        /// <returns>The operation id for the request.</returns>      
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "Should catch all errors")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization",
            "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)",
            Justification = "its for logging")]
        public string PerformAsync(string apiKey, string mimeType, byte[] document, string language, bool createPdf,
            OCRMode ocrMode, bool imagePerfection, bool returnPerfectedImage, bool orientationDetection,
            bool returnOCRData)
        {
            // These argument checks run outside the try, so a null or zero-length document fails
            // with ArgumentValidator's exception directly, without being logged by
            // LogAndThrowError; the null check must come before document.Length is read.
            ArgumentValidator.ValidateForNotNull("document", document);
            ArgumentValidator.ValidateCountGreaterThanZero("document", document.Length);
            string operationId = null;
            try
            {
                Logger.LogMessage("PerformAsync() >> Performing OCR asynchronously for {0}", MaskAPIKey(apiKey));
                // The final true selects the larger asynchronous size limit in ValidateFileSize.
                ValidateInputs(document.Length, apiKey, mimeType, ocrMode, createPdf, imagePerfection, returnOCRData, true);

	            // CreatePerfectedImage is set only when both flags are true; for example
	            // imagePerfection false with returnPerfectedImage true yields false, so a
	            // perfected image is never requested without perfection itself.
	            OCRDocumentConfig ocrConfig = new OCRDocumentConfig()
	            {
		            ApiKey = apiKey,
		            CreatePdf = createPdf,
		            ImagePerfection = imagePerfection,
		            Language = language,
		            MimeType = mimeType,
		            OCRMode = ocrMode,
		            OrientationDetection = orientationDetection,
		            ReturnOCRData = returnOCRData,
		            CreatePerfectedImage = imagePerfection && returnPerfectedImage
	            };
				var cloudOCRWriter = new CloudOCRWriter();
	            // The writer queues the work and returns the operation id the client later passes
	            // to GetResult.
	            operationId = cloudOCRWriter.PerformAsync(ocrConfig, document);
				// The size metric is recorded only after the submission succeeded, since a failure
				// above jumps straight to the catch.
				CloudOCRMetrics.TrackDocumentSizeMetric(apiKey, document.Length);
	            Logger.LogMessage("PerformAsync() >> Finished performing OCR asynchronously with operationId: {0}", operationId);
            }
            catch (Exception ex)
            {
                LogAndThrowError("Error while performing ocr asynchronously: ", ex);
            }

            return operationId;
        }

        /// <summary>
        /// Returns the result of the previously submitted asynchronous request. 
        /// </summary>
        /// <param name="apiKey">The API key to be used to call asynchronous methods.</param>
        /// <param name="operationId">The identifier of the operation - returned from the OCRAsync operation.</param>
        /// <returns>Document instance containing the data.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "All errors must be caught")]
        public OCRDocumentResult GetResult(string apiKey, string operationId)
        {
            OCRDocumentResult document = null;
            try
            {
                // Inside the try, so an empty operation id is logged and returned to the caller as
                // a fault.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("operationId", operationId);
                Logger.LogMessage("GetResult() >> Retrieving result for operationId {0}", operationId);
                // Validates the key with validateProductionValue true, the same setting
                // ValidateInputs uses when the work was submitted.
                ValidateAPIKeyAndExpiryDate(apiKey, true);
                var cloudOCRWriter = new CloudOCRWriter();

                document = cloudOCRWriter.GetResult(operationId, apiKey);
                // A result carrying a non-blank ErrorMessage is turned into an
                // ApplicationException, which the catch logs and converts to a fault, so the
                // caller receives the error rather than the result object.
                if (!string.IsNullOrWhiteSpace(document.ErrorMessage))
                {
                    throw new DalsaTix.Common.ErrorHandling.ApplicationException(document.ErrorMessage);
                }

                Logger.LogMessage("GetResult() >> Finished retrieving result for operationId {0}", operationId);
            }
            catch (Exception ex)
            {
                LogAndThrowError("GetResult() >> Error while retrieving result: ", ex);
            }
            return document;
        }

        /// <summary>
        /// Performsthe ocr synchronously for given document.
        /// </summary>
        /// <param name="apiKey">The API key to be used to call synchronous methods.</param> 
        /// <param name="mimeType">The mime type of the document.</param>
        /// <param name="document">The binary data of the document.</param>
        /// <param name="language">The language to be used for OCR.</param>
        /// <param name="createPdf">If set to true, the server also responds with a PDF of the document, 
        /// otherwise only structured OCR data is returned.</param>
        /// <param name="ocrMode">If set to BarcodeRecognition the service will return the list of barcode values(if present) , 
        /// returns OCR data for all  other options.</param>
        /// <param name="imagePerfection">Set this flag to true, if image perfection is required.</param>
        /// <param name="returnPerfectedImage">Set this flag to true, to return perfected image.</param>
        /// <param name="orientationDetection">Set this flag to enable/disable Orientation detection.</param>
        /// <param name="returnOCRData">Set this flag to true, if OCR data is required in the response.</param>
        /// <returns>Document instance containing the pdf data.</returns>      
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "PerformSync")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization",
            "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
            Justification = "Should catch all errors")]
        public OCRDocument PerformSync(string apiKey, string mimeType, byte[] document, string language, bool createPdf,
            OCRMode ocrMode, bool imagePerfection, bool returnPerfectedImage, bool orientationDetection,
            bool returnOCRData)
        {
            // As in PerformAsync, these checks run outside the try and must precede the use of
            // document.Length.
            ArgumentValidator.ValidateForNotNull("document", document);
	        ArgumentValidator.ValidateCountGreaterThanZero("document", document.Length);
            Logger.LogMessage("PerformSync() >> Performing OCR synchronously for " + MaskAPIKey(apiKey));
			OCRDocument ocrDocument = new OCRDocument();
            try
            {
                // The final false selects the smaller synchronous size limit.
                ValidateInputs(document.Length, apiKey, mimeType, ocrMode, createPdf, imagePerfection, returnOCRData, false);
                // This helper instance is used only for AddPageVolumeConsumed further down;
                // CreateJob and BuildDocumentFromJob each use their own new CloudOCRHelper.
                var cloudOCRHelper = new CloudOCRHelper();
                // ReturnAllFields is always true here, and the perfected image is returned only
                // when both imagePerfection and returnPerfectedImage are set.
                var runtimeDocument = new RuntimeDocument
                {
                    Data = document,
                    MimeType = mimeType,
                    ReturnFullTextOcr = returnOCRData,
                    ReturnGeneratedPDF = createPdf,
                    ReturnPerfectedImage = imagePerfection && returnPerfectedImage,
                    ReturnAllFields = true
                };
                // Mirrors the PerformAsync configuration except that ApiKey is left unset; after
                // this point the key is used only for the volume and metrics calls.
                var ocrConfig = new OCRDocumentConfig()
                {
                    CreatePdf = createPdf,
                    ImagePerfection = imagePerfection,
                    Language = language,
                    MimeType = mimeType,
                    OCRMode = ocrMode,
                    OrientationDetection = orientationDetection,
                    ReturnOCRData = returnOCRData,
                    CreatePerfectedImage = imagePerfection && returnPerfectedImage
                };

                // The job returned here is read straight away by BuildDocumentFromJob and for its
                // page count, with no waiting in between.
                var job = new CloudOCRHelper().CreateJob(ocrConfig, runtimeDocument, CloudOCRMode.SyncPDF);
                // The perfected-image flag passed here uses the same combination as the
                // RuntimeDocument, so the built document and the request agree.
                ocrDocument = new CloudOCRHelper().BuildDocumentFromJob(job, createPdf, imagePerfection && returnPerfectedImage, returnOCRData, false);

				//Add volume consumption.
                var licenseVolume = new CloudOCRReader().GetLicenseVolume(apiKey);
				// Remaining volume after this job; for example 5 pages remaining and an 8-page
				// document gives -3.
				long volumeRemaining = licenseVolume.VolumeRemaining - job.ReturnedDocumentField.PageCount;

				// A negative result is only logged: the document is still returned and the
				// consumption still recorded.
				if (volumeRemaining < 0)
				{
					Logger.LogMessage("The Page volume is overused");
				}

				// Records the pages used; the remaining value computed above came from the volume
				// read before this call.
				cloudOCRHelper.AddPageVolumeConsumed(apiKey, job.ReturnedDocumentField.PageCount);

		        CloudOCRMetrics.TrackDocumentSizeMetric(apiKey, document.Length);
		        // The computed remaining volume is sent to the metric as is, negative values
		        // included.
		        CloudOCRMetrics.TrackPageVolumeAllocationUsedMetric(apiKey, volumeRemaining);
			}
			catch (Exception ex)
            {
                LogAndThrowError("Error while performing ocr synchronously: ", ex);
            }

            return ocrDocument;
        }

        /// <summary>
        /// Wraps the reader's key and expiry check so any exception leaves as a fault; when called
        /// from a public method, the outer catch then logs it and passes it through
        /// ProcessExceptionAsFault again.
        /// </summary>
        private void ValidateAPIKeyAndExpiryDate(string apiKey, bool validateProductionValue)
        {
            try
            {
                var cloudOCRReader = new CloudOCRReader();
                cloudOCRReader.ValidateAPIKeyAndExpiryDate(apiKey, validateProductionValue);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Same wrapping as ValidateAPIKeyAndExpiryDate, for the system admin key.
        /// </summary>
        private void ValidateSystemAdminAPIKey(string adminAPIKey)
        {
            try
            {
                var cloudOCRReader = new CloudOCRReader();
                cloudOCRReader.ValidateSystemAdminAPIKey(adminAPIKey);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }
        /// <summary>
        /// Local format check only: an empty key and a non-GUID key both raise
        /// CloudOCRAPIKeyIsRequired.
        /// </summary>
        private void validateAPIKey(string APIKey)
        {
            if (string.IsNullOrEmpty(APIKey) || !BinaryConverter.IsValidGuid(APIKey))
            {
	            throw ExceptionHandler.CreateUserException(ErrorCode.CloudOCRAPIKeyIsRequired, null);
            }
        }

        /// <summary>
        /// Production licenses skip this check entirely, so they may have no expiry date; for
        /// others the date must be present and not DateTime.MinValue, which also guarantees
        /// GetValueOrDefault below returns the real date.
        /// </summary>
        private void ValidateExpiryDate(DateTime? expiryDate, bool isProduction)
        {
            if (!isProduction)
            {
                ValidateDate(expiryDate, "ExpiryDate");

                var cloudOCRHelper = new CloudOCRHelper();
                var newExpiryDate = cloudOCRHelper.GetNewExpiryDateFrom(expiryDate.GetValueOrDefault());
                 
				// The date derived by CloudOCRHelper is compared with local DateTime.Now, not UTC,
				// and a date already in the past is rejected.
				if (newExpiryDate < DateTime.Now)
				{
                    throw ExceptionHandler.CreateUserException(ErrorCode.ExpiryDateInvalid, null);
                }
            }
        }

        /// <summary>
        /// For example, an empty customerId with a null apiKey throws; customerId set with an empty
        /// apiKey passes without a key check; any non-empty apiKey must be a GUID whether or not
        /// customerId is set.
        /// </summary>
        private void validateCustomerId(string customerId, string apiKey)
        {
            if (string.IsNullOrEmpty(customerId) && string.IsNullOrEmpty(apiKey))
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.CloudOCRCustomerIDparameterRequired, null);
            }

            if (!string.IsNullOrEmpty(apiKey))
            {
                validateAPIKey(apiKey);
            }
        }

        /// <summary>
        /// Validate inputs
        /// </summary>
        /// <param name="fileSize">size of the file</param>
        /// <param name="apiKey">API Key</param>
        /// <param name="mimeType">Mime type</param>
        /// <param name="ocrMode">OCR mode</param>
        /// <param name="createPdf">Create PDF</param>
        /// <param name="imagePerfection">imagePerfection</param>
        /// <param name="returnOCRData">returnOCRData</param>
        private void ValidateInputs(int fileSize, string apiKey, string mimeType, OCRMode ocrMode, bool createPdf, bool imagePerfection, bool returnOCRData, bool validateForAsync)
        {
            // Cheap local checks on size, mime type, mode and flags run first, so malformed
            // requests fail before the reader and license service calls that follow.
            ValidateFileSize(fileSize, validateForAsync);
            ValidateMimeType(mimeType);
            ValidateOCRMode(ocrMode);
            ValidateCreatePdfReturnOcrDataImagePerfection(createPdf, returnOCRData, imagePerfection);
            // The key and expiry check always uses validateProductionValue true for OCR
            // submissions, both sync and async.
            ValidateAPIKeyAndExpiryDate(apiKey, true);
            // Among the feature flags, the license check receives only imagePerfection and
            // createPdf.
            new CloudOCRHelper().ValidateLicense(apiKey, imagePerfection, createPdf);
        }

        /// <summary>
        /// Validates File Size
        /// </summary>
        /// <param name="fileSize">File Size</param>
        /// <param name="validateForAsync">If true, fileSize is validated for Async method.If false,fileSize is validate for Sync Method.</param>
        private void ValidateFileSize(int fileSize, bool validateForAsync)
        {
            // Used only to build the error message.
            int docSizeMB = 0;
            if (validateForAsync)
            {
                // The limits are byte counts that are passed through
                // OCRConstants.ConvertBytesToMegabytes for the message; a 10485761-byte document
                // passes the async limit but fails the sync one, and both branches report through
                // ErrorCode.FileSizeForOCRAsync.
                if (fileSize > 209715200)
                {
                    docSizeMB = OCRConstants.ConvertBytesToMegabytes(209715200L);
                    throw ExceptionHandler.CreateUserException(ErrorStrings.GetErrorString(ErrorCode.FileSizeForOCRAsync, docSizeMB));
                }
            }
            else if (fileSize > 10485760)
            {
                docSizeMB = OCRConstants.ConvertBytesToMegabytes(10485760L);
                throw ExceptionHandler.CreateUserException(ErrorStrings.GetErrorString(ErrorCode.FileSizeForOCRAsync, docSizeMB));
            }
        }

        private void ValidateMimeType(string mimeType)
        {
            // Case-insensitive match against OCRConstants.MimeTypes, so IMAGE/PNG matches a
            // lowercase entry; a null or unlisted mime type finds no match, FirstOrDefault yields
            // null and the request is rejected.
            if (string.IsNullOrWhiteSpace(OCRConstants.MimeTypes.FirstOrDefault(m => m.Equals(mimeType, StringComparison.OrdinalIgnoreCase))))
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.MimeTypeInvalid, null);
            }
        }
       
        private void ValidateCreatePdfReturnOcrDataImagePerfection(bool createPdf, bool returnOcrData, bool imagePerfection)
        {
            // At least one output must be requested; all three false is rejected, while
            // imagePerfection alone passes even with no PDF and no OCR data.
            if (!createPdf && !returnOcrData && !imagePerfection)
            {
                throw ExceptionHandler.CreateUserException(ErrorStrings.GetErrorString(ErrorCode.AtleastOneofTheParametersIsNeededCreatePdfOrReturnOcrOrImagePerfection));
            }
        }

        private void ValidateOCRMode(OCRMode ocrMode)
        {
            // Enum.IsDefined rejects numeric values cast to OCRMode that have no named member,
            // such as a client sending 99.
            if (!Enum.IsDefined(typeof(OCRMode), ocrMode))
            {
                throw ExceptionHandler.CreateUserException(ErrorCode.OCRModeNotApplicableforRecognitionAndBarcodes, null);
            }
        }

        /// <summary>
        /// Always throws: the original exception is logged with the caller's message and then
        /// rethrown as a fault, which is why each public method can end with a placeholder return.
        /// </summary>
        private void LogAndThrowError(string msg, Exception ex)
        {
            Logger.LogErrorMessage(msg, ex);
	        throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
        }

        /// <summary>
        /// For example abcd1234 becomes ****1234, while a null, empty or four-character key becomes
        /// **** so short keys are never shown at all.
        /// </summary>
        private static string MaskAPIKey(string apiKey)
        {
            if (string.IsNullOrEmpty(apiKey) || apiKey.Length <= 4)
            {
                return "****";
            }

            return "****" + apiKey.Substring(apiKey.Length - 4);
        }

	  /// <summary>
	  /// StartDate is checked before the admin key, so a missing start date is reported even for a
	  /// caller whose admin key is invalid.
	  /// </summary>
	  private void ValidateLicenseDetails(string adminAPIKey, CustomerLicenseDetails customerLicenseDetails)
		{
			ValidateDate(customerLicenseDetails.StartDate, "StartDate");
			ValidateSystemAdminAPIKey(adminAPIKey);
			ValidateExpiryDate(customerLicenseDetails.ExpiryDate, customerLicenseDetails.IsProduction);
			ValidateStartEndDates(customerLicenseDetails.StartDate, "StartDate", customerLicenseDetails.ExpiryDate, "ExpiryDate");
			ValidateResetPeriodInMonths(customerLicenseDetails.ResetPeriodInMonths);
			ValidatePageVolumeAllocation(customerLicenseDetails.PageVolumeAllocation);
		}

		private void ValidateDate(DateTime? date, string fieldName)
		{
			// DateTime.MinValue counts as empty as well as null, so an unset date cannot pass as a
			// real one.
			if (!date.HasValue || date == DateTime.MinValue)
				throw ExceptionHandler.CreateUserException(ErrorCode.CloudOCRFieldCannotBeEmpty, null, fieldName);
		}

		private void ValidateStartEndDates(DateTime start, string startFieldName, DateTime? end, string endFieldName)
		{
			// A null end always passes and equal dates pass; only a start later than the expiry,
			// even by a single tick, fails.
			if (end.HasValue && start > end)
				throw ExceptionHandler.CreateUserException(ErrorCode.CloudOCRStartDateGreaterThanExpiryDate, null, startFieldName, endFieldName);
		}

		private void ValidateResetPeriodInMonths(int resetPeriod)
		{
			// Accepted values are 1 through 32766; the error message is given 1 and short.MaxValue
			// as its bounds.
			if (resetPeriod < 1 || resetPeriod >= 32767)
				throw ExceptionHandler.CreateUserException(ErrorCode.CloudOCROutofrangevaluescannotbeadded, null, 1, short.MaxValue);
		}

		private void ValidatePageVolumeAllocation(long pageVolumeAllocation)
		{
			// Accepted allocations run from 1 to 999999999999999999 inclusive, so zero and
			// negative values are rejected.
			const long maxPageAllocation = 999999999999999999;
			const long minPageAllocation = 1;
			if ((pageVolumeAllocation < minPageAllocation) || (pageVolumeAllocation > maxPageAllocation))
				throw ExceptionHandler.CreateUserException(ErrorCode.CloudOCRPageVolumeAllocationOutOfRange, null, minPageAllocation,
					maxPageAllocation);
		}
	}
}
