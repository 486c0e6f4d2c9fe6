/*
 * Exposes four REST endpoints under services/sdk/extract/v1 that pass cloud extraction work to a
 * core service. Each action first calls ThrowIfRequestedFromNonOCR. It then opens a
 * CoreServiceChannelFactory<ICloudExtractService> for a single call and disposes it, and turns any
 * exception into an error response. Three actions read the license serial number from the
 * "If-Match-1" header, while DeleteSecret reads a key from "x-api-key". ExtractDocument takes
 * multipart form data: a JSON value "ExtractDocumentInputData" plus "Page[n].ImageFile" file parts
 * paired with "Page[n].OCRData" form values, which private helpers parse into
 * ExtractDocumentDetails. Core RuntimeField2 results are mapped into ExtractedDocumentField and
 * ExtractedTableCell objects, unless the core returns a ready JSON result.
 */
namespace Agility.Sdk.Services.Extract
{
    #region namespaces

    using System;
    using System.Collections.Specialized;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using System.Linq;
    using System.Net;
    using System.Net.Http;
    using System.Threading.Tasks;
    using System.Web.Http;
    using System.Globalization;
    using System.Diagnostics.CodeAnalysis;

    using Agility.Common;
    using DalsaTix.Common;
    using Agility.Common.Validation;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Logging;
    using DalsaTix.Common.Xml;

    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Capture;
    using DalsaTix.Core.Model.CloudExtract;
    using DalsaTix.Core.Model.Factories;
    using DalsaTix.Core.Model.Interfaces.Services;

    using Agility.Sdk.Services.Rest;

    using Agility.Sdk.Model.CloudExtract;
    using Agility.Sdk.Model.Rest.Variables;
    using Newtonsoft.Json;
    using Swashbuckle.Swagger.Annotations;
    using JsonConverter = DalsaTix.Common.Xml.JsonConverter;

    #endregion namespaces

    /// <summary>
    /// Cloud Extract handling main controller.
    /// </summary>
    [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
    public class CloudExtractController : BaseApiController
    {

        /// <summary>
        /// Generates a secret for the customer license data
        /// </summary>
        /// <param name="customerLicenseData">customer license data</param>
        /// <returns>Generated secret</returns>
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "All errors must be caught")]
        [HttpPost]
        [Route("services/sdk/extract/v1/generateSecret")]
        [SwaggerResponse(HttpStatusCode.OK, Type = typeof(Agility.Sdk.Model.CloudExtract.GeneratedSecret))]
        public HttpResponseMessage GenerateSecret([FromBody]string customerLicenseData)
        {
            // The empty result is created before the try so that the success return after the
            // using block can hand it back.
            var generatedSecret = new GeneratedSecret();
            try
            {
                Logger.LogMessage("Generate Secret() >> Validate cloud OCR is turned on.", LogCategory.Verbose);
                // This check runs before the body is validated, so a non-OCR request is refused
                // even when the body is empty; any exception from here on is caught below and
                // becomes an error response.
                this.ThrowIfRequestedFromNonOCR();

                ArgumentValidator.ValidateStringForNotNullOrEmpty("customerLicenseData", customerLicenseData);
                Logger.LogMessage("Generate Secret() >> Get the license key from the header.", LogCategory.Verbose);

                // The value of the custom "If-Match-1" header is used as the license serial
                // number; a missing or empty header takes the else branch and raises a
                // CloudExtractLicenseKeyMissing user error instead of calling the core service.
                var serialNumber = this.RetrieveCustomHeaderValue("If-Match-1");
                if (!string.IsNullOrEmpty(serialNumber))
                {
                    Logger.LogMessage("Generate Secret() >> Create method call to Generate Secret of Core service ", LogCategory.Verbose);
                    // The factory lives for this one call only, and the channel it creates is used
                    // only inside the using block that disposes the factory.
                    using (CoreServiceChannelFactory<ICloudExtractService> factory = CoreServicesCommunicator.CreateCoreCloudExtractServiceChannelFactory())
                    {
                        ICloudExtractService channel = factory.CreateChannel();
                        Logger.LogMessage("Generate Secret() >> Invoke Core Service's Generate Secret Method ", LogCategory.Verbose);

                        // The core service derives the secret from the body's license data
                        // together with the header serial number; only the returned string is
                        // copied into the response object.
                        generatedSecret.Secret = channel.GenerateSecret(customerLicenseData, serialNumber);
                    }
                }
                else
                {
                    Logger.LogMessage("Generate Secret() >> The license key is not provided in header.", LogCategory.Verbose);
                    throw ExceptionHandler.CreateUserException(ErrorCode.CloudExtractLicenseKeyMissing, null);
                }
            }
            catch (Exception ex)
            {
                // Validation failures, the missing-header user error and core service failures all
                // end up here, so no exception escapes the action.
                return CreateErrorResponse(ex);
            }
            // Reached only when the core call returned without throwing.
            return this.CreateResponse(generatedSecret, false);
        }

