using DalsaTix.Core.Model.CloudOCR;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Integration.Common.ErrorHandling;
using System;
using System.Diagnostics.CodeAnalysis;
using System.ServiceModel;

namespace DalsaTix.Core.Model.Interfaces.Services
{
    /// <summary>
    /// Defines the cloud OCR service contract.
    /// </summary>
    [ServiceContract]
    public interface ICloudOCRService
    {
        /// <summary>
        /// Gets the OCR license volume.
        /// </summary>
        /// <param name="APIKey">The customer OCR API key.</param>
        /// <returns>The OCR license volume</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        LicenseVolume GetLicenseVolume(string APIKey);

        /// <summary>
        /// Generates the API Key (also called Key ID) that is used for OCR.
        /// </summary>
        /// <param name="adminAPIKey">The TaldeRo license serial number.</param>
        /// <param name="customerLicenseDetails">The customer license details.</param>
        /// <returns>The newly created OCR API key.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string GenerateAPIKey(string adminAPIKey, CustomerLicenseDetails customerLicenseDetails);

        /// <summary>
        /// Deletes the API Key (also called Key ID) that is used for OCR.
        /// </summary>
        /// <param name="adminAPIKey">The TaldeRo license serial number.</param>
        /// <param name="APIKey">The OCR API key.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteAPIKey(string adminAPIKey, string APIKey);

        /// <summary>
        /// Updates the API Key (also called Key ID) that is used for OCR.
        /// </summary>
        /// <param name="adminAPIKey">The TaldeRo license serial number.</param>
        /// <param name="APIKey">The OCR API key.</param>
        /// <param name="customerLicenseDetails">The customer license details.</param>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UpdateAPIKey(string adminAPIKey, string APIKey, CustomerLicenseDetails customerLicenseDetails);

        /// <summary>
        /// Gets the license details for an specific API key.
        /// </summary>
        /// <param name="adminAPIKey">The TaldeRo license serial number.</param>
        /// <param name="APIKey">The OCR API key.</param>
        /// <returns>The customer license details.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        CustomerLicenseDetails GetCustomerLicenseDetails(string adminAPIKey, string APIKey);

        /// <summary>
        /// Get the license details for all the API keys for an specific customer.
        /// </summary>
        /// <param name="adminAPIKey">The TaldeRo license serial number.</param>
        /// <param name="customerId">The customer's customer id.</param>
        /// <returns>The customers license details.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        CustomerLicenseDetailsCollection GetAPIKeysForCustomer(string adminAPIKey, string customerId);

        /// <summary>
        /// Gets the supported languages for a specific OCR API key.
        /// </summary>
        /// <param name="apiKey">The OCR API key.</param>
        /// <returns>The list of supported languages for a specific OCR API key.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        StringCollection GetSupportedLanguages(string apiKey);

        /// <summary>
        /// Gets the quota (page count) for the specified API key.
        /// </summary>
        /// <param name="adminAPIKey">The TaldeRo license serial number.</param>
        /// <param name="customerId">The customer id.</param>
        /// <param name="apiKey">The OCR API key.</param>
        /// <param name="startDate">The start date to filter the session by. If null then the start date is the start date of the OCR license.</param>
        /// <param name="endDate">The end date to filter the session by. If null then the expiry date of the OCR license is used.</param>
        /// <returns>The quota based on the OCR API key.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        int GetPageCount(string adminAPIKey, string customerId, string apiKey, DateTime? startDate, DateTime? endDate);

        /// <summary>
        /// Performs an asynchronous OCR on the specified document.
        /// </summary>
        /// <param name="apiKey">The OCR API key.</param>
        /// <param name="mimeType">The mime type of the input document.</param>
        /// <param name="document">The document on which to perform OCR.</param>
        /// <param name="language">The language of the text to scan.</param>
        /// <param name="createPdf">A boolean value stating whether to create a searchable PDF representation of the document.</param>
        /// <param name="ocrMode">The OCR mode to be performed.</param>
        /// <param name="imagePerfection">Indicate whether we are performing Image Perfection on the image before performing an OCR.</param>
        /// <param name="returnPerfectedImage">A boolean value that represents whether to return the perfected image.</param>
        /// <param name="orientationDetection">A boolean value that represents whether to detect the image oreintation</param>
        /// <param name="returnOCRData">A boolean value that represents whether to get the OCRData</param>
        /// <returns>The unique identifier for a cloud OCR session that can be used to get the result later.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        string PerformAsync(string apiKey, string mimeType, byte[] document, string language, bool createPdf, OCRMode ocrMode, bool imagePerfection, bool returnPerfectedImage, bool orientationDetection, bool returnOCRData);

        /// <summary>
        /// Performs an synchronous OCR on the specified document.
        /// </summary>
        /// <param name="apiKey">The OCR API key.</param>
        /// <param name="mimeType">The mime type of the input document.</param>
        /// <param name="document">The document on which to perform OCR.</param>
        /// <param name="language">The language of the text to scan.</param>
        /// <param name="createPdf">A boolean value stating whether to create a searchable PDF representation of the document.</param>
        /// <param name="ocrMode">The OCR mode to be performed.</param>
        /// <param name="imagePerfection">Indicate whether we are performing Image Perfection on the image before performing an OCR.</param>
        /// <param name="returnPerfectedImage">A boolean value that represents whether to return the perfected image.</param>
        /// <param name="orientationDetection">A boolean value that represents whether to detect the image oreintation</param>
        /// <param name="returnOCRData">A boolean value that represents whether to get the OCRData</param>
        /// <returns>The result of the OCR.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        OCRDocument PerformSync(string apiKey, string mimeType, byte[] document, string language, bool createPdf, OCRMode ocrMode, bool imagePerfection, bool returnPerfectedImage, bool orientationDetection, bool returnOCRData);

        /// <summary>
        /// Gets the result of an asynchronous OCR.
        /// </summary>
        /// <param name="apiKey">The OCR API key.</param>
        /// <param name="operationId">The unique identifier for an asynchronous OCR session.</param>
        /// <returns>The result of the asynchronous OCR.</returns>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        OCRDocumentResult GetResult(string apiKey, string operationId);
    }
}
