using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Formatting;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using System.Web.Http;
using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Integration.Common;
using DalsaTix.Integration.Common.ErrorHandling;
using DalsaTix.Integration.Model;
using Agility.Sdk.Model.Capture;
using Agility.Sdk.Model.Server;
using Agility.Sdk.Services.Rest;
using Newtonsoft.Json;
using Swashbuckle.Swagger.Annotations;
using CoreModels = DalsaTix.Core.Model;
using ServiceModel = DalsaTix.Core.Model.Interfaces.Services;
using SdkModel = Agility.Sdk.Model;
using Agility.Sdk.Model.CloudOCR;
using BinaryData = Agility.Sdk.Model.Capture.BinaryData;

namespace Agility.Sdk.Services.OCR
{
	/// <summary>
	/// CloudOCR controller methods
	/// </summary>
	[JsonObject(ItemTypeNameHandling = Newtonsoft.Json.TypeNameHandling.None)]
	public class CloudOCRController : BaseApiController
	{
		/// <summary>
		/// Get license volumes
		/// </summary>
		/// <returns>Retuns license volumes</returns>
		[HttpGet]
		[Route("services/sdk/ocr/v1/licenseVolume")]
		[SwaggerResponse(HttpStatusCode.OK, "Returns the license volume details", typeof(LicenseVolume))]
		[SwaggerResponse(HttpStatusCode.Forbidden, "If x-api-key is not found")]
		[SwaggerResponse(HttpStatusCode.BadRequest, "If license has expired")]
		public HttpResponseMessage GetLicenseVolume()
		{
			LicenseVolume licenseVolume = null;
			try
			{
				// Every endpoint runs this origin check first. The header key identifies the
				// caller to the core service, separately from any key given in the query or body.
				this.ThrowIfRequestedFromNonOCR();
				string apiKey = RetrieveApiKeyFromHeader("x-api-key");
				using (CoreServiceChannelFactory<ServiceModel.ICloudOCRService> factory =
							CoreServicesCommunicator.CreateCoreCloudOCRServiceChannelFactory())
				{
					CoreModels.CloudOCR.LicenseVolume licenseVolumeResponse =
						factory.CreateChannel().GetLicenseVolume(apiKey);
					// A null core result leaves licenseVolume null, and CreateResponse still runs
					// with that null.
					if (licenseVolumeResponse != null)
					{
						licenseVolume = new LicenseVolume();
						licenseVolume.ConvertFromCoreModel(licenseVolumeResponse);
					}
				}
			}
			catch (Exception exception)
			{
				return CreateErrorResponse(exception);
			}

			return CreateResponse(licenseVolume);
		}