        /// <summary>
        /// Extract the document
        /// </summary>
        /// <param name="type">document type</param>
        /// <returns>Extracted document object</returns>
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "All errors must be caught")]
        [HttpPost]
        [Route("services/sdk/extract/v1/extractDocument")]
        public HttpResponseMessage ExtractDocument([FromUri, Required]string type)
        {
            // This default is replaced on the success path by the mapped core result.
            var extractedDocumentFields = new ExtractedDocumentFieldCollection();
            try
            {
                Logger.LogMessage("Extract Document() controller >> Validate cloud OCR is turned on.", LogCategory.Verbose);
                this.ThrowIfRequestedFromNonOCR();

                // Only multipart bodies are accepted; the 415 HttpResponseException is thrown
                // inside the try, so the catch below passes it to CreateErrorResponse like any
                // other error.
                if (!Request.Content.IsMimeMultipartContent())
                {
                    throw new HttpResponseException(HttpStatusCode.UnsupportedMediaType);
                }

                // The whole request body is read as one string and later handed to the core
                // service as ocrData, alongside the per-page OCR data that the multipart parse
                // extracts; .Result blocks the request thread until the read finishes.
                var ocrData = Request.Content.ReadAsStringAsync().Result;

                // Blocks on the async multipart parse; an error inside it, such as a file part
                // with an unrecognised name, arrives here wrapped in an AggregateException, which
                // the catch below still handles.
                var extractDocumentDetails = GetExtractDocumentDetailsFromMultipartFormData().Result;

                // The document type comes from the query string and is set after the parse,
                // because the parsed form data never supplies it.
                extractDocumentDetails.DocumentTypeName = type;
                extractDocumentDetails.SerialNumber = this.RetrieveCustomHeaderValue("If-Match-1");
                var secret = this.RetrieveCustomHeaderValue("If-Match-2");

                // Both the serial number from "If-Match-1" and the secret from "If-Match-2" must
                // be non-empty; if either is missing, the same license-key-missing user error as
                // in GenerateSecret is raised.
                if (!string.IsNullOrEmpty(extractDocumentDetails.SerialNumber) && !string.IsNullOrEmpty(secret))
                {
                    Logger.LogMessage("Extract Document() controller >> Create method call to Extract Document of Core service ", LogCategory.Verbose);
                    Logger.LogMessage("Extract Document()) controller >> Performing Extraction for  document type {0}", type);
                    using (CoreServiceChannelFactory<ICloudExtractService> factory = CoreServicesCommunicator.CreateCoreCloudExtractServiceChannelFactory())
                    {
                        ICloudExtractService channel = factory.CreateChannel();
                        Logger.LogMessage("Extract Document controller >> Invoke Core Service's Extract Document Method ", LogCategory.Verbose);
                        // A single core call performs the extraction from the parsed details, the
                        // raw body text and the header secret; BuildExtractDocumentResponse then
                        // maps its RuntimeField2 results.
                        var coreRuntimeFields = channel.ExtractDocument(extractDocumentDetails, ocrData, secret);
                        extractedDocumentFields = BuildExtractDocumentResponse(coreRuntimeFields);
                    }
                }
                else
                {
                    Logger.LogMessage("Extract Document() controller >> The license key is not provided in header.", LogCategory.Verbose);
                    throw ExceptionHandler.CreateUserException(ErrorCode.CloudExtractLicenseKeyMissing, null);
                }

                // The response is built inside the try, so a failure while creating it is also
                // turned into an error response.
                return this.CreateResponse(extractedDocumentFields, false);
            }
            catch (Exception ex)
            {
                return CreateErrorResponse(ex);
            }
        }


        /// <summary>
        /// Get all document types and fields
        /// </summary>
        /// <param name="advancedPremium">specifies whether to use advanced premium(ML) document types</param>
        /// <returns>All document types</returns>
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification = "This is allowed")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "All errors must be caught")]
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This must be a method not a property.")]
        [HttpGet]
        [Route("services/sdk/extract/v1/documentTypesAndFields")]
        [SwaggerResponse(HttpStatusCode.OK, Type = typeof(Agility.Sdk.Model.CloudExtract.DocumentTypeInfoCollection))]
        public HttpResponseMessage GetDocumentTypesAndFields([FromUri]bool advancedPremium = false)
        {

            // This is the SDK-model collection; the core service returns the core-model type of
            // the same name, which is why both are written fully qualified.
            var documentTypes = new Agility.Sdk.Model.CloudExtract.DocumentTypeInfoCollection();
            try
            {
                Logger.LogMessage("Get Document Types And Fields() >> Validate cloud OCR is turned on.", LogCategory.Verbose);
                this.ThrowIfRequestedFromNonOCR();

                Logger.LogMessage("Get Document Types And Fields() >> Get the license key from the header.", LogCategory.Verbose);

                var serialNumber = this.RetrieveCustomHeaderValue("If-Match-1");
                // As in GenerateSecret, an empty "If-Match-1" header yields
                // CloudExtractLicenseKeyMissing without contacting the core service.
                if (!string.IsNullOrEmpty(serialNumber))
                {
                    Logger.LogMessage("Get Document Types And Fields() >> Create method call to Get Document Types And Fields of Core service ", LogCategory.Verbose);
                    using (CoreServiceChannelFactory<ICloudExtractService> factory = CoreServicesCommunicator.CreateCoreCloudExtractServiceChannelFactory())
                    {
                        ICloudExtractService channel = factory.CreateChannel();
                        Logger.LogMessage("Get Document Types And Fields() >> Invoke Core Service's Document Types And Fields Method ", LogCategory.Verbose);
                        var coreDocumentTypes = new DalsaTix.Core.Model.CloudExtract.DocumentTypeInfoCollection();
                        // advancedPremium is false when the query string omits it; the core result
                        // replaces the collection created on the line above.
                        coreDocumentTypes = channel.GetDocumentTypesAndFields(serialNumber, advancedPremium);
                        // ConvertFromCoreModel fills the SDK collection declared before the try,
                        // which the final CreateResponse returns.
                        documentTypes.ConvertFromCoreModel(coreDocumentTypes);
                    }
                }
                else
                {
                    Logger.LogMessage("Get Document Types And Fields() >> The license key is not provided in header.", LogCategory.Verbose);
                    throw ExceptionHandler.CreateUserException(ErrorCode.CloudExtractLicenseKeyMissing, null);
                }
            }
            catch (Exception ex)
            {
                return CreateErrorResponse(ex);
            }
            return this.CreateResponse(documentTypes, false);
        }

        /// <summary>
        /// Deletes the secret of a license serial number
        /// </summary>
        /// <param name="licenseSerialNumber">License serial number</param>
        /// <returns>message</returns>
        [SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        [HttpDelete]
        [Route("services/sdk/extract/v1/secret")]
        public HttpResponseMessage DeleteSecret([FromUri, Required]string licenseSerialNumber)
        {
            try
            {
                // Here the parameter check comes before the OCR check, the reverse of
                // GenerateSecret's order, so it runs even for a non-OCR request.
                ArgumentValidator.ValidateStringForNotNullOrEmpty("licenseSerialNumber", licenseSerialNumber);

                Logger.LogMessage("Delete Secret() >> Validate cloud OCR is turned on.", LogCategory.Verbose);
                this.ThrowIfRequestedFromNonOCR();

                // This action does not read "If-Match-1"; it sends the value of the "x-api-key"
                // header to the core service together with the serial number from the query
                // string.
                var cloudSecret = this.RetrieveApiKeyFromHeader("x-api-key");

                using (CoreServiceChannelFactory<ICloudExtractService> factory = CoreServicesCommunicator.CreateCoreCloudExtractServiceChannelFactory())
                {
                    ICloudExtractService channel = factory.CreateChannel();
                    Logger.LogMessage("Delete Secret() >> Invoke Core Service's Delete Secret Method ", LogCategory.Verbose);

                    // The core call returns nothing; success is signalled only by the absence of
                    // an exception.
                    channel.DeleteSecret(cloudSecret, licenseSerialNumber);
                }
            }
            catch (Exception ex)
            {
                return CreateErrorResponse(ex);
            }
            // The success message is a localized string formatted with the serial number whose
            // secret was deleted.
            return this.CreateResponse(Strings.GetString(StringName.CloudExtractSecretDeletedSuccessfully, new object[] { licenseSerialNumber }), false);
        }

        /// <summary>
        /// Gets the extract document details from mutlipart form data
        /// </summary>
        /// <returns>extract document details</returns>
        private async Task<ExtractDocumentDetails> GetExtractDocumentDetailsFromMultipartFormData()
        {
            // The new details object is filled from two sources: the JSON form value for
            // document-wide settings and the file parts for the pages.
            var extractDocumentDetails = new ExtractDocumentDetails();
            // RestMultipartFormDataStreamProvider splits the body into plain form values
            // (FormData) and file parts (Files); ConfigureAwait(false) lets the continuations run
            // without the request context held by the caller that blocks on .Result.
            var provider = await Request.Content.ReadAsMultipartAsync(new RestMultipartFormDataStreamProvider()).ConfigureAwait(false);
            NameValueCollection formDataInputs = provider.FormData;


            //Add extract document form data into extract document request
            var coreExtractDocumentFormData = JsonConverter.ConvertFromJson<ExtractDocumentInputData>(formDataInputs["ExtractDocumentInputData"], false, false, false);

            extractDocumentDetails.MachineId = coreExtractDocumentFormData.MachineId;
            extractDocumentDetails.UtcTimestamp = coreExtractDocumentFormData.UtcTimestamp;
            extractDocumentDetails.IsPremium = coreExtractDocumentFormData.IsPremium;
            extractDocumentDetails.DisableCollection = coreExtractDocumentFormData.DisableCollection;
            extractDocumentDetails.AdvancedPremium = coreExtractDocumentFormData.AdvancedPremium;
            // FieldsToExtract is flattened into one comma-separated string, e.g. the list
            // InvoiceNumber, Total becomes "InvoiceNumber,Total".
            extractDocumentDetails.FieldsToExtract = string.Join(",", coreExtractDocumentFormData.FieldsToExtract);

            //Add fields that were specifically in multipart form data into extract document request.
            IList<HttpContent> imageFiles = provider.Files;
            // Every file part must be a page image; the first part whose name fails
            // IsPageImageFormDataName aborts the whole parse with
            // ExtractDocumentMultiPartFormDataInvalid, and pages are added in the order their
            // parts arrived.
            for (int i = 0; i < imageFiles.Count; i++)
            {
                var imageFile = imageFiles[i];
                // Content-Disposition names usually arrive wrapped in double quotes, which are
                // stripped so that a name like Page[1].ImageFile can be matched exactly.
                var imageFileFormDataName = imageFile.Headers.ContentDisposition.Name.Replace("\"", string.Empty);
                if (IsPageImageFormDataName(imageFileFormDataName))
                {
                    // Each page pairs the image bytes with the form value named after its part,
                    // e.g. Page[2].ImageFile takes its OCR text from Page[2].OCRData, and a
                    // missing form value leaves OCRData null; a part without Content-Type is
                    // treated as image/tiff.
                    var pageOCRData = new PageOCRData
                    {
                        ImageData = await imageFile.ReadAsByteArrayAsync().ConfigureAwait(false),
                        OCRData = formDataInputs[ConstructOCRDataFormDataName(imageFileFormDataName)],
                        MimeType = imageFile.Headers.ContentType == null ? "image/tiff" : imageFile.Headers.ContentType.MediaType
                    };
                    // The file name is built after MimeType is set because its extension depends
                    // on the mime type.
                    pageOCRData.FileName = ConstructPageImageFileName(imageFileFormDataName, pageOCRData.MimeType);
                    extractDocumentDetails.PageOCRDataCollection.Add(pageOCRData);
                }
                else
                {
                    //Throw invalid multi part form data.
                    throw ExceptionHandler.CreateUserException(ErrorCode.ExtractDocumentMultiPartFormDataInvalid, null);
                }
            }
            return extractDocumentDetails;
        }

        /// <summary>
        /// Determines whether form data name is of page image form data name
        /// </summary>
        /// <param name="imageFileFormDataName">image file form data name</param>
        /// <returns>true /false</returns>
        private bool IsPageImageFormDataName(string imageFileFormDataName)
        {            
            // Finds the first '[' and the position just past the first ']'; for Page[3].ImageFile
            // these are 4 and 7.
            var indexOfStartingCurBrace = imageFileFormDataName.IndexOf("[", StringComparison.Ordinal);
            var indexOfEndingCurBrace = imageFileFormDataName.IndexOf("]", StringComparison.Ordinal) + 1;
            // No '[' at all, or a ']' that is missing or comes before the '[', rules the name out;
            // this also keeps the Substring below from receiving a zero or negative length.
            if (indexOfStartingCurBrace < 0 || indexOfEndingCurBrace <= indexOfStartingCurBrace)
            {
                return false;
            }
            // Takes the bracketed part including both brackets, "[3]" in the example.
            var pageNumberStr = imageFileFormDataName.Substring(indexOfStartingCurBrace, indexOfEndingCurBrace - indexOfStartingCurBrace);
            // The name must be exactly Page, the bracketed part and .ImageFile, compared
            // case-sensitively, so Page[3].ImageFile matches while page[3].ImageFile or
            // xPage[3].ImageFile do not; the text between the brackets is not checked to be a
            // number.
            return imageFileFormDataName == "Page" + pageNumberStr + ".ImageFile";
        }

        /// <summary>
        /// Gets the OCR Data form data name based on image file form data
        /// </summary>
        /// <param name="imageFileFormDataName">image file form data name</param>
        /// <returns>OCR Data form data name</returns>
        private string ConstructOCRDataFormDataName(string imageFileFormDataName)
        {
            // Keeps everything before the first dot and appends .OCRData, so Page[3].ImageFile
            // maps to Page[3].OCRData, the form value that holds that page's OCR text.
            var ocrDataFormDataName = imageFileFormDataName.Split(new[] { '.' })[0] + ".OCRData";
            return ocrDataFormDataName;
        }

        /// <summary>
        /// Gets the page image file name based on form data name
        /// </summary>
        /// <param name="imageFileFormDataName">image file form data name</param>
        /// <param name="mimeType">mimeType</param>
        /// <returns>page image file name</returns>
        private string ConstructPageImageFileName(string imageFileFormDataName, string mimeType)
        {
            var pageNum = imageFileFormDataName.Split(new[] { '.' })[0];
            // For Page[3].ImageFile with image/png, pageNum is Page[3], the characters between '['
            // at index 4 and ']' at index 6 give "3", and the result is Page_3.png;
            // InvariantCulture keeps the formatting independent of the server culture.
            var pageNumber = pageNum.Substring(pageNum.IndexOf('[') + 1, (pageNum.IndexOf(']') - pageNum.IndexOf('[') - 1));
            return string.Format(CultureInfo.InvariantCulture, "Page_{0}{1}", pageNumber, GetFileType(mimeType));
        }

        /// <summary>
        /// Gets file extension type based on mime type
        /// </summary>
        /// <param name="mimeType">mimeType</param>
        /// <returns>file type extension</returns>
        private string GetFileType(string mimeType)
        {
            var fileType = "generatedImage.tiff";
            // The result is one of .jpeg, .png, .pdf or .tiff; matching is exact and
            // case-sensitive, so image/JPEG or an unknown type falls to the default .tiff.
            switch (mimeType)
            {
                case "image/jpeg":
                    fileType = ".jpeg";
                    break;
                case "image/png":
                    fileType = ".png";
                    break;
                case "application/pdf":
                    fileType = ".pdf";
                    break;
                case "image/tiff":
                    fileType = ".tiff";
                    break;
                default:
                    fileType = ".tiff";
                    break;
            }
            return fileType;
        }


        /// <summary>
        /// Converts the RuntimeField object collection to strongly typed ExtractedDocumentFieldCollection
        /// </summary>
        /// <param name="runtimeFields">RuntimeField2 collection</param>
        /// <returns>ExtractedDocumentFieldCollection</returns>
        private ExtractedDocumentFieldCollection BuildExtractDocumentResponse(RuntimeField2Collection runtimeFields)
        {
            //Check to see if this response holds the extract server results
#pragma warning disable CA1304 // Specify CultureInfo

            var extractServerResultsCoreRuntimeField = runtimeFields.FirstOrDefault(r => r.Name == "_EXTRACTSERVERRESULTS_");
            // A field named _EXTRACTSERVERRESULTS_ marks that the core already produced the final
            // result as JSON; when its value is a non-empty string, that JSON is deserialized and
            // returned as is and all other runtime fields are ignored; only the first such field
            // is considered.
            if (extractServerResultsCoreRuntimeField != null)
            {
                // A value that is not a string becomes null through as, and like an empty string
                // it falls through to the field-by-field mapping.
                var extractServerResults = extractServerResultsCoreRuntimeField.Value as string;
                if (!string.IsNullOrEmpty(extractServerResults))
                {
                    var extractedDocumentFields = JsonConverter.ConvertFromJson<ExtractedDocumentFieldCollection>(extractServerResults, false, false, false);
                    return extractedDocumentFields;
                }
            }

            // In the fallback, each runtime field, including a marker field whose value was empty
            // or not a string, becomes one ExtractedDocumentField in the original order.
            var extractedDocumentFieldCollection = new ExtractedDocumentFieldCollection();
            foreach (var runtimeField in runtimeFields)
            {
                extractedDocumentFieldCollection.Add(CreateExtractedDocumentField(runtimeField));
            }

            return extractedDocumentFieldCollection;
        }

        /// <summary>
        /// Creates strongly typed ExtractedDocumentField object from RuntimeField object
        /// </summary>
        /// <param name="runtimeField">RuntimeField2 object</param>
        /// <returns>ExtractedDocumentField</returns>
        private ExtractedDocumentField CreateExtractedDocumentField(RuntimeField2 runtimeField)
        {
            var extractedDocumentField = new ExtractedDocumentField();
            extractedDocumentField.Id = runtimeField.Id;
            extractedDocumentField.Name = runtimeField.Name;
            
            //Convert the value object to a RestVariable string value.
            extractedDocumentField.Value = RestVariableConverter.ConvertObjectValueToString(runtimeField.Value);

            // Confidence, bounding box and page index come from SystemProperties, which is
            // dereferenced without a null check, so every runtime field must carry it.
            extractedDocumentField.Confidence = runtimeField.SystemProperties.Confidence;
            extractedDocumentField.ExtractionConfident = runtimeField.SystemProperties.ExtractionConfident;
            extractedDocumentField.Left = runtimeField.SystemProperties.Left;
            extractedDocumentField.Top = runtimeField.SystemProperties.Top;
            extractedDocumentField.Width = runtimeField.SystemProperties.Width;
            extractedDocumentField.Height = runtimeField.SystemProperties.Height;
            extractedDocumentField.PageIndex = runtimeField.SystemProperties.PageIndex;

            // A field without TableCells leaves ExtractedTableCells at its default rather than
            // getting an empty list.
            if (runtimeField.TableCells != null)
            {
                extractedDocumentField.ExtractedTableCells = new List<ExtractedTableCell>();

                foreach (RuntimeTableCell2 runtimeTableCell in runtimeField.TableCells)
                {
                    // Cells are converted one by one in the order the core returned them.
                    extractedDocumentField.ExtractedTableCells.Add(CreateExtractedTableCell(runtimeTableCell));
                }
            }

            return extractedDocumentField;
        }

        /// <summary>
        /// Creates ExtractedTableCell object from RuntimeTableCell object
        /// </summary>
        /// <param name="runtimeTableCell">RuntimeTableCell2 object</param>
        /// <returns>ExtractedTableCell</returns>
        private ExtractedTableCell CreateExtractedTableCell(RuntimeTableCell2 runtimeTableCell)
        {
            // Copies one cell's column identity, row and column position, the value converted to a
            // RestVariable string, the confidence flag and the bounding box; SystemProperties is
            // dereferenced here too, so every cell must carry it.
            return new ExtractedTableCell
            {
                ColumnId = runtimeTableCell.ColumnId,
                ColumnName = runtimeTableCell.ColumnName,
                Column = runtimeTableCell.Column,
                Row = runtimeTableCell.Row,
                //Convert the value object to a RestVariable string value.
                Value = RestVariableConverter.ConvertObjectValueToString(runtimeTableCell.Value),
                ExtractionConfident = runtimeTableCell.SystemProperties.ExtractionConfident,
                Left = runtimeTableCell.SystemProperties.Left,
                Top = runtimeTableCell.SystemProperties.Top,
                Width = runtimeTableCell.SystemProperties.Width,
                Height = runtimeTableCell.SystemProperties.Height,
                PageIndex = runtimeTableCell.SystemProperties.PageIndex
            };
        }
    }
}
#pragma warning restore CA1304 // Specify CultureInfo
