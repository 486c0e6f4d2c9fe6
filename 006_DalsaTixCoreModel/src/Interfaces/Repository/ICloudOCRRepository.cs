using System;
using DalsaTix.Core.Model.CloudOCR;

namespace DalsaTix.Core.Model.Interfaces.Repository
{
    /// <summary>
    /// Contract for Cloud OCR API keys: issuing, updating and deleting them, validating keys and
    /// their expiry, and recording and reading page volume per key and customer. Each key is tied
    /// to a CustomerLicenseDetails record, and GetAPIKeysForCustomer returns the valid keys for one
    /// customer. AddVolumeUsed adds to the usage that GetPageCount and GetLicenseVolume read back.
    /// The DateTime? bounds on GetPageCount let a caller leave either end of the range open.
    /// ValidateAPIKeyAndExpiryDate and ValidateSystemAdminAPIKey return nothing, so a caller can
    /// only learn of a failed check from what the implementation raises. GetResult takes the API
    /// key along with the operation id, so a result is looked up by both values together.
    /// </summary>
    public interface ICloudOCRRepository
    {
        /// <summary>
        /// Generates and stores a guid based secret for the "customerLicenseDetails".
        /// </summary>
        /// <param name="customerLicenseDetails">Licnese data for which the API Key has to be generated</param>
        /// <returns>A secret value which is used by a customer to call Cloud OCR web methods</returns>
        string GenerateAPIKey(CustomerLicenseDetails customerLicenseDetails);

        /// <summary>
        /// Deletes the API Key
        /// </summary>
        /// <param name="APIKey">Licensed APIKey</param>
        void DeleteAPIKey(string APIKey);

        /// <summary>
        /// Updates the API Key
        /// </summary>
        /// <param name="APIKey">Licensed APIKey</param>
        /// <param name="customerLicenseDetails">modified license details</param>
        void UpdateAPIKey(string APIKey, CustomerLicenseDetails customerLicenseDetails);

        /// <summary>
        /// Retrieves the customer license details associated with a API Key
        /// </summary>
        /// <param name="APIKey">Licensed APIKey</param>
        /// <returns>Whether the secret is valid or not</returns>
        CustomerLicenseDetails GetCustomerLicenseDetails(string APIKey);

        /// <summary>
        /// Retrieves all valid APIKeys having "customerId"
        /// </summary>
        /// <param name="customerId"></param>
        /// <returns></returns>
        CustomerLicenseDetailsCollection GetAPIKeysForCustomer(string customerId);

        /// <summary>
        /// Retrieves the page count for "customerId".
        /// </summary>
        /// <param name="customerId">Customer Id</param>
        /// <param name="apiKey">API Key</param>
        /// <param name="startDate">Start Date</param>
        /// <param name="endDate">End Date</param>
        /// <returns></returns>
        int GetPageCount(string customerId, string apiKey, DateTime? startDate, DateTime? endDate);

        /// <summary>
        /// Store volume used to dbo.CloudOCR table in Cloud database.
        /// </summary>
        /// <param name="apiKey">API Key used to do OCR</param>
        /// <param name="volumeUsed">volume used</param>
        void AddVolumeUsed(string apiKey, int volumeUsed);

        /// <summary>
        /// Returns the result fo cloud OCR extract operation
        /// </summary>
        /// <param name="operationId">Unique opreation identifier</param>
        /// <param name="apiKey">API Key used to do OCR</param>
        /// <returns></returns>
        OCRDocumentResult GetResult(string operationId, string apiKey);

        /// <summary>
        /// Returns the licensed volume detail information for the specified apiKeyToCheck
        /// </summary>
        /// <param name="APIKey">API key to fetch licensed volume data</param>
        /// <returns></returns>
        LicenseVolume GetLicenseVolume(string APIKey);

		/// <summary>
        /// Verified whether the API Key provided is valid and not expired
        /// </summary>
        /// <param name="apiKey">Valid API Key</param>
        /// <param name="validateProductionValue">Whether production value check has to be done or not.</param>
        void ValidateAPIKeyAndExpiryDate(string apiKey, bool validateProductionValue);

        /// <summary>
        /// Verifies whether the provided admin API key is valid or not
        /// </summary>
        /// <param name="adminAPIKey">Admin API Key</param>
        void ValidateSystemAdminAPIKey(string adminAPIKey);
    }
}