		/// <summary>
		/// Generates API key
		/// </summary>
		/// <param name="customerLicenseDetailsBase">Customer license details</param>
		/// <returns>Returns generated api key</returns>
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
			Justification = "All errors must be caught")]
		[HttpPost]
		[Route("services/sdk/ocr/v1/apikey")]
		[SwaggerResponse(HttpStatusCode.OK, "Returns generated api key")]
		[SwaggerResponse(
			HttpStatusCode.BadRequest,
			"If customerLicenseDetails is corrupted or tampered")]
		[SwaggerResponse(
			HttpStatusCode.Forbidden,
			"If x-api-key is not found")]
		public HttpResponseMessage GenerateAPIKey(
			[FromBody]
			[Required]
			CustomerLicenseDetailsBase customerLicenseDetailsBase)
		{
			string generatedapikey = string.Empty;
			try
			{
				// Null-body validation runs before the origin check, so a missing body reports an
				// argument error even for non-OCR callers.
				ArgumentValidator.ValidateForNotNull("customerLicenseDetailsBase", customerLicenseDetailsBase);
				this.ThrowIfRequestedFromNonOCR();

				// This rejects bodies that fail data annotations, such as the Required attributes
				// on the model, before any service call.
				if (!this.ModelState.IsValid)
				{
					return CreateErrorResponse();
				}

				string apiKey = RetrieveApiKeyFromHeader("x-api-key");
				using (CoreServiceChannelFactory<ServiceModel.ICloudOCRService> factory =
							CoreServicesCommunicator.CreateCoreCloudOCRServiceChannelFactory())
				{
					ServiceModel.ICloudOCRService channel = factory.CreateChannel();
					CoreModels.CloudOCR.CustomerLicenseDetails customerLicenseDetails =
														new CoreModels.CloudOCR.CustomerLicenseDetails();
					// customerLicenseDetailsBase is already proven non-null by the validation
					// above, so the default instance created here is always replaced.
					if (customerLicenseDetailsBase != null)
					{
						customerLicenseDetails = customerLicenseDetailsBase.ConvertToCoreModel();
					}

					generatedapikey = channel.GenerateAPIKey(apiKey, customerLicenseDetails);
				}
			}
			catch (Exception exception)
			{
				return CreateErrorResponse(exception);
			}

			// The success message embeds both the new key and the customer id from the request
			// body.
			return CreateResponse<string>(
				string.Format(
				CultureInfo.CurrentCulture,
				ErrorStringResources.GenerateAPIKeySuccess,
				generatedapikey,
				customerLicenseDetailsBase.CustomerId));
		}

		/// <summary>
		/// Deletes API key
		/// </summary>
		/// <param name="apiKey">API key</param>
		/// <returns>Returns if api key is deleted or not</returns>
		[HttpDelete]
		[Route("services/sdk/ocr/v1/apikey")]
		[SwaggerResponse(HttpStatusCode.BadRequest, "If apiKey is not found")]
		[SwaggerResponse(HttpStatusCode.OK, "If the apiKey is deleted successfully")]
		public HttpResponseMessage DeleteAPIKey([FromUri]string apiKey)
		{
			try
			{
				ArgumentValidator.ValidateStringForNotNullOrEmpty(
					"apiKey", apiKey);
				this.ThrowIfRequestedFromNonOCR();

				// The header key authorises the call, while apiKey from the query names the key to
				// delete. The two may differ.
				string updateKey = RetrieveApiKeyFromHeader("x-api-key");

				using (CoreServiceChannelFactory<ServiceModel.ICloudOCRService> factory =
							CoreServicesCommunicator.CreateCoreCloudOCRServiceChannelFactory())
				{
					factory.CreateChannel().DeleteAPIKey(updateKey, apiKey);
				}
			}
			catch (Exception exception)
			{
				return CreateErrorResponse(exception);
			}

			return CreateResponse<string>(
				string.Format(
				CultureInfo.CurrentCulture,
				ErrorStringResources.DeleteAPIKeySuccess,
				apiKey));
		}

		/// <summary>
		/// Updates api key
		/// </summary>
		/// <param name="apiKey">API Key</param>
		/// <param name="customerLicenseDetailsBase">Updated license details</param>
		/// <returns>Returns if api key is updated or not</returns>
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
		   Justification = "All errors must be caught")]
		[HttpPut]
		[Route("services/sdk/ocr/v1/apikey")]
		[SwaggerResponse(HttpStatusCode.BadRequest, "If apiKey is not found")]
		[SwaggerResponse(HttpStatusCode.OK, "If the specified apiKey updates successfully")]
		public HttpResponseMessage UpdateAPIKey(
			[FromUri]
			[Required]
			string apiKey,
			[FromBody]
			[Required] CustomerLicenseDetailsBase customerLicenseDetailsBase)
		{
			try
			{
				ArgumentValidator.ValidateForNotNull(
					"customerLicenseDetailsBase", customerLicenseDetailsBase);
				this.ThrowIfRequestedFromNonOCR();

				if (!this.ModelState.IsValid)
				{
					return CreateErrorResponse();
				}

				string updateKey = RetrieveApiKeyFromHeader("x-api-key");
				using (CoreServiceChannelFactory<ServiceModel.ICloudOCRService> factory =
							CoreServicesCommunicator.CreateCoreCloudOCRServiceChannelFactory())
				{
					ServiceModel.ICloudOCRService channel = factory.CreateChannel();
					CoreModels.CloudOCR.CustomerLicenseDetails customerLicenseDetails =
														new CoreModels.CloudOCR.CustomerLicenseDetails();
					// The validator above already guarantees a non-null body, so this branch
					// always runs.
					if (customerLicenseDetailsBase != null)
					{
						customerLicenseDetails = customerLicenseDetailsBase.ConvertToCoreModel();
					}

					channel.UpdateAPIKey(updateKey, apiKey, customerLicenseDetails);
				}
			}
			catch (Exception exception)
			{
				return CreateErrorResponse(exception);
			}

			return CreateResponse<string>(
				string.Format(
				CultureInfo.CurrentCulture,
				ErrorStringResources.UpdateAPIKeySuccess,
				apiKey,
				customerLicenseDetailsBase.CustomerId));
		}

		/// <summary>
		/// Gets customer license details
		/// </summary>
		/// <param name="apiKey">API key</param>
		/// <returns>Returns customer license details</returns>
		[HttpGet]
		[Route("services/sdk/ocr/v1/apikey")]
		[SwaggerResponse(HttpStatusCode.BadRequest, "If apiKey is not found")]
		[SwaggerResponse(HttpStatusCode.OK, "Gets customer license details", typeof(CustomerLicenseDetails))]
		public HttpResponseMessage GetCustomerLicenseDetails([FromUri]string apiKey)
		{
			CustomerLicenseDetails customerLicenseDetails = null;
			try
			{
				this.ThrowIfRequestedFromNonOCR();
				// The header key authorises the request, while apiKey from the query is the key
				// being looked up.
				string getApiKey = RetrieveApiKeyFromHeader("x-api-key");

				using (CoreServiceChannelFactory<ServiceModel.ICloudOCRService> factory =
							CoreServicesCommunicator.CreateCoreCloudOCRServiceChannelFactory())
				{
					CoreModels.CloudOCR.CustomerLicenseDetails customerLicenseDetailsResponse =
						factory.CreateChannel().GetCustomerLicenseDetails(getApiKey, apiKey);
					if (customerLicenseDetailsResponse != null)
					{
						customerLicenseDetails = new CustomerLicenseDetails();
						customerLicenseDetails.ConvertFromCoreModel(customerLicenseDetailsResponse);
					}
				}
			}
			catch (Exception exception)
			{
				return CreateErrorResponse(exception);
			}

			return CreateResponse(customerLicenseDetails);
		}

		/// <summary>
		/// Gets API keys associated for the customer
		/// </summary>
		/// <param name="customerId">Customer Id</param>
		/// <returns>Returns API keys associated for the customer</returns>
		[HttpGet]
		[Route("services/sdk/ocr/v1/apikeysForCustomer")]
		[SwaggerResponse(HttpStatusCode.OK, "The collection of Customer license details", typeof(SdkModel.CloudOCR.CustomerLicenseDetailsCollection))]
		[SwaggerResponse(HttpStatusCode.BadRequest, "If customerId is not found")]
		public HttpResponseMessage GetAPIKeysForCustomer([FromUri]string customerId)
		{
			var customerLicenseDetailsCollection = new SdkModel.CloudOCR.CustomerLicenseDetailsCollection();
			try
			{
				ArgumentValidator.ValidateStringForNotNullOrEmpty(
					"customerId", customerId);
				this.ThrowIfRequestedFromNonOCR();
				string apiKey = RetrieveApiKeyFromHeader("x-api-key");

				using (CoreServiceChannelFactory<ServiceModel.ICloudOCRService> factory =
							CoreServicesCommunicator.CreateCoreCloudOCRServiceChannelFactory())
				{
					CoreModels.CloudOCR.CustomerLicenseDetailsCollection customerLicenseDetailsCollectionResponse =
						factory.CreateChannel().GetAPIKeysForCustomer(apiKey, customerId);

					// The collection starts empty, so an error path never returns a half-filled
					// collection. Errors return early through the catch.
					customerLicenseDetailsCollection.ConvertFromCoreModel(customerLicenseDetailsCollectionResponse);
				}
			}
			catch (Exception exception)
			{
				return CreateErrorResponse(exception);
			}

			return CreateResponse(customerLicenseDetailsCollection);
		}

		/// <summary>
		/// Schedules OCR process and returns operation Id
		/// </summary>
		/// <param name="language">Language of the OCR process</param>
		/// <param name="createPdf">Boolean indicating if generated pdf is requested</param>
		/// <param name="ocrMode">
		/// OCR mode (1 - SpeedOptimised, 2 - WordOptimised). When the value is missing, SpeedOptimised is used.
		/// </param>
		/// <param name="imagePerfection">Boolean indicating if image perfection is requested</param>
		/// <param name="returnPerfectedImage">Boolean indicating if perfected image is requested</param>
		/// <param name="orientationDetection">Boolean indicating if Orientation Detection is requested</param>
		/// <param name="returnOCRData">Flag indicating if the OCR data (content in OCRDocument model) is requested
		/// </param>
		/// <returns>Returns the operation Id of the OCR process</returns>
		[SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed",
			Justification = "The API has optional params")]
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
			Justification = "We need to catch all the exceptions")]
		[HttpPost]
		[Route("services/sdk/ocr/v1/performAsync")]
		[SwaggerResponse(HttpStatusCode.OK, "The operation Id. This will be the input for getResult api.")]
		[SwaggerResponse(HttpStatusCode.Forbidden, "If x-api-key is not found")]
		[SwaggerResponse(HttpStatusCode.BadRequest, "If the data provided is invalid or missing")]
		public async Task<HttpResponseMessage> PerformAsync(
			[FromUri] [Required] string language,
			[FromUri] bool createPdf = false,
			[FromUri] short ocrMode = 1,
			[FromUri] bool imagePerfection = true,
			[FromUri] bool returnPerfectedImage = false,
			[FromUri] bool orientationDetection = true,
			[FromUri] bool returnOCRData = true)
		{
			try
			{
				this.ThrowIfRequestedFromNonOCR();
				string apiKey = RetrieveApiKeyFromHeader("x-api-key");
				string mimeType = GetMimeTypeFromHeader();

				// Passes the language value as both the name and the value. The Required check
				// only fails on null or an empty or whitespace string.
				this.RequiredFieldValidator(language, language);

				ArgumentValidator.ValidateStringForNotNullOrEmptyOrWhiteSpace("mimeType", mimeType);
				// ContentLength.Value throws when the request has no Content-Length header, for
				// example with chunked upload. That exception is reported through the catch below.
				// The cast to int truncates bodies above int.MaxValue bytes.
				ArgumentValidator.ValidateCountGreaterThanZero("Content", (int)this.Request.Content.Headers.ContentLength.Value);

				byte[] fileData = await this.Request.Content.ReadAsByteArrayAsync();
				using (var factory = CoreServicesCommunicator.CreateCoreCloudOCRServiceChannelFactory())
				{
					ServiceModel.ICloudOCRService channel = factory.CreateChannel();
					// This is a plain cast with no range check. Any short value, such as 7,
					// becomes an OCRMode even if no member has that value.
					var coreOcrMode = (CoreModels.Enumerations.OCRMode)ocrMode;

					var operationId = channel.PerformAsync(
						apiKey,
						mimeType,
						fileData,
						language,
						createPdf,
						coreOcrMode,
						imagePerfection,
						returnPerfectedImage,
						orientationDetection,
						returnOCRData);

					return this.CreateResponse<string>(operationId);
				}
			}
			catch (Exception exception)
			{
				return CreateErrorResponse(exception);
			}
		}

		/// <summary>
		/// Gets result of OCR process for the given operation Id
		/// </summary>
		/// <param name="operationId">Operation Id received from the OCR Inport</param>
		/// <returns>OCR document or Generated PDF or Perfected image if the process is completed successfully</returns>
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "All errors must be caught")]
		[HttpPost]
		[Route("services/sdk/ocr/v1/getResult")]
		[SwaggerResponse(HttpStatusCode.OK, @"OCRDocument object containing information about pages and words. If requested only to return OCR, it returns JSON.
            If only generated pdf or perfected image is requested, it returns byte array content.
            If multiple data is requested, it returns multipart content")]
		[SwaggerResponse(HttpStatusCode.BadRequest, "If the data is invalid or missing")]
		[SwaggerResponse(HttpStatusCode.Accepted, "The request is accepted and OCR processing is in progress")]
		public HttpResponseMessage GetResult([FromUri][Required] string operationId)
		{
			try
			{
				this.ThrowIfRequestedFromNonOCR();
				string apiKey = RetrieveApiKeyFromHeader("x-api-key");

				this.RequiredFieldValidator(operationId, operationId);

				using (var factory = CoreServicesCommunicator.CreateCoreCloudOCRServiceChannelFactory())
				{
					ServiceModel.ICloudOCRService channel = factory.CreateChannel();
					CoreModels.CloudOCR.OCRDocumentResult ocrResult = channel.GetResult(apiKey, operationId);

					// An unfinished job answers 202 Accepted with a pending message instead of
					// data. The caller is expected to poll again with the same operation id.
					if (ocrResult.Status == OcrResultStatus.InProgress)
					{
						return this.CreateResponseWithStatus(
							Strings.GetString(StringName.PendingOperation),
							HttpStatusCode.Accepted);
					}

					// An async job's flags are rebuilt from the stored document: a PDF or image is
					// reported only when its blob id is non-empty. ReturnOcrData is read without a
					// null check, so a finished result must carry an OCRDocument.
					return GenerateOcrDocumentResponse(
						ocrResult.OCRDocument,
						ocrResult.OCRDocument.ReturnOcrData,
						!string.IsNullOrEmpty(ocrResult.OCRDocument?.ReturnedGeneratedPdfBlobId),
						!string.IsNullOrEmpty(ocrResult.OCRDocument?.ReturnedPerfectedImageBlobId));
				}
			}
			catch (Exception exception)
			{
				return CreateErrorResponse(exception);
			}
		}

		/// <summary>
		/// Gets supported languages
		/// </summary>
		/// <returns>Returns the list of supported languages</returns>
		[HttpGet]
		[Route("services/sdk/ocr/v1/languages")]
		[SwaggerResponse(HttpStatusCode.OK, "The list of supported languages", typeof(SdkModel.Server.StringCollection))]
		[SwaggerResponse(HttpStatusCode.Forbidden, "If x-api-key is not found")]
		public HttpResponseMessage GetSupportedLanguages()
		{
			var stringCollection = new SdkModel.Server.StringCollection();
			try
			{
				this.ThrowIfRequestedFromNonOCR();
				string apiKey = RetrieveApiKeyFromHeader("x-api-key");

				using (CoreServiceChannelFactory<ServiceModel.ICloudOCRService> factory =
							CoreServicesCommunicator.CreateCoreCloudOCRServiceChannelFactory())
				{
					CoreModels.StringCollection coreStringCollection =
										factory.CreateChannel().GetSupportedLanguages(apiKey);

					// This assumes the core service returns a non-null collection. An exception
					// here is turned into an error response by the catch.
					stringCollection.AddRange(coreStringCollection);
				}
			}
			catch (Exception exception)
			{
				return CreateErrorResponse(exception);
			}

			return CreateResponse(stringCollection);
		}

		/// <summary>
		/// Gets page count of the customer's cloud ocr usage
		/// </summary>
		/// <param name="customerId">List of customer ids</param>
		/// <param name="apiKey">API Key</param>
		/// <param name="startDate">Start date</param>
		/// <param name="endDate">End date</param>
		/// <returns>Returns the page count for the specified customer and date range. If customer is not specified, page count for all customers is returned</returns>
		[HttpGet]
		[Route("services/sdk/ocr/v1/pageCount")]
		[SwaggerResponse(HttpStatusCode.OK, "The page count", typeof(int))]
		[SwaggerResponse(HttpStatusCode.Forbidden, "If data provided is invalid or missing")]
		public HttpResponseMessage GetPageCount([FromUri]string customerId = "", [FromUri]string apiKey = "", [FromUri]DateTime? startDate = null, [FromUri]DateTime? endDate = null)
		{
			// Empty customerId or apiKey and null dates are forwarded as they are. Per the
			// summary, an unspecified customer means all customers.
			int pageCount = 0;
			try
			{
				this.ThrowIfRequestedFromNonOCR();
				string getApiKey = RetrieveApiKeyFromHeader("x-api-key");
				using (CoreServiceChannelFactory<ServiceModel.ICloudOCRService> factory =
							CoreServicesCommunicator.CreateCoreCloudOCRServiceChannelFactory())
				{
					pageCount = factory.CreateChannel().GetPageCount(getApiKey, customerId, apiKey, startDate, endDate);
				}
			}
			catch (Exception exception)
			{
				return CreateErrorResponse(exception);
			}

			return CreateResponse(pageCount);
		}

		/// <summary>
		/// Perform a synchronous OCR to the passed in filedata
		/// </summary>
		/// <param name="language">Language of the OCR process</param>
		/// <param name="createPdf">Boolean indicating if generated pdf is requested</param>
		/// <param name="ocrMode">OCR
		/// mode (1 - SpeedOptimised, 2 - WordOptimised). When the value is missing, SpeedOptimised is used.</param>
		/// <param name="imagePerfection">Boolean indicating if image perfection is requested</param>
		/// <param name="returnPerfectedImage">Boolean indicating if perfected image is requested</param>
		/// <param name="orientationDetection">Boolean indicating if Orientation Detection is requested</param>
		/// <param name="returnOCRData">Flag indicating if the OCR data (content in OCRDocument model) is
		/// requested</param>
		/// <returns>Returns the OCR Data</returns>
		[SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope")]
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		[SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed")]
		[HttpPost]
		[Route("services/sdk/ocr/v1/performSync")]
		[SwaggerResponse(HttpStatusCode.OK, @"OCRDocument object containing information about pages and OCR words. If only generated pdf or perfected image is requested,
            it returns byte array content. If multiple data is requested, it returns multipart content")]
		[SwaggerResponse(HttpStatusCode.Forbidden, "If data is invalid or missing")]
		public async Task<HttpResponseMessage> PerformSync(
			[FromUri]
			[Required]
			string language,
			[FromUri]bool createPdf = false,
			[FromUri]short ocrMode = 1,
			[FromUri]bool imagePerfection = true,
			[FromUri]bool returnPerfectedImage = false,
			[FromUri]bool orientationDetection = true,
			[FromUri]bool returnOCRData = true)
		{
			try
			{
				this.ThrowIfRequestedFromNonOCR();

				string apiKey = RetrieveApiKeyFromHeader("x-api-key");
				string mimeType = GetMimeTypeFromHeader();

				ArgumentValidator.ValidateStringForNotNullOrEmptyOrWhiteSpace("mimeType", mimeType);
				// This is the same Content-Length requirement as PerformAsync: the header must be
				// present and greater than zero before the body is read into memory.
				ArgumentValidator.ValidateCountGreaterThanZero("Content", (int)this.Request.Content.Headers.ContentLength.Value);

				byte[] fileData = await this.Request.Content.ReadAsByteArrayAsync();
				using (var factory = CoreServicesCommunicator.CreateCoreCloudOCRServiceChannelFactory())
				{
					ServiceModel.ICloudOCRService channel = factory.CreateChannel();
					// Unlike PerformAsync's plain cast, Enum.Parse rejects a non-numeric string. A
					// numeric string with no named member is still accepted, so an out-of-range
					// mode still passes through.
					var coreOcrMode =
						(CoreModels.Enumerations.OCRMode)
						Enum.Parse(
							typeof(CoreModels.Enumerations.OCRMode),
							ocrMode.ToString(CultureInfo.InvariantCulture));

					CoreModels.CloudOCR.OCRDocument ocrDocument = channel.PerformSync(
						apiKey,
						mimeType,
						fileData,
						language,
						createPdf,
						coreOcrMode,
						imagePerfection,
						returnPerfectedImage,
						orientationDetection,
						returnOCRData);

					// The perfected image is returned only when image perfection also ran. So
					// returnPerfectedImage=true with imagePerfection=false yields no image part.
					return GenerateOcrDocumentResponse(ocrDocument, returnOCRData, createPdf, imagePerfection && returnPerfectedImage);
				}
			}
			catch (Exception exception)
			{
				return CreateErrorResponse(exception);
			}
		}

		/// <summary>
		/// Fetches the mimeType from the content headers
		/// </summary>
		/// <returns>Returns the mime type from header</returns>
		private string GetMimeTypeFromHeader()
		{
			IEnumerable<string> mimeValues;
			// TryGetValues leaves mimeValues null when the header is absent. That case maps to an
			// empty string, which the callers then reject as missing.
			this.ActionContext.Request.Content.Headers.TryGetValues("Content-Type", out mimeValues);
			if (mimeValues != null)
			{
				return mimeValues.FirstOrDefault();
			}

			return string.Empty;
		}

		/// <summary>
		/// Generates the OCR Document response containing information about pages and words or Generated pdf or Perfected image if requested
		/// </summary>
		/// <param name="coreDocument">Core OCR Document containing the OCR data</param>
		/// <param name="returnOcrData">Flag indicating if Ocr data is requested</param>
		/// <param name="createPdf">Flag indicating if generated PDF is requested</param>
		/// <param name="returnPerfectedImage">Flag indicating if perfected image is requested</param>
		/// <returns>Http response containing OCR data or Generated pdf or perfected image</returns>
		[SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "Response Message must not be removed at this point as it returns this data to the caller")]
		private HttpResponseMessage GenerateOcrDocumentResponse(CoreModels.CloudOCR.OCRDocument coreDocument, bool returnOcrData, bool createPdf, bool returnPerfectedImage)
		{
			// The OCR document is always converted, even when only a PDF or image is returned. So
			// coreDocument must not be null here.
			var ocrDocument = new OCRDocument();
			ocrDocument.ConvertFromCoreModel(coreDocument);

			var generatedPdf = new BinaryData();
			var perfectedImage = new BinaryData();
			// A missing PDF or image leaves an empty BinaryData. If that output is still
			// requested, its Data is then passed to ByteArrayContent below.
			if (coreDocument.ReturnedGeneratedPDF != null)
			{
				generatedPdf.ConvertFromCoreModel(coreDocument.ReturnedGeneratedPDF);
			}

			if (coreDocument.ReturnedPerfectedImage != null)
			{
				perfectedImage.ConvertFromCoreModel(coreDocument.ReturnedPerfectedImage);
			}

			// OCR data alone is returned as a plain serialised object, not a multipart response.
			if (returnOcrData && !createPdf && !returnPerfectedImage)
			{
				return this.CreateResponse(ocrDocument, true);
			}

			// Past this point at least one of PDF or perfected image was requested, or nothing was
			// requested at all. With no flags set, the response goes back with no content.
			var response = new HttpResponseMessage();
			if (createPdf && !returnOcrData && !returnPerfectedImage)
			{
				HttpContent reponseContent = new ByteArrayContent(generatedPdf.Data);
				response.Content = reponseContent;
				reponseContent.Headers.ContentType = new MediaTypeHeaderValue(generatedPdf.MimeType);
				return response;
			}

			if (!createPdf && !returnOcrData && returnPerfectedImage)
			{
				HttpContent reponseContent = new ByteArrayContent(perfectedImage.Data);
				response.Content = reponseContent;
				reponseContent.Headers.ContentType = new MediaTypeHeaderValue(perfectedImage.MimeType);
				return response;
			}

			// Reached only when two or more of the three outputs are requested, since each
			// single-output case has already returned above. The check also leaves the content
			// empty when all three flags are false.
			if (createPdf || returnOcrData || returnPerfectedImage)
			{
				response.Content = this.CreateMultipartContent(
					returnOcrData, createPdf, returnPerfectedImage, ocrDocument, generatedPdf, perfectedImage);
			}

			return response;
		}

		/// <summary>
		/// Utility function to create the response content to be multipart
		/// </summary>
		/// <param name="returnOCRData">Flag indicating if OCR Data to include in the multipart content</param>
		/// <param name="createPdf">Flag indicating if PDF document to include in the multipart content</param>
		/// <param name="returnPerfectedImage">Flag indicating if Perfected Image to include in the multipart content</param>
		/// <param name="ocrDocument">OCR Document</param>
		/// <param name="pdf">Generated PDF document</param>
		/// <param name="perfectedImage">Perfected image</param>
		/// <returns>Multipart content which contains a combination of OCR data, generated pdf and perfected image if requested</returns>
		[SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope")]
		private MultipartContent CreateMultipartContent(bool returnOCRData, bool createPdf, bool returnPerfectedImage, SdkModel.CloudOCR.OCRDocument ocrDocument, BinaryData pdf, BinaryData perfectedImage)
		{
			// The boundary is fixed, so every multipart response uses the same separator. It must
			// never appear inside the PDF or image bytes.
			var multipartContent = new System.Net.Http.MultipartContent("mixed", "7D38687CDEB947DBBCD6BD87E29381AC");
			if (returnOCRData)
			{
				// The OCR data part is always serialised as JSON here, whatever formatter the
				// request negotiated, so clients can parse it without checking Accept.
				var httpContent = new System.Net.Http.ObjectContent<SdkModel.CloudOCR.OCRDocument>(
										ocrDocument,
										new JsonMediaTypeFormatter());
				multipartContent.Add(httpContent);
			}

			if (createPdf)
			{
				HttpContent httpContent = new ByteArrayContent(pdf.Data);
				httpContent.Headers.ContentType = new MediaTypeHeaderValue(pdf.MimeType);
				// Content-Length is set explicitly from the byte count, so each part declares its
				// exact size inside the multipart body.
				httpContent.Headers.ContentLength = pdf.Data.Length;
				httpContent.Headers.ContentEncoding.Add("binary");
				ContentDispositionHeaderValue contentDispositionHeaderValue = new ContentDispositionHeaderValue("attachment");
				contentDispositionHeaderValue.FileName = "generated.pdf";
				httpContent.Headers.ContentDisposition = contentDispositionHeaderValue;
				multipartContent.Add(httpContent);
			}

			if (returnPerfectedImage)
			{
				HttpContent httpContent = new ByteArrayContent(perfectedImage.Data);
				httpContent.Headers.ContentType = new MediaTypeHeaderValue(perfectedImage.MimeType);
				httpContent.Headers.ContentLength = perfectedImage.Data.Length;
				// A file name is set only for jpeg, png and tiff. For any other mime type the
				// attachment disposition carries no file name.
				var fileName = new ContentDispositionHeaderValue("attachment");
				if (perfectedImage.MimeType == "image/jpeg")
				{
					fileName.FileName = "generatedImage.jpeg";
				}
				else if (perfectedImage.MimeType == "image/png")
				{
					fileName.FileName = "generatedImage.png";
				}
				else if (perfectedImage.MimeType == "image/tiff")
				{
					fileName.FileName = "generatedImage.tiff";
				}

				httpContent.Headers.ContentDisposition = fileName;
				httpContent.Headers.ContentEncoding.Add("binary");
				multipartContent.Add(httpContent);
			}

			return multipartContent;
		}

		/// <summary>
		/// The name and value arguments are reversed compared with RequiredAttribute.Validate,
		/// which takes the value first and then the name. Callers pass the same string for both.
		/// </summary>
		private void RequiredFieldValidator(string name, object value)
		{
			var requiredformAttribute = new RequiredAttribute();
			requiredformAttribute.Validate(value, name);
		}
	}
}
